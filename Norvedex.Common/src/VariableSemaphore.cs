/*
 * Limits how many callers hold a slot at once, re-reading the limit from GetLimit each time slots
 * are handed out, so it can change at run time. Enter queues a wait handle and blocks until Shake
 * releases it in FIFO order. Disposing the returned object calls Leave, which frees the slot and
 * runs Shake again. GetLimit must be set before the first Enter.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Norvedex.Common
{
    public class VariableSemaphore
    {
        private int _active = 0;
        private object olock = new object();
        public Func<int> GetLimit;

        public IDisposable Enter()
        {
            // Manual reset keeps the handle signalled, so WaitOne still returns even if Shake sets
            // it before this thread reaches the wait.
            EventWaitHandle ev = new EventWaitHandle(false, EventResetMode.ManualReset);
            lock (this)
            {
                _items.Enqueue(ev);
            }
            Shake();
            ev.WaitOne();
            ev.Close();
            return new ThreadQueueLock(this);
        }

        private void Shake()
        {
            int limit;
            EventWaitHandle ev;

            lock (this)
            {
                // With a limit of 2 and three callers, the first two are set and the third stays
                // queued until a Leave. If the limit is lowered, nobody is released until _active
                // drops below it.
                limit = GetLimit();

                while (_active < limit && _items.Count > 0)
                {
                    ev = _items.Dequeue();
                    _active++;
                    ev.Set();
                }
            }
        }

        protected void Leave()
        {
            lock (this)
            {
                _active--;
            }
            Shake();
        }

        private Queue<EventWaitHandle> _items = new Queue<EventWaitHandle>();

        private class ThreadQueueLock : IDisposable
        {
            private VariableSemaphore _sem;
            public ThreadQueueLock(VariableSemaphore sem)
            {
                _sem = sem;
            }

            #region IDisposable Members

            public void Dispose()
            {
                _sem.Leave();
            }

            #endregion
        }
    }
}
