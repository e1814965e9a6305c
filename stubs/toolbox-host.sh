#!/bin/sh
# Stand-in for the toolbox host's installation: writes the HKLM registry key that QuasaTo checks
# at start-up (Mono keeps HKLM under $MONO_REGISTRY_PATH, else /etc/mono/registry), with an
# "Install Path" that points at stubs/toolbox. Without the key the program refuses to start.
set -e
here=$(cd "$(dirname "$0")" && pwd)
key="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/crestron electronics inc./crestron toolbox"
mkdir -p "$key"
cat > "$key/values.xml" <<XML
<values>
<value name="Install Path" type="string">$here/toolbox</value>
</values>
XML
