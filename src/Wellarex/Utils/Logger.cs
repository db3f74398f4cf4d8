/*
 * A process-wide singleton that appends messages to wellarex.log. Because there is only one
 * instance, every caller shares its lock, so appends from different threads of this process are
 * written one at a time.
 */
using System;
using System.IO;

namespace Wellarex.Utils
{
    public class Logger
    {
        private static readonly Logger _instance = new Logger();

        private Logger()
        {
        }

        public static Logger getInstance()
        {
            return _instance;
        }

        // Appends a time-stamped line to the log file in the Wellarex data folder.
        public void log(string message)
        {
            lock (this)
            {
                Directory.CreateDirectory(TelemetryUtils.WellarexFolderPath);
                File.AppendAllText(Path.Combine(TelemetryUtils.WellarexFolderPath, "wellarex.log"), DateTime.Now.ToString("o") + " " + message + "\n");
            }
        }
    }
}
