using System.Collections.Generic;
using System.Xml.Serialization;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Reads the link data files (FolderSettings keys "LinkData" and "LinkDataFullView"): which statement element is explained
    /// by which text block and which detailed note, so that the sheets can link them.
    /// </summary>
    public static class LinkData
    {
        #region Methods

        /// <summary>
        /// The link data of the given FolderSettings key, or null when the key has no file
        /// </summary>
        public static Links GetLinkDataList(string key)
        {
            string path = CommonData.GetPath(key);
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
                return null;
            return IXVIVEL.Utility.ActionXMLSerializer<Links>.Load(path, null);
        }

        /// <summary>
        /// The element part of a primary tag cell ("href@labelrole" gives "href")
        /// </summary>
        public static string FilterAt(string tag)
        {
            if (tag == null)
                return null;
            int at = tag.IndexOf(PrimaryElement.AtTheRate);
            return at < 0 ? tag : tag.Substring(0, at);
        }

        #endregion
    }

    /// <summary>
    /// Root of a link data file: &lt;Links&gt;&lt;Link ElementId ElementExtLinkRoleUri TextBlockHref TextBlockExtLinkRoleUri DetailExtLinkRoleUri/&gt;&lt;/Links&gt;
    /// </summary>
    [XmlRoot("Links", Namespace = "", IsNullable = false)]
    public class Links
    {
        [XmlElement("Link")]
        public List<LinksLink> Items { get; set; }
    }

    public class LinksLink
    {
        [XmlAttribute]
        public string ElementId { get; set; }

        [XmlAttribute]
        public string ElementExtLinkRoleUri { get; set; }

        [XmlAttribute]
        public string TextBlockHref { get; set; }

        [XmlAttribute]
        public string TextBlockExtLinkRoleUri { get; set; }

        [XmlAttribute]
        public string DetailExtLinkRoleUri { get; set; }
    }
}
