/*
 * Holds proxy settings and stores them as one small XML document in ProxySettings.xml under
 * Constant.CommonDir, passed through EncryptDecrypt on write and read. SaveProxySettings builds
 * the XML text and writes it. GetProxySettings reads it back only when the UseProxySettings app
 * setting is "1", so a saved file is otherwise ignored. Both methods must use the same element
 * names.
 */
using braroMex.braroMexCore;
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using braroMex.braroMexCore.Classes;

namespace braroMex.IXVIVEL.UI.Forms
{
    /// <summary>
    /// A new instance has UseProxy and ByPassLocal false and every string null, and
    /// GetProxySettings returns it unchanged when nothing is loaded.
    /// </summary>
    public class ProxySettingsObj
    {
        private bool useProxy;
        private string proxyPacUrl;
        private string proxyServer;
        private string proxyPort;
        private string proxyUser;
        private string proxyPasswd;
        private string domain;
        private bool byPassLocal;

        public bool UseProxy { get => useProxy; set => useProxy = value; }
        public string ProxyPacUrl { get => proxyPacUrl; set => proxyPacUrl = value; }
        public string ProxyServer { get => proxyServer; set => proxyServer = value; }
        public string ProxyPort { get => proxyPort; set => proxyPort = value; }
        public string ProxyUser { get => proxyUser; set => proxyUser = value; }
        public string ProxyPasswd { get => proxyPasswd; set => proxyPasswd = value; }
        public string Domain { get => domain; set => domain = value; }
        public bool ByPassLocal { get => byPassLocal; set => byPassLocal = value; }

        public static void SaveProxySettings(ProxySettingsObj prxObj)
        {
            string path=Path.Combine(Classes.Constant.CommonDir, "ProxySettings.xml");
            // Text values are HTML-encoded so characters such as < or & cannot break the markup. A
            // null property encodes to null and becomes an empty element, so it loads back as ""
            // rather than null. Booleans are written as "True" or "False".
            File.WriteAllText(path, EncryptDecrypt.Encrypt("<ProxySettings><Server>" + System.Web.HttpUtility.HtmlEncode(prxObj.ProxyServer) +
                "</Server><Port>" + System.Web.HttpUtility.HtmlEncode(prxObj.ProxyPort) +
                "</Port><UserName>" + System.Web.HttpUtility.HtmlEncode(prxObj.ProxyUser) +
                "</UserName><Password>" + System.Web.HttpUtility.HtmlEncode(prxObj.ProxyPasswd) +
                "</Password><Domain>" + System.Web.HttpUtility.HtmlEncode(prxObj.Domain) +
                "</Domain><Local>" + prxObj.ByPassLocal.ToString()
                + "</Local><UseProxy>" + prxObj.UseProxy.ToString() + "</UseProxy><Pac>" + System.Web.HttpUtility.HtmlEncode(prxObj.ProxyPacUrl) + "</Pac></ProxySettings>"));

        }

        public static ProxySettingsObj GetProxySettings()
        {
            var prxObj = new ProxySettingsObj();
            // Only the exact string "1" turns loading on; a missing key or any other value skips
            // the file.
            if (System.Configuration.ConfigurationSettings.AppSettings["UseProxySettings"] == "1")
            {
                string proxyPath = Path.Combine(Classes.Constant.CommonDir, "ProxySettings.xml");
                if (File.Exists(proxyPath))
                {
                    try
                    {
                        var desString = EncryptDecrypt.Decrypt(File.ReadAllText(proxyPath));
                        var xdoc = System.Xml.Linq.XDocument.Parse(desString);
                        // A missing element makes this lookup throw, so properties assigned before
                        // it keep their loaded values and later ones stay at their defaults.
                        prxObj.ProxyServer = xdoc.Root.Element("Server").Value;
                        prxObj.ProxyPort = xdoc.Root.Element("Port").Value;
                        prxObj.ProxyUser = xdoc.Root.Element("UserName").Value;
                        prxObj.ProxyPasswd = xdoc.Root.Element("Password").Value;
                        prxObj.Domain = xdoc.Root.Element("Domain").Value;
                        // Convert.ToBoolean accepts the "True" or "False" text written by
                        // SaveProxySettings.
                        prxObj.ByPassLocal = Convert.ToBoolean(xdoc.Root.Element("Local").Value);
                        prxObj.UseProxy = Convert.ToBoolean(xdoc.Root.Element("UseProxy").Value);
                        prxObj.ProxyPacUrl = xdoc.Root.Element("Pac").Value;
                    }
                    catch (Exception ex)
                    {
                        // Failures such as failed decryption, malformed XML or a missing element
                        // are logged and not rethrown, so callers still get an object.
                        Utility.ApplicationLog.WriteLog(ex);
                    }
                }
            }
            return prxObj;
        }
    }
}
