/*
 * Writes each smell status change to spool.txt in the Wellarex data folder as one comma-joined
 * line, timestamp first.
 */
using System;
using System.IO;

namespace Wellarex.Utils
{
    public class SpoolerUtils
    {
        private static readonly object _spoolLock = new object();

        // Spools a smell status change report; nothing in this code uploads the spool.
        public static void ReportSmellStatusChange(string projectId, string smellGuid, string smellName, string cause,
            string oldStatus, string newStatus, string source)
        {
            string line = string.Join(",", DateTime.Now.ToString("o"), projectId, smellGuid, smellName, cause, oldStatus, newStatus, source);
            // Its own lock, separate from Logger's, so concurrent reports append whole lines
            // without waiting on log writes.
            lock (_spoolLock)
            {
                Directory.CreateDirectory(TelemetryUtils.WellarexFolderPath);
                File.AppendAllText(Path.Combine(TelemetryUtils.WellarexFolderPath, "spool.txt"), line + "\n");
            }
        }
    }
}
