using System;
using System.IO;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The add-in's working folders in the user's application-data folder, each given with a trailing separator:
    /// braroMex2Temp/MinTag (an instance zip unpacked for import: the instance with its own schema and linkbases) and
    /// braroMex2Retain (the data of the workbook kept while the filing information changes, braroMex_Retain.zip; beside
    /// braroMex2Temp, which the instance generation empties)
    /// </summary>
    internal static class TempFolderPath
    {
        #region Methods

        /// <summary>
        /// Creates the folder when it is missing (CreateDirectory does nothing if it already
        /// exists). The path comes back with a trailing separator, so callers can append a file
        /// name directly.
        /// </summary>
        private static string GetFolder(string name)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), name);
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Calls GetFolder first so the delete never meets a missing folder. After the recursive
        /// delete and the re-create, the folder exists and is empty.
        /// </summary>
        private static void ResetFolder(string name)
        {
            string path = GetFolder(name);
            Directory.Delete(path, true);
            Directory.CreateDirectory(path);
        }

        public static string GetTempMinTagInstanceFolderPath()
        {
            // MinTag lies inside braroMex2Temp, so emptying braroMex2Temp removes this folder too.
            // The next Get call creates it again.
            return GetFolder(Path.Combine("braroMex2Temp", "MinTag"));
        }

        public static void ResetTempMinTagInstanceFolderPath()
        {
            ResetFolder(Path.Combine("braroMex2Temp", "MinTag"));
        }

        public static string GetTempRetainFolderPath()
        {
            return GetFolder("braroMex2Retain");
        }

        public static void ResetTempRetainFolderPath()
        {
            ResetFolder("braroMex2Retain");
        }

        #endregion
    }
}
