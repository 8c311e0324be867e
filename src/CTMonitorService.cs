using System.ServiceProcess;

namespace CallTrackerMonitor
{
    /// <summary>
    /// The Windows service that runs CTMonitor once the service control manager starts it.
    /// </summary>
    class CTMonitorService : ServiceBase
    {
        CTMonitor _monitor = null;

        /// <summary>
        /// Names the service
        /// </summary>
        public CTMonitorService()
        {
            ServiceName = "CTMonitorService";
        }

        /// <summary>
        /// Creates the monitor, which starts polling
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            _monitor = new CTMonitor();
        }
    }
}
