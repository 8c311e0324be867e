// Stand-in for the Windows service control manager, which these machines lack: each service
// is a text file named after it in the folder SERVICES_DIR names (else the current folder),
// holding the name of its status, such as Stopped or Running.
using System.IO;

namespace System.ServiceProcess
{
    /// <summary>
    /// Reads and starts a service kept as a status file.
    /// </summary>
    class ServiceController : ComponentModel.Component
    {
        string _path = null;

        /// <summary>
        /// Points at the status file of the named service
        /// </summary>
        /// <param name="name">service name</param>
        public ServiceController(string name)
        {
            _path = Path.Combine(Environment.GetEnvironmentVariable("SERVICES_DIR") ?? ".", name);
        }

        /// <summary>
        /// The status in the file; a service with no file is not installed
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                if (!File.Exists(_path))
                    throw new InvalidOperationException("Service " + Path.GetFileName(_path) + " was not found.");
                return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(_path).Trim());
            }
        }

        /// <summary>
        /// Starts the service
        /// </summary>
        public void Start()
        {
            File.WriteAllText(_path, "Running");
        }
    }
}
