// Stand-in for ProcessHacker.Common.Threading.FastResourceLock: a reader/writer lock with shared
// and exclusive holders, the conversions between them, and release through the disposable that
// each acquire returns. Written from its callers (ConcurrentList, MainForm.Signal).
using System;
using System.Threading;

namespace ProcessHacker.Common.Threading
{
    public sealed class FastResourceLock : IDisposable
    {
        private readonly object sync = new object();
        // Number of shared holders, or -1 while one thread holds it exclusively.
        private int state;

        private sealed class Releaser : IDisposable
        {
            private FastResourceLock owner;

            public Releaser(FastResourceLock owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                FastResourceLock l = Interlocked.Exchange(ref owner, null);
                if (l == null)
                    return;
                // A holder converted in between is released in the mode it is in now.
                if (l.state == -1)
                    l.ReleaseExclusive();
                else
                    l.ReleaseShared();
            }
        }

        public IDisposable AcquireExclusive()
        {
            lock (sync)
            {
                while (state != 0)
                    Monitor.Wait(sync);
                state = -1;
            }
            return new Releaser(this);
        }

        public IDisposable AcquireShared()
        {
            lock (sync)
            {
                while (state == -1)
                    Monitor.Wait(sync);
                state++;
            }
            return new Releaser(this);
        }

        public void ReleaseExclusive()
        {
            lock (sync)
            {
                state = 0;
                Monitor.PulseAll(sync);
            }
        }

        public void ReleaseShared()
        {
            lock (sync)
            {
                // Down to 0 an exclusive waiter may go on; down to 1 the last holder may be
                // waiting to convert to exclusive.
                if (state > 0 && --state <= 1)
                    Monitor.PulseAll(sync);
            }
        }

        /// <summary>The exclusive holder becomes a shared holder without letting a writer in.</summary>
        public void ConvertExclusiveToShared()
        {
            lock (sync)
            {
                state = 1;
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>Waits until this shared holder is the only one, then holds it exclusively.</summary>
        public void SpinConvertSharedToExclusive()
        {
            lock (sync)
            {
                while (state != 1)
                    Monitor.Wait(sync);
                state = -1;
            }
        }

        /// <summary>Gives up the shared hold, then waits for an exclusive one.</summary>
        public void ConvertSharedToExclusiveWithRelease()
        {
            lock (sync)
            {
                if (state > 0)
                    state--;
                Monitor.PulseAll(sync);
                while (state != 0)
                    Monitor.Wait(sync);
                state = -1;
            }
        }

        public void Dispose()
        {
        }
    }
}
