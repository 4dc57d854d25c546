// Stand-in for the filing portal the add-in's upload screen (UploadToPortal) posts to, an outside server that cannot be
// had. A console program on HttpListener at the address of the add-in's MiriNiaPortalURL setting (its own App.config,
// or the first argument). The upload (POST <address>api/ixvivel/xbrl/MultiUploadFileForValidation, the zip as
// WebClient.UploadFile sends it) is checked for real (InstanceCheck) and answered in plain text; an instance without
// errors gets a review copy, a one-page PDF (ReviewCopy), at the address the answer names (GET <address>reviewcopy/...).
// No sign-in: the add-in calls no token service.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Portal
{
    internal static class Program
    {
        private const string UploadPath = "api/ixvivel/xbrl/MultiUploadFileForValidation";
        private const string ReviewCopyPath = "reviewcopy/";

        private static readonly Dictionary<string, byte[]> reviewCopies = new Dictionary<string, byte[]>();

        private static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["MiriNiaPortalURL"];
            if (string.IsNullOrEmpty(address))
            {
                Console.Error.WriteLine("Usage: Portal.exe [address]   (default: the MiriNiaPortalURL setting in Portal.exe.config)");
                return 1;
            }
            address = address.TrimEnd('/') + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            Console.WriteLine("Portal stand-in listening on " + address);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, address);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    Reply(context.Response, 500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(ex.Message));
                }
            }
        }

        private static void Answer(HttpListenerContext context, string address)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string root = new Uri(address).AbsolutePath;
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery);
            if (request.HttpMethod == "POST" && path == root + UploadPath)
            {
                string fileName;
                byte[] zip = UploadedFile(request, out fileName);
                if (zip == null)
                {
                    Reply(context.Response, 400, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("No file was uploaded."));
                    return;
                }
                InstanceCheck check = InstanceCheck.Run(fileName, zip);
                StringBuilder answer = new StringBuilder(check.Summary());
                if (check.Errors.Count == 0)
                {
                    string id = Guid.NewGuid().ToString("N");
                    reviewCopies[id] = ReviewCopy.Pdf(check.ReviewLines());
                    answer.Append("Review copy: ").Append(address).Append(ReviewCopyPath).Append(id).Append(".pdf").Append("\r\n");
                }
                Console.WriteLine("  from " + request.QueryString["userName"] + " <" + request.QueryString["email"] + ">: " + fileName + ", " + check.Errors.Count + " error(s)");
                Reply(context.Response, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(answer.ToString()));
            }
            else if (request.HttpMethod == "GET" && path.StartsWith(root + ReviewCopyPath) && path.EndsWith(".pdf")
                && reviewCopies.ContainsKey(Path.GetFileNameWithoutExtension(path)))
            {
                Reply(context.Response, 200, "application/pdf", reviewCopies[Path.GetFileNameWithoutExtension(path)]);
            }
            else
            {
                Reply(context.Response, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Not found: " + path));
            }
        }

        /// <summary>
        /// The file part of a multipart/form-data body, as WebClient.UploadFile sends it, and its file name; null without one
        /// </summary>
        private static byte[] UploadedFile(HttpListenerRequest request, out string fileName)
        {
            fileName = null;
            Match boundary = Regex.Match(request.ContentType ?? "", "boundary=\"?([^\";]+)");
            if (!boundary.Success)
                return null;
            byte[] body;
            using (MemoryStream read = new MemoryStream())
            {
                request.InputStream.CopyTo(read);
                body = read.ToArray();
            }
            // Latin-1 maps each byte to one character, so positions in the text are positions in the body
            string text = Encoding.GetEncoding(28591).GetString(body);
            string delimiter = "--" + boundary.Groups[1].Value;
            for (int part = text.IndexOf(delimiter); part >= 0; part = text.IndexOf(delimiter, part + delimiter.Length))
            {
                int headEnd = text.IndexOf("\r\n\r\n", part);
                int end = headEnd < 0 ? -1 : text.IndexOf("\r\n" + delimiter, headEnd);
                if (end < 0)
                    break;
                Match name = Regex.Match(Encoding.UTF8.GetString(body, part, headEnd - part), "filename=\"([^\"]*)\"");
                if (!name.Success)
                    continue;
                fileName = Path.GetFileName(name.Groups[1].Value.Replace('\\', '/'));
                byte[] file = new byte[end - headEnd - 4];
                Array.Copy(body, headEnd + 4, file, 0, file.Length);
                return file;
            }
            return null;
        }

        private static void Reply(HttpListenerResponse response, int status, string contentType, byte[] content)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
            response.OutputStream.Close();
        }
    }
}
