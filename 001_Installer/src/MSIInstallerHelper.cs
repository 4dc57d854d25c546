/*
 * Launches installer packages silently and blocks until each one finishes. It uses msiexec for
 * .msi files and runs any other executable directly with /q. PrerequisitePath holds relative
 * package paths, so they resolve against the current working directory.
 */
using System;
using System.Diagnostics;

namespace CyreLix
{
    class MsiInstallerHelper
    {
        public class PrerequisitePath
        {
            public const string MSI2003PIA = "Prerequisite\\Office2003PIA\\O2003PIA.msi";
            public const string MSI2007PIA = "Prerequisite\\Office2007PIA\\o2007pia.msi";
            public const string MSI2010PIA = "Prerequisite\\Office2010PIA\\o2010pia.msi";
            public const string MSI2013PIA = "";

            public const string EXEVSTO20 = "Prerequisite\\VSTOSERuntime\\vstor.exe";
            public const string EXEVSTO30 = "Prerequisite\\VSTOR30\\vstor30.exe";
        }

        /// <summary>
        /// Returns true once msiexec has started and exited, without reading its exit code. It
        /// returns false only if starting or waiting throws.
        /// </summary>
        public bool RunInstallMSI(string sMSIPath)
        {
            try
            {
                Process myProcess = new Process();
                myProcess.StartInfo.FileName = "msiexec.exe";
                // A path already wrapped in quotes is passed as it is; any other path is quoted so
                // that spaces stay inside one argument.
                if (sMSIPath.StartsWith("\"") && sMSIPath.EndsWith("\""))
                {
                    myProcess.StartInfo.Arguments = string.Format("/quiet /i {0}", sMSIPath);
                }
                else
                {
                    myProcess.StartInfo.Arguments = string.Format("/quiet /i \"{0}\"", sMSIPath);
                }

                myProcess.Start();
                myProcess.WaitForExit();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same result rule as RunInstallMSI. The path is not quoted here because it is
        /// the FileName, not part of the argument string.
        /// </summary>
        public bool RunInstallExe(string sExePath)
        {
            try
            {
                Process myProcess = new Process();
                myProcess.StartInfo.FileName = sExePath;
                myProcess.StartInfo.Arguments = "/q";

                myProcess.Start();
                myProcess.WaitForExit();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
