using System.IO;

namespace FenlenexMotionInterface
{
    /// <summary>
    /// Where the program keeps its data files.
    /// </summary>
    public static class Environment
    {
        /// <summary>
        /// Get the full path name of a file in the log folder of the program's data folder, under
        /// the user's local application data, creating the folder when missing.
        /// </summary>
        /// <param name="filename">log file name, e.g. "__ACSCommLink.log"</param>
        /// <returns>path of the file in the log folder</returns>
        public static string DataFolderLogPathname(string filename)
        {
            string logFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Fenlenex", "Log");
            Directory.CreateDirectory(logFolder);
            return Path.Combine(logFolder, filename);
        }
    }
}
