using System;
using System.Timers;
using System.ServiceProcess;

namespace CallTrackerMonitor
{
    /// <summary>
    /// Restarts CallTrackerService whenever a one-minute poll finds it stopped, and logs each
    /// restart or failure.
    /// </summary>
    class CTMonitor
    {
        Timer timer = null;
        LogWriter _lg = null;

        /// <summary>
        /// Constructor to timer
        /// Starts the timer
        /// </summary>
        public CTMonitor()
        {
            _lg = new LogWriter();
            timer = new Timer();
            timer.Interval = 60000; //timer runs in 1 min
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            // The timer starts in the constructor, so polling begins as soon as an instance is
            // created.
            timer.Start();
        }

        /// <summary>
        /// Get the service status, if stopped, restarts it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Any exception, such as the service not being installed or Start being refused, is
            // logged as an error instead of escaping the timer thread.
            try
            {
                //Get the service status
                using (System.ServiceProcess.ServiceController ctService = new System.ServiceProcess.ServiceController("CallTrackerService"))
                {
                    //restart the service if status is stopped
                    if (ctService.Status == System.ServiceProcess.ServiceControllerStatus.Stopped)
                    {
                        // Start only requests the start and does not wait for Running, so the success
                        // entry means the request was accepted.
                        ctService.Start(); 
                        _lg.WritetoLog("CallTracker status is stopped: Successfully restarted", 1);
                    }
                }
            }
            catch (Exception)
            {
                _lg.WritetoLog("CallTracker status is stopped: Failed to restart", 3);
            }
        }        
    }
}
