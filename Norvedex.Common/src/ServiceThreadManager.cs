/*
 * Starts one thread per enabled ServiceThread as soon as it is constructed, all blocked on one
 * shared manual-reset event, and then drives them through that event. Setting it lets every loop
 * run, and resetting it holds them at their next pass. Stopping sets each shutdown flag, then sets
 * the event, then joins each thread. Debugging mode leaves the event closed, so the loops never
 * run until ContinueThreads.
 */
using System;
using System.Threading;
using System.Configuration;

namespace Norvedex.Common
{
    public class ServiceThreadManager
    {
        private bool _debugging;
        private ManualResetEvent _waitEvent;
        private ServiceThread[] _allThreads;
        private string _serviceName;

        public bool Debugging
        {
            get { return _debugging; }
            set { _debugging = value; }
        }

        public ServiceThreadManager(string serviceName, ServiceThread[] allThreads)
        {
            _serviceName = serviceName;
            _allThreads = allThreads;
            BuildThreads();
        }

        private void BuildThreads()
        {
            // Created unsignaled, so the threads started below block at their first WaitOne until
            // StartThreads or ContinueThreads sets it.
            _waitEvent = new ManualResetEvent(false);

            foreach (ServiceThread th in _allThreads)
            {
                try
                {
                    if (IsServiceEnabled(th.Name))
                    {
                        th.WaitEvent = _waitEvent;
                        th.CurrentThread = new Thread(th.EnterServiceLoop);
                        th.CurrentThread.Start();
                    }                    
                }
                catch(Exception ex)
                {
                    Log.ErrorFormat("A fatal error occurred running the {0} Thread. The BBService will be shut down.\n{1}", th.Name, ex.ToString());
                    // Failing to start any one thread ends the whole process with exit code -1.
                    Environment.Exit(-1);
                }
            }
        }

        public void StartThreads()
        {
            if (!Debugging)
            {
                Log.Info("ServiceThreadManager manager starting threads");
                _waitEvent.Set();
            }
            else
            {
                Log.Info("ServiceThreadManager was started in DEBUG mode");
            }
        }

        public void PauseThreads()
        {
            if (!Debugging)
                _waitEvent.Reset();
            else
                Debugging = false;
        }

        public void ContinueThreads()
        {
            _waitEvent.Set();
        }

        public void StopThreads()
        {
            try
            {
                foreach (ServiceThread th in _allThreads)
                {
                    if (th.CurrentThread != null)
                    {
                        th.ExitServiceLoop();
                    }
                }

                // Flags are set first and the gate opened second. Threads blocked in WaitOne then
                // wake, see the flag and exit without running another pass.
                _waitEvent.Set();

                foreach (ServiceThread th in _allThreads)
                {
                    if (th.CurrentThread != null)
                    {
                        if(th.CurrentThread.IsAlive)
                            th.CurrentThread.Join();
                        th.CurrentThread = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("A fatal error occurred stopping threds. The BBService will be shut down.\n{0}", ex.ToString());
                Environment.Exit(-1);
            }
        }

        protected bool IsServiceEnabled(string threadName)
        {
            AppSettingsReader reader = new AppSettingsReader();            
            try{
                // The key is serviceName_threadName, for example "Svc_Mailer" for service Svc and
                // thread Mailer. The value "on" in any letter case enables the thread, and any
                // other value disables it.
                string enabled = (string)reader.GetValue(_serviceName + "_" + threadName, typeof(string));
                if (enabled.ToLower().Equals("on"))
                    return true;
                return false;
            }
            catch (Exception)
            {
                // A missing key makes GetValue throw, so a thread with no setting is treated as
                // enabled.
                return true; // Use to track bugs in the configuration!!
            }
        }

        public void SubscribeForCheckPointEvent(ServiceThread.CheckPointHandler handler)
        {
            // Only started threads receive the handler. After StopThreads clears CurrentThread,
            // both this loop and the unsubscribe loop skip every thread.
            foreach (ServiceThread srvThread in _allThreads)
                if (srvThread.CurrentThread != null)
                    srvThread.CheckPoint += handler;
        }

        public void UnSubscribeFromCheckPointEvent(ServiceThread.CheckPointHandler handler)
        {
            foreach (ServiceThread srvThread in _allThreads)
                if (srvThread.CurrentThread != null)
                    srvThread.CheckPoint -= handler;
        }
    }
}
