// Stand-in for the VSTO runtime's ServerDocument (Microsoft.VisualStudio.Tools.Applications): attaches a
// customization to a document by its deployment manifest URL. The real one writes the URL into the document;
// this one keeps it in a side file "<document>.vsto-manifest" next to the document and reads it back on open.
using System;
using System.IO;

namespace Microsoft.VisualStudio.Tools.Applications
{
    public class ServerDocument
    {
        private const string MANIFESTFILEEXTENSION = ".vsto-manifest";

        private readonly string m_documentPath;
        private FileStream m_document;

        /// <summary>
        /// Opens the document (held open until Close) and reads the customization attached to it, if any.
        /// </summary>
        public ServerDocument(string documentPath)
        {
            m_documentPath = Path.GetFullPath(documentPath);
            if (!File.Exists(m_documentPath))
            {
                throw new FileNotFoundException("The document does not exist.", m_documentPath);
            }
            m_document = new FileStream(m_documentPath, FileMode.Open, FileAccess.Read, FileShare.Read);

            string manifestFile = ManifestFilePath;
            if (File.Exists(manifestFile))
            {
                string url = File.ReadAllText(manifestFile).Trim();
                if (url.Length > 0)
                {
                    DeploymentManifestUrl = new Uri(url, UriKind.Absolute);
                }
            }
        }

        /// <summary>
        /// The deployment manifest of the customization; null when none is attached.
        /// </summary>
        public Uri DeploymentManifestUrl { get; set; }

        private string ManifestFilePath
        {
            get { return m_documentPath + MANIFESTFILEEXTENSION; }
        }

        /// <summary>
        /// Stores the customization: writes the manifest URL, or removes it when DeploymentManifestUrl is null.
        /// </summary>
        public void Save()
        {
            if (m_document == null)
            {
                throw new ObjectDisposedException("ServerDocument");
            }
            if (DeploymentManifestUrl != null)
            {
                File.WriteAllText(ManifestFilePath, DeploymentManifestUrl.AbsoluteUri);
            }
            else if (File.Exists(ManifestFilePath))
            {
                File.Delete(ManifestFilePath);
            }
        }

        /// <summary>
        /// Releases the document.
        /// </summary>
        public void Close()
        {
            if (m_document != null)
            {
                m_document.Dispose();
                m_document = null;
            }
        }
    }
}
