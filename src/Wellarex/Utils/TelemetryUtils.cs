using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Wellarex.Utils
{
    public class TelemetryUtils
    {
        // The Wellarex data folder that holds the project folders, the spool and the log.
        internal static string WellarexFolderPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Wellarex"); }
        }

        // A stable id for a solution path, usable as a folder name.
        public static string getProjectId(string solutionName)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(solutionName)));
        }

        // The folder that holds the analysis results of a solution; created when missing.
        public static string getProjectFolderPath(string solutionName)
        {
            string folderPath = Path.Combine(WellarexFolderPath, getProjectId(solutionName));
            Directory.CreateDirectory(folderPath);
            return folderPath;
        }
    }
}
