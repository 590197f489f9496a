/*
 * Runs one delegate repeatedly on its own thread. Each pass waits on an optional shared gate
 * event, runs the delegate, raises a checkpoint, then sleeps. A shutdown flag set by
 * ExitServiceLoop is checked before and after the delegate and during the sleep. So, provided the
 * gate is open, a stop takes effect within one pass plus at most 200 ms of sleep.
 */
using System;
using System.Threading;

namespace Norvedex.Common
{
    public class ServiceThread
    {
        public delegate void CheckPointHandler(string threadName);
        public event CheckPointHandler CheckPoint;

        private string _name;        
        private ThreadServiceMethod _method;
        private int _timeout;
        private Thread _currentThread;
        private ManualResetEvent _waitEvent;
        private bool _useCheckpoints;
        private bool _serviceIsShuttingDown;
        
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public Thread CurrentThread
        {
            get { return _currentThread; }
            set { _currentThread = value; }
        }

        public ManualResetEvent WaitEvent
        {
            get { return _waitEvent; }
            set { _waitEvent = value; }
        }

        public bool UseCheckpoints
        {
            get { return _useCheckpoints; }
            set { _useCheckpoints = value; }
        }

        public ServiceThread(string name, ThreadServiceMethod method, int timeout)
        {
            _name = name;
            _method = method;
            _timeout = timeout;
            _useCheckpoints = true;
        }

        public ServiceThread(string name, ThreadServiceMethod method, int timeout, bool useCheckpoints)
        {
            _name = name;
            _method = method;
            _timeout = timeout;
            _useCheckpoints = useCheckpoints;
        }

        public void EnterServiceLoop()
        {
            try
            {
                Log.Info(String.Format("{0} thread stared", Name));

                while (true)
                {
                    // A null WaitEvent means the loop never pauses. With a reset event, every
                    // thread sharing it blocks here until it is set, which is also how a stop
                    // reaches a paused thread.
                    if (WaitEvent != null)
                        WaitEvent.WaitOne();

                    if (_serviceIsShuttingDown)
                    {
                        Log.InfoFormat("{0} thread stopped", Name);
                        break;
                    }

                    Log.InfoFormat("Execute {0} thread", Name);
                    // An exception from the delegate or from a checkpoint handler leaves the loop
                    // for good. It is logged and passed to the exception handler, and then the
                    // thread ends.
                    _method();
                    OnCheckPoint();

                    if (_serviceIsShuttingDown)
                    {
                        Log.InfoFormat("{0} thread stopped", Name);
                        break;
                    }

                    Sleep();
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("!!!A fatal error occurred running the {0} Thread: {1}", Name, ex.ToString());
                ExceptionHandler.ProcessCriticalException(ex);
            }
        }

        public void ExitServiceLoop()
        {
            Log.InfoFormat("{0} thread is stopping...", Name);
            // Only sets the flag. It neither waits for the thread nor wakes one blocked on
            // WaitEvent, so the caller must also set that event.
            _serviceIsShuttingDown = true;
        }        

        protected void OnCheckPoint()
        {
            // Skipped when checkpoints are disabled, even if handlers are attached.
            if (CheckPoint != null && UseCheckpoints)
                CheckPoint(Name);
        }

        private void Sleep()
        {
            // The process that shuts this service down is single-threaded, and it checks to make
            // sure threads finish before it shuts down. To avoid race conditions I've
            // broken the sleep into 1/5 second intervals. 
            for (int s = 0; !_serviceIsShuttingDown && s < _timeout; s = s + 200)
            {
                // Timeout is in milliseconds and rounds up to a multiple of 200. A timeout of 1000
                // gives five naps, 250 gives two (400 ms), and zero or less gives none.
                Thread.Sleep(200);
            }
        }
    }
}
