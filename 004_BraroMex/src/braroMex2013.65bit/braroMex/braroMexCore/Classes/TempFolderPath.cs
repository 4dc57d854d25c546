using System;
using System.IO;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The add-in's working folders under the user's braroMex2Temp folder, each given with a trailing separator:
    /// MinTag (an instance zip unpacked for import: the instance with its own schema and linkbases) and Retain (the data of the
    /// workbook kept while the filing information changes, braroMex_Retain.zip)
    /// </summary>
    internal static class TempFolderPath
    {
        #region Methods

        private static string GetFolder(string name)
        {
            string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "braroMex2Temp"), name);
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }

        private static void ResetFolder(string name)
        {
            string path = GetFolder(name);
            Directory.Delete(path, true);
            Directory.CreateDirectory(path);
        }

        public static string GetTempMinTagInstanceFolderPath()
        {
            return GetFolder("MinTag");
        }

        public static void ResetTempMinTagInstanceFolderPath()
        {
            ResetFolder("MinTag");
        }

        public static string GetTempRetainFolderPath()
        {
            return GetFolder("Retain");
        }

        public static void ResetTempRetainFolderPath()
        {
            ResetFolder("Retain");
        }

        #endregion
    }
}
