#!/bin/sh
# Stand-in for the controller's SSH console: Debian's OpenSSH server on 127.0.0.1, with its own
# config, host key and state in /tmp/quasato-sshd.<port>, and an account (home
# /tmp/quasato-sshd.home) whose session runs the controller stand-in (stubs/Controller) over
# standard input/output for the given program.
#   stubs/sshd.sh start <program.smw> [port]   installs openssh-server when missing (as root)
#   stubs/sshd.sh stop [port]
# The account is "quasato" with the password "controller" (password authentication only). The
# session's pseudo-terminal is put in raw mode without echo before the stand-in starts (it does so
# too, but only after Mono has started), so bytes pass as the console sends them. The stand-in logs
# what it receives and reports to controller.log in the state folder.
# The algorithms offered are ones SSH.NET 2020.0.2 accepts.
set -e
here=$(cd "$(dirname "$0")" && pwd)
user=quasato password=controller
cmd=$1
[ "$cmd" = start ] && { program=$(realpath "$2"); port=${3:-2222}; } || port=${2:-2222}
state=/tmp/quasato-sshd.$port

case "$cmd" in
start)
    if [ ! -x /usr/sbin/sshd ]; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq openssh-server > /dev/null
    fi
    exe="$here/Controller/bin/Debug/net48/Controller.exe"
    [ -f "$exe" ] || dotnet build "$here/Controller/Controller.csproj" -nologo -v q > /dev/null
    rm -rf "$state"
    mkdir -p "$state" /run/sshd
    chmod 755 "$state"
    touch "$state/controller.log"
    mkdir -p /tmp/quasato-sshd.home
    id "$user" > /dev/null 2>&1 || useradd -M -d /tmp/quasato-sshd.home -s /bin/sh "$user"
    chown "$user" /tmp/quasato-sshd.home "$state/controller.log"
    echo "$user:$password" | chpasswd
    ssh-keygen -q -t ed25519 -N '' -f "$state/host_ed25519"
    cat > "$state/session" <<EOF
#!/bin/sh
stty raw -echo
exec /usr/bin/mono "$exe" "$program" --stdio --log "$state/controller.log"
EOF
    chmod 755 "$state/session"
    cat > "$state/sshd_config" <<EOF
ListenAddress 127.0.0.1
Port $port
HostKey $state/host_ed25519
PidFile $state/sshd.pid
HostKeyAlgorithms ssh-ed25519
KexAlgorithms curve25519-sha256,curve25519-sha256@libssh.org,ecdh-sha2-nistp256
Ciphers aes128-ctr,aes256-ctr
MACs hmac-sha2-256,hmac-sha2-512
UsePAM no
PasswordAuthentication yes
KbdInteractiveAuthentication no
PubkeyAuthentication no
AuthorizedKeysFile none
AllowUsers $user
StrictModes no
PermitUserRC no
PrintMotd no
PrintLastLog no
ForceCommand $state/session
EOF
    /usr/sbin/sshd -f "$state/sshd_config" -E "$state/sshd.log"
    for i in $(seq 50); do
        [ -s "$state/sshd.pid" ] && break
        sleep 0.1
    done
    ;;
stop)
    [ -f "$state/sshd.pid" ] && kill "$(cat "$state/sshd.pid")"
    rm -rf "$state"
    ;;
*)
    echo "usage: $0 start <program.smw> [port] | stop [port]" >&2
    exit 2
    ;;
esac
