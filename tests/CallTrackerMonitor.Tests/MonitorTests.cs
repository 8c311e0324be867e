/*
 * Runs the monitor against a local Mono event log folder and a folder of service status files,
 * which MONO_EVENTLOG_TYPE and SERVICES_DIR point at. One test launches the built service under
 * mono-service and waits for its first log entry. The others call LogWriter directly, or run one
 * poll by invoking the private timer_Elapsed handler through reflection. Every test makes fresh
 * temporary folders, so the first entry file it reads comes only from its own run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace CallTrackerMonitor
{
    /// <summary>
    /// Starts the built service with mono-service, as the README does.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Gives each test its own empty folder under the temp path, named with a random file name.
        /// </summary>
        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        // The first entry of Mono's local event log in that folder, "" if none.
        public static string FirstEntry(string log)
        {
            // Mono's local log keeps each entry as a numbered file in a folder per log name, so
            // 1.log is the earliest entry.
            string entry = Path.Combine(log, "Application", "1.log");
            return File.Exists(entry) ? File.ReadAllText(entry) : "";
        }

        [Fact]
        public void Start_FirstPollLogsFailureWhenServiceIsMissing()
        {
            string log = NewFolder();
            string services = NewFolder();
            string lockFile = Path.Combine(services, "ct.lock");
            string bin = Path.GetDirectoryName(typeof(LogWriter).Assembly.Location);
            // -l names the lock file where mono-service records the daemon's process id, which the
            // finally block reads to kill it. -d runs the service from the folder that holds the
            // built assemblies.
            ProcessStartInfo psi = new ProcessStartInfo("mono-service", "-l:" + lockFile + " -d:" + bin + " CallTrackerMonitor.exe");
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + log;
            // The services folder stays empty, so no CallTrackerService status file exists and
            // reading its status fails.
            psi.EnvironmentVariables["SERVICES_DIR"] = services;
            try
            {
                // This waits only for the launcher. The loop then checks once a second, up to 90
                // times, for the first entry.
                Process.Start(psi).WaitForExit();
                for (int i = 0; i < 90 && FirstEntry(log) == ""; i++)
                    Thread.Sleep(1000);

                string entry = FirstEntry(log);
                // The local log records EntryType as the enum's integer value.
                Assert.Contains("EntryType: " + (int)EventLogEntryType.Error, entry);
                Assert.Contains("CallTracker status is stopped: Failed to restart", entry);
            }
            finally
            {
                // With no lock file there is no known daemon id, so nothing is killed.
                if (File.Exists(lockFile))
                    Process.Start("kill", File.ReadAllText(lockFile)).WaitForExit();
            }
        }
    }

    /// <summary>
    /// Tests that set MONO_EVENTLOG_TYPE and SERVICES_DIR, which the whole test process shares.
    /// </summary>
    [Collection("Environment")]
    public class MonitorTests
    {
        [Theory]
        [InlineData(1, EventLogEntryType.Information)]
        [InlineData(2, EventLogEntryType.Warning)]
        [InlineData(3, EventLogEntryType.Error)]
        [InlineData(7, EventLogEntryType.Information)]
        public void WritetoLog_MapsTypeToEntryType(int type, EventLogEntryType expected)
        {
            string log = ServiceTests.NewFolder();
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + log);

            // Type 7 lies outside 1 to 3 and is expected to fall back to Information.
            new LogWriter().WritetoLog("entry", type);

            string entry = ServiceTests.FirstEntry(log);
            Assert.Contains("EntryType: " + (int)expected, entry);
            Assert.Contains("Source: CallTracker Monitoring Service", entry);
        }

        [Theory]
        [InlineData("Stopped", true)]
        [InlineData("Running", false)]
        public void Poll_StartsOnlyAStoppedService(string status, bool restarted)
        {
            string log = ServiceTests.NewFolder();
            string services = ServiceTests.NewFolder();
            File.WriteAllText(Path.Combine(services, "CallTrackerService"), status);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + log);
            Environment.SetEnvironmentVariable("SERVICES_DIR", services);

            CTMonitor monitor = new CTMonitor();
            // timer_Elapsed is private, so reflection calls it once with a null sender and null
            // arguments. This runs one poll without waiting for a timer.
            typeof(CTMonitor).GetMethod("timer_Elapsed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(monitor, new object[] { null, null });

            // The file ends as Running in both cases: Start rewrites Stopped, and Running is left
            // unchanged.
            Assert.Equal("Running", File.ReadAllText(Path.Combine(services, "CallTrackerService")));
            string entry = ServiceTests.FirstEntry(log);
            // A Running service must leave no entry. A Stopped one must leave an Information entry
            // reporting the restart.
            Assert.Equal(restarted, entry != "");
            Assert.Equal(restarted, entry.Contains("EntryType: " + (int)EventLogEntryType.Information) && entry.Contains("CallTracker status is stopped: Successfully restarted"));
        }
    }
}
