using System.Diagnostics;
using System.Security;

namespace CallTrackerMonitor
{
    class LogWriter
    {
        /// <summary>
        /// Writes to Windows event log
        /// </summary>
        /// <param name="msg">string message</param>
        /// <param name="type">2 warning, 3 error, info-> default</param>
        public void WritetoLog(string msg, int type)
        {
            // Source and log names are fixed, so every entry lands in the Application log under
            // this source.
            string sSource = "CallTracker Monitoring Service";
            string sLog = "Application";

            try
            {
                // Creating a source needs administrative rights, and a new source may not be
                // usable right away.
                if (!System.Diagnostics.EventLog.SourceExists(sSource))
                {
                    //An event log source should not be created and immediately used.
                    //There is a latency time to enable the source, it should be created
                    //prior to executing the application that uses the source.
                    System.Diagnostics.EventLog.CreateEventSource(sSource, sLog);
                }

                EventLogEntryType entype = EventLogEntryType.Information;

                // Any value other than 2 or 3 falls back to Information.
                switch (type)
                {
                    case 1: entype = EventLogEntryType.Information;
                        break;
                    case 2: entype = EventLogEntryType.Warning;
                        break;
                    case 3: entype = EventLogEntryType.Error;
                        break;
                }
                System.Diagnostics.EventLog.WriteEntry(sSource, msg, entype);

            }
            catch (System.Security.SecurityException)
            {
                // When the source check or creation is denied, the entry is still written under
                // the log's own source, which always exists, but without its type.
                EventLog.WriteEntry(sLog, msg);
            }
        }
    }
}
