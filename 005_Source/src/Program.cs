/*
 * Reads its mode from the application settings and then does one of three jobs. It can run a
 * certificate batch script, copy Excel add-in files that match the detected Excel bitness into
 * destination folders, or extract a source zip into each destination folder. In that last mode it
 * also extracts a bitness-specific zip after the source zip. Extraction goes through UnZipFiles,
 * which uses IsInsideFolder to drop entries that resolve outside the target folder. Messages pile
 * up in the shared errorMsg string, which the default mode and any caught exception show in a
 * message box before exiting. RemoveBookmarkTagsFromRTF is a separate string helper that strips
 * RTF bookmark groups.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;

namespace PrepToolPatch
{
    class Program
    {
        /// <summary>
        /// Shared accumulator for every status and error line from Main and UnZipFiles, each ending
        /// in a newline; the certificate and Excel branches return without showing it.
        /// </summary>
        private static string errorMsg = string.Empty;
        private static string str_bkmkStart = "{\\*\\bkmkstart";
        private static string str_bkmkEnd = "{\\*\\bkmkend";
        /// <summary>
        /// Closing brace that ends a bookmark group; removal spans from a marker to the first brace
        /// found after it.
        /// </summary>
        private static string str_bkmkCur = "}";

        /// <summary>
        /// Strips bookmark start groups first, then end groups. For example, "a{\*\bkmkstart x}b"
        /// has its marker at index 1 and the brace at index 16, so Remove(1, 16) leaves "ab".
        /// </summary>
        public static string RemoveBookmarkTagsFromRTF(string rtfStr)
        {
            int removeCur = 0;
            int removeStart = rtfStr.IndexOf(str_bkmkStart, 0);

            while (removeStart >= 0)
            {
                removeCur = rtfStr.IndexOf(str_bkmkCur, removeStart);
                if (removeCur >= 0)
                {
                    rtfStr = rtfStr.Remove(removeStart, (removeCur - removeStart + 1));
                    // The search resumes at the same index because the removal shifted the later
                    // text left onto it.
                    removeStart = rtfStr.IndexOf(str_bkmkStart, removeStart);
                }
                else
                    break;
            }

           // Second pass, the same as the first but for bookmark end markers.
           removeCur = 0;
           var removeEnd = rtfStr.IndexOf(str_bkmkEnd, 0);
           while (removeEnd >= 0)
           {
               removeCur = rtfStr.IndexOf(str_bkmkCur, removeEnd);
               if (removeCur >= 0)
               {
                    rtfStr = rtfStr.Remove(removeEnd, (removeCur - removeEnd + 1));

                    removeEnd = rtfStr.IndexOf(str_bkmkEnd, removeEnd);
               }
               else
                    break;
           }

            return rtfStr;
        }

        static void Main(string[] args)
        {
            try
            {
                // CodeBase is a URI, so it is turned into a local path to find the executable's
                // folder, where the template, helper exe and zips are looked up.
                string currentPath = Path.GetDirectoryName(
                                 new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

                bool checkandUpdateExcel = false;
                // A flag is on only when the setting is exactly "1"; a missing or other value
                // leaves it false.
                if (ConfigurationSettings.AppSettings["CheckAndUpdateExcel_3264bit"] == "1")
                    checkandUpdateExcel = true;

                bool installCertificate = false;
                if (ConfigurationSettings.AppSettings["InstallCertificate"] == "1")
                    installCertificate = true;

                string destPath = ConfigurationSettings.AppSettings["destPath"];
                string srcPath = Path.Combine(currentPath, ConfigurationSettings.AppSettings["srcZip"]);

                string[] arrDestPath;

                // Certificate mode takes precedence over the Excel mode when both flags are set.
                if (installCertificate)
                {
                    string CertUtilFilePath = Path.Combine(currentPath, "CertUtil_Template.bat");
                    if (File.Exists(CertUtilFilePath))
                    {
                        string strCurBatFile = File.ReadAllText(CertUtilFilePath);
                        // The template's <<Path>> placeholder is replaced with the executable's
                        // folder, and the result is written to CertUtil_Temp.bat next to it.
                        strCurBatFile = strCurBatFile.Replace("<<Path>>", currentPath);

                        File.WriteAllText(CertUtilFilePath.Replace("CertUtil_Template.bat", "CertUtil_Temp.bat"), strCurBatFile);
                        Process p = new Process();
                        p.StartInfo = new ProcessStartInfo(Path.Combine(currentPath, "CertUtil_Temp.bat"));
                        p.StartInfo.Verb = "runas";
                        p.Start();
                        // Waits at most 60 seconds, and the success box is shown whether or not
                        // the script finished.
                        p.WaitForExit(60 * 1000);
                        System.Windows.Forms.MessageBox.Show("Certificate Installed!!");
                    }
                    // Returns even when no template exists, so the final errorMsg box is never
                    // shown in this mode.
                    return;
                }
                else if (checkandUpdateExcel)
                {
                    // Bitness detection: the helper exe is expected to write Bit.txt, and only the
                    // exact text "64bit" selects 64-bit; a missing helper or file falls back to
                    // 32-bit.
                    bool is64bit = false;
                    string checkExcelInstance = Path.Combine(currentPath, "CheckExcelInstance.exe");
                    if (File.Exists(checkExcelInstance))
                    {
                        Process p = Process.Start(checkExcelInstance);
                        p.WaitForExit(60 * 1000);

                        string excelBit = Path.Combine(currentPath, "Bit.txt");
                        if (File.Exists(excelBit))
                        {
                            string txtBit = File.ReadAllText(excelBit);
                            if (txtBit == "64bit")
                                is64bit = true;
                        }
                    }

                    // destPath holds one or more folders separated by '|'.
                    string[] bitAddinPath = destPath.Split('|');
                    List<string> arrBitAddinPath = new List<string>();
                    List<string> arrBitAddinPathCopy = new List<string>();        
                    // Builds two parallel lists in which index i pairs a source subfolder with the
                    // destination that contains it; folders that don't exist are left out. For
                    // "C:\A|C:\B" with only C:\A present and 64-bit Excel, the only pair is
                    // C:\A\x64 to C:\A.
                    foreach (string path in bitAddinPath)
                    {
                        if (Directory.Exists(path))
                        {
                            if (is64bit)
                                arrBitAddinPath.Add(Path.Combine(path, "x64"));
                            else
                                arrBitAddinPath.Add(Path.Combine(path, "x32"));

                            arrBitAddinPathCopy.Add(path);
                        }
                    }

                    if (is64bit)
                    {
                        Console.WriteLine(@"Excel is 64bit!!");
                    }
                    else
                    {
                        Console.WriteLine(@"Excel is 32bit!!"); 
                    }

                    for (int i = 0; i < arrBitAddinPath.Count; i++)
                    {
                        if (!Directory.Exists(arrBitAddinPathCopy[i]))
                            continue;

                        Console.WriteLine("Copying all files from " + arrBitAddinPath[i] + " to " + arrBitAddinPathCopy[i]);

                        // A missing x64/x32 subfolder is first created by extracting the matching
                        // "x64.zip" or "x32.zip" beside it, if that zip exists.
                        if (!Directory.Exists(arrBitAddinPath[i]))
                        {
                            if (File.Exists(arrBitAddinPath[i]+".zip"))
                            {
                                UnZipFiles(arrBitAddinPath[i] + ".zip", arrBitAddinPath[i]);
                            }
                        }

                        if (Directory.Exists(arrBitAddinPath[i]))
                        {
                            var dir = new DirectoryInfo(arrBitAddinPath[i]);
                            // Files from all nested folders are copied flat into the destination
                            // root by name, overwriting; when two files share a name, the later
                            // one wins.
                            FileInfo[] files = dir.GetFiles("*", SearchOption.AllDirectories);
                            foreach (FileInfo file in files)
                            {
                                File.Copy(file.FullName, Path.Combine(arrBitAddinPathCopy[i], file.Name), true);
                            }
                        }
                    }
                    Console.WriteLine("Process completed!!");
                    System.Windows.Forms.MessageBox.Show("Process Completed!! Excel " + ((is64bit)?"64bit": "32bit"));
                    System.Windows.Forms.Application.Exit();
                    return;
                }
                else
                {
                    // Default mode: extract the source zip into each destination in turn.
                    arrDestPath = destPath.Split('|');

                    for (int i = 0; i < arrDestPath.Length; i++)
                    {
                        destPath = arrDestPath[i];
                        bool process = true;

                        // A missing destination is created only when destPathCreate is "1";
                        // otherwise the error is logged and the main extraction is skipped for it.
                        if (!Directory.Exists(destPath))
                        {
                            if (ConfigurationSettings.AppSettings["destPathCreate"] == "1")
                            {
                                Directory.CreateDirectory(destPath);
                            }
                            else
                            {
                                errorMsg += "Destination path not found!! " + destPath + Environment.NewLine;
                                process = false;
                            }
                        }

                        // The source zip is checked once per destination, so a missing zip is
                        // reported once for each destination.
                        if (!File.Exists(srcPath))
                        {
                            errorMsg += "Source Zip File not found!! " + srcPath + Environment.NewLine;
                            process = false;
                        }

                        if (process)
                        {
                            UnZipFiles(srcPath, destPath);
                            // Appended after any per-entry errors that UnZipFiles logged for this
                            // destination.
                            errorMsg += "Process completed successfully!!" + Environment.NewLine;
                        }

                        string x32 = Path.Combine(currentPath, "x32.zip");
                        string x64 = Path.Combine(currentPath, "x64.zip");

                        // Bitness zips come from the executable's folder and are used only when
                        // x32.zip exists. Detection reruns for every destination, and this step
                        // runs even when the main extraction was skipped, because UnZipFiles
                        // creates the folder.
                        if (File.Exists(x32))
                        {
                            bool is64bit = false;
                            string checkExcelInstance = Path.Combine(currentPath, "CheckExcelInstance.exe");
                            if (File.Exists(checkExcelInstance))
                            {
                                Process p = Process.Start(checkExcelInstance);
                                p.WaitForExit(60 * 1000);

                                string excelBit = Path.Combine(currentPath, "Bit.txt");
                                if (File.Exists(excelBit))
                                {
                                    string txtBit = File.ReadAllText(excelBit);
                                    if (txtBit == "64bit")
                                        is64bit = true;
                                }
                            }

                            if (is64bit)
                            {
                                // If x64.zip is absent, UnZipFiles returns without any message.
                                UnZipFiles(x64, destPath);
                            }
                            else
                            {
                                UnZipFiles(x32, destPath);
                            } 
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception here stops the remaining destinations; its text is added to the
                // messages shown below.
                errorMsg += "Technical Error >> " + exp.ToString() + Environment.NewLine;
            }
            System.Windows.Forms.MessageBox.Show(errorMsg);
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Extracts a zip entry by entry into opFolder; errors are appended to errorMsg rather than
        /// thrown. A missing zip file returns at once and logs nothing.
        /// </summary>
        private static void UnZipFiles(string inpZipFile, string opFolder)
        {
            if (!File.Exists(inpZipFile))
                return;
            if (!Directory.Exists(opFolder))
                Directory.CreateDirectory(opFolder);

            ZipEntry theEntry = null;
            int size = 4096;

            FileStream fstream = new FileStream(inpZipFile, FileMode.Open, FileAccess.Read);
            ZipInputStream stream = new ZipInputStream(fstream);

            if (!Directory.Exists(opFolder))
            {
                Directory.CreateDirectory(opFolder);
            }

            do
            {
                try
                {
                    // Clearing the entry first means that if GetNextEntry throws, the loop
                    // condition sees null and stops rather than retrying forever.
                    theEntry = null;
                    theEntry = stream.GetNextEntry();
                    if (theEntry == null)
                    {
                        // Within a do-while, continue jumps to the condition, and the null entry
                        // ends the loop.
                        continue;
                    }

                    // Zip paths use '/', so they are converted to the local separator before being
                    // joined to opFolder.
                    string opFName = theEntry.Name.Replace('/', Path.DirectorySeparatorChar);
                    string workingFile = opFolder;
                    if (theEntry.IsDirectory)
                    {
                        workingFile += Path.DirectorySeparatorChar + opFName;

                        // Entries such as "../x" that resolve outside opFolder are logged and
                        // skipped.
                        if (!IsInsideFolder(opFolder, workingFile))
                        {
                            errorMsg += "UnZipFiles >> Entry outside target folder skipped: " + theEntry.Name + Environment.NewLine;
                            continue;
                        }

                        if (!Directory.Exists(workingFile))
                        {
                            // With checkRootPathExist set to "1", only existing content is
                            // updated: new directories are skipped here, and below, files that
                            // don't already exist are skipped too.
                            if (ConfigurationSettings.AppSettings["checkRootPathExist"] == "1")
                            {
                                continue;
                            }
                            else
                            {
                                Directory.CreateDirectory(workingFile);
                            }
                        }
                    }
                    else if (theEntry.IsFile)
                    {
                        workingFile += Path.DirectorySeparatorChar + opFName;

                        if (!IsInsideFolder(opFolder, workingFile))
                        {
                            errorMsg += "UnZipFiles >> Entry outside target folder skipped: " + theEntry.Name + Environment.NewLine;
                            continue;
                        }

                        if (!File.Exists(workingFile))
                        {
                            if (ConfigurationSettings.AppSettings["checkRootPathExist"] == "1")
                            {
                                continue;
                            }
                        }

                        if (!Directory.Exists(Path.GetDirectoryName(workingFile)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(workingFile));
                        }

                        // FileMode.Create truncates an existing file, so the entry fully replaces
                        // it.
                        FileStream streamWriter = new FileStream(workingFile, FileMode.Create, FileAccess.Write);
                        int iSize;
                        byte[] data = new byte[size];

                        do
                        {
                            // Reads the current entry's data in 4096-byte chunks until Read
                            // returns 0; the final zero-length write is harmless.
                            iSize = stream.Read(data, 0, data.Length);
                            streamWriter.Write(data, 0, iSize);
                        } while (iSize > 0);

                        streamWriter.Close();
                        streamWriter.Dispose();
                    }
                }
                catch (Exception exp)
                {
                    // A failure on one entry is logged, and the loop moves on to the next entry
                    // because theEntry is still non-null.
                    errorMsg += "UnZipFiles >> " + exp.ToString() + Environment.NewLine;
                }
            } while (theEntry != null);
            stream.Close();
            fstream.Close();
        }

        /// <summary>
        /// Normalizes both paths with GetFullPath and gives each exactly one trailing separator,
        /// then compares prefixes case-insensitively. The trailing separator stops "C:\out" from
        /// matching "C:\output\x". "C:\out\..\evil.txt" becomes "C:\evil.txt\", which does not
        /// start with "C:\out\", so it returns false. A path equal to the folder returns true.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
