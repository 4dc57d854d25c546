using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.Generate;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Windows.Forms;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Provides access to the Bushchat API validation service.
    /// </summary>
    internal  class Bushchat_Api
    {
        
        /// <summary>
        /// Template for form data.
        /// </summary>
        private const string FormDataTemplate = "--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n";

        /// <summary>
        /// Template for header.
        /// </summary>
        private const string HeaderTemplate = "--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n";


        /// <summary>
        /// Get Bushchat API location.
        /// </summary>
        /// <returns>Returns Bushchat API file location.</returns>
        private static string GetBushchatAPIPath()
        {
            bool is64BitOs = GenerateInstance.Is64BitOsCheck();
            // A 64-bit OS uses the validator folder without a suffix, and a 32-bit OS uses the one
            // ending in "_32".
            string extraPath = CommonData.ApplicationFolderPath + "\\acravalidator\\B-api_0.0.1beta" + (is64BitOs ? "" : "_32") + "\\bin\\bushchat-api-spring.bat";

            return extraPath;
        }

        /// <summary>
        /// Get validator base location.
        /// </summary>
        /// <returns>Returns validator base location.</returns>
        private static string GetValidatorBasePath()
        {
            string extraPath = CommonData.ApplicationFolderPath + "\\acravalidator\\";

            return extraPath;
        }

        /// <summary>
        /// Get process details.
        /// </summary>
        /// <returns>Returns process details in a list.</returns>
        private static List<ProcessDetails> GetProcessDetails()
        {
            List<ProcessDetails> processDetailList = new List<ProcessDetails>();

            string query = "SELECT ProcessId, ExecutablePath, CommandLine FROM Win32_Process";
            using (var searcher = new ManagementObjectSearcher(query))
            using (var results = searcher.Get())
            {
                // WMI returns ProcessId as a boxed uint, so it must be unboxed as uint before the
                // cast to int. Processes that exit between the two snapshots drop out of the join.
                var foundProcess = Process.GetProcesses().Join(results.Cast<ManagementObject>(), p => p.Id, mo => (int)(uint)mo["ProcessId"], (p, mo) => new { Process = p, Path = (string)mo["ExecutablePath"], CommandLine = (string)mo["CommandLine"] });

                foreach (var item in foundProcess)
                {
                    // Rows without an executable path are skipped.
                    if (!string.IsNullOrEmpty(item.Path))
                    {
                        processDetailList.Add(new ProcessDetails { processId = item.Process.Id, processName = item.Process.ProcessName, processFullFilePath = item.Path });
                    }
                }
            }

            return processDetailList;
        }

        /// <summary>
        /// Sends the instance files to the Bushchat API for validation and extracts the returned validation report.
        /// </summary>
        /// <param name="instancePath">Instance path</param>
        public static void CallBushchatAPI(string instancePath)
        {
            // Zips the final files, posts them to the local validator, saves the returned zip and
            // unpacks it. It then moves the result files from each subfolder into the instance
            // folder and deletes the temporary zips. Any exception is logged and swallowed, and
            // temporary files may then remain.
            try
            {
                string instanceFolder = Path.GetDirectoryName(instancePath);
                List<string> finalFileList = new List<string>();
                // The file names in lstFinalFile are resolved relative to the instance folder.
                foreach (var item in GenerateInstance.lstFinalFile)
                {
                    finalFileList.Add(Path.Combine(instanceFolder, item));
                }
                string tempzipPath = Path.Combine(instanceFolder, "temp.zip");

                CommonData.PackageZipFiles(finalFileList, tempzipPath);

                var projApi = "http://localhost:8083/ws1000/ws1001";
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(projApi);
                httpWebRequest.Method = "POST";
                httpWebRequest.KeepAlive = true;
                // The boundary is made from the current ticks in hex, so it differs per request.
                string mimeBoundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
                httpWebRequest.ContentType = "multipart/form-data; boundary=" + mimeBoundary;
                var stream = httpWebRequest.GetRequestStream();

                var formDataDictionary = new Dictionary<string, string>();
                // "-u" gets the directory of the taxonomy entry point.
                formDataDictionary.Add("arguments", "-sp " + ConfigurationManager.AppSettings["ValidatorParameter"] + " -u \"" + Path.GetDirectoryName(TaxonomyManaging._DTS.EntryPath) + "\" -x");
                // The parts go in a fixed order: form fields, then the zip file part, then the
                // closing boundary. The request stream must be closed before GetResponse is
                // called.
                WriteMultipartFormData(formDataDictionary, stream, mimeBoundary);


                //Write TS file to upload
                var tsFile = new FileInfo(tempzipPath);
                WriteMultipartFormData(tsFile, stream, mimeBoundary, "application/x-zip-compressed", "input");
                // Write closing boundary
                var closingBoundary = System.Text.Encoding.UTF8.GetBytes("--" + mimeBoundary + "--");
                stream.Write(closingBoundary, 0, closingBoundary.Length);
                stream.Close();

                string zipSavePath = Path.Combine(instanceFolder, "temp_out.zip");

                var fileStream = new FileStream(zipSavePath, FileMode.Create, FileAccess.Write);
                using (var response = httpWebRequest.GetResponse())
                using (var intermediateStream = response.GetResponseStream())
                {
                    // Copies the response in 16 KB chunks. The final zero-length read writes
                    // nothing.
                    const int Len = 0x4000;
                    var buffer = new byte[Len]; int count;
                    do
                    {
                        count = intermediateStream.Read(buffer, 0, Len);
                        fileStream.Write(buffer, 0, count);
                    } while (count > 0);
                }
                fileStream.Close();

                braroMex.IXVIVEL.Utility.CommonUtil.UnZipFiles(zipSavePath, instanceFolder);

                // Walks every subfolder of the instance folder, not only those from the zip.
                // Same-named files already in the instance folder are replaced. The non-recursive
                // Delete throws if a subfolder still has its own subfolders, and the temporary
                // zips are then not removed.
                DirectoryInfo instancesubdir = new DirectoryInfo(instanceFolder);
                DirectoryInfo[] subinstanceDir = instancesubdir.GetDirectories();
                for (int dirCount = 0; dirCount < subinstanceDir.Length; dirCount++)
                {
                    DirectoryInfo validationresultDir = subinstanceDir[dirCount];
                    FileInfo[] generatedResults = validationresultDir.GetFiles();
                    for (int fileCount = 0; fileCount < generatedResults.Length; fileCount++)
                    {
                        FileInfo subfile = generatedResults[fileCount];
                        string resultPath = Path.Combine(instanceFolder, subfile.Name);
                        if (File.Exists(resultPath))
                        {
                            File.Delete(resultPath);
                        }
                        File.Move(subfile.FullName, resultPath);
                    }
                    validationresultDir.Delete();
                }
                File.Delete(tempzipPath);
                File.Delete(zipSavePath);

            }
            catch (Exception ex)
            {
                braroMex.IXVIVEL.Utility.ApplicationLog.WriteLog(ex);
            }
        }

        /// <summary>
        /// Writes form data to a stream using the specified dictionary and MIME boundary.
        /// </summary>
        /// <param name="dictionary">A dictionary containing key-value pairs representing form data to be written to the stream.</param>
        /// <param name="stream">The stream to which the form data will be written.</param>
        /// <param name="mimeBoundary">A boundary marker used to separate different parts of multipart/form-data content.</param>
        private static void WriteMultipartFormData(Dictionary<string, string> dictionary, Stream stream, string mimeBoundary)
        {
            foreach (string key in dictionary.Keys)
            {
                // Each field is written as a boundary line, a Content-Disposition header, a blank
                // line, the value and CRLF.
                string str = string.Format(FormDataTemplate, mimeBoundary, key, dictionary[key]);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Writes multipart form data for a file to a stream.
        /// </summary>
        /// <param name="file">The file to be uploaded.</param>
        /// <param name="stream">The stream to which the data will be written.</param>
        /// <param name="mimeBoundary">The MIME boundary used to separate parts of the multipart form data.</param>
        /// <param name="mimeType">The MIME type of the file.</param>
        /// <param name="formKey">The key associated with the file in the multipart form data.</param>
        private static void WriteMultipartFormData(FileInfo file, Stream stream, string mimeBoundary, string mimeType, string formKey)
        {
            // The part header is followed by the raw file bytes and a CRLF that ends the part
            // before the next boundary.
            string str = string.Format(HeaderTemplate, mimeBoundary, formKey, file.Name, mimeType);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
            stream.Write(bytes, 0, bytes.Length);

            using (var fileStream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
            {
                // Copies the file in 1 KB chunks.
                var buffer = new byte[0x400];
                int bytesRead;
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    stream.Write(buffer, 0, bytesRead);
                fileStream.Close();
            }

            var newlineBytes = System.Text.Encoding.UTF8.GetBytes("\r\n");
            stream.Write(newlineBytes, 0, newlineBytes.Length);
        }
    }
}
