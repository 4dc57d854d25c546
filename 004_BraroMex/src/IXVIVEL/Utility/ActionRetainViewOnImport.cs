using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using braroMex.braroMexCore.Classes;
using braroMex.IXVIVEL.Classes;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// The view (domain combinations per hypercube) a workbook had, kept beside its data as the "Domain Combination#sheet.xml"
    /// files DimDomBL.SaveExistingDomComb writes: on import the members of each dimension are laid out again in that order
    /// </summary>
    public class ActionRetainViewOnImport
    {
        #region Declarations

        private static ActionRetainViewOnImport instance = null;

        /// <summary>
        /// The retained view read from the files beside the instance imported, or null
        /// </summary>
        public RetainViewImport RetainViewImportObj = null;

        #endregion

        #region Methods

        public static ActionRetainViewOnImport GetInstance()
        {
            if (instance == null)
                instance = new ActionRetainViewOnImport();
            return instance;
        }

        /// <summary>
        /// Reads the domain-combination files in the instance's folder (none: no view kept)
        /// </summary>
        public void ReadRetainOrderMapping(string instancePath)
        {
            RetainViewImportObj = null;
            string folder = Path.GetDirectoryName(instancePath);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return;
            List<HypercubeDetail> details = new List<HypercubeDetail>();
            foreach (string file in Directory.GetFiles(folder, Constant.SaveDomainCombination.FileNamePrefix + "*.xml"))
            {
                XDocument doc = XDocument.Load(file);
                foreach (XElement link in doc.Root.Elements(Constant.SaveDomainCombination.ExtendedLink))
                {
                    string elr = (string)link.Attribute(Constant.SaveDomainCombination.ExtendedLinkName) ?? string.Empty;
                    foreach (XElement hyc in link.Elements(Constant.SaveDomainCombination.Hypercube))
                    {
                        HypercubeDetail detail = new HypercubeDetail();
                        detail.ExtendedLink = elr;
                        detail.HypercubeHref = (string)hyc.Attribute(Constant.SaveDomainCombination.HypercubeName) ?? string.Empty;
                        foreach (XElement tag in hyc.Descendants(Constant.SaveDomainCombination.TagElement))
                        {
                            foreach (DomainElement dom in DomainElement.GetDomainList(tag.Value) ?? new List<DomainElement>())
                            {
                                if (string.IsNullOrEmpty(dom.DimHref) || string.IsNullOrEmpty(dom.DomHref))
                                    continue;
                                if (!detail.DimensionDomains.ContainsKey(dom.DimHref))
                                    detail.DimensionDomains.Add(dom.DimHref, new List<string>());
                                if (!detail.DimensionDomains[dom.DimHref].Contains(dom.DomHref))
                                    detail.DimensionDomains[dom.DimHref].Add(dom.DomHref);
                            }
                        }
                        details.Add(detail);
                    }
                }
            }
            if (details.Count > 0)
                RetainViewImportObj = new RetainViewImport { HypercubeDetails = details };
        }

        /// <summary>
        /// Whether the retained view holds the extended link (a sheet)
        /// </summary>
        public bool IsExtendedLinkExist(string extendedLink)
        {
            return RetainViewImportObj != null && RetainViewImportObj.HypercubeDetails != null
                && RetainViewImportObj.HypercubeDetails.Exists(h => h.ExtendedLink == extendedLink || h.ExtendedLink.ElrPart() == extendedLink.ElrPart());
        }

        #endregion
    }

    /// <summary>
    /// A retained view: per extended link and hypercube, the members of each dimension in the order the workbook showed them
    /// </summary>
    public class RetainViewImport
    {
        public List<HypercubeDetail> HypercubeDetails = new List<HypercubeDetail>();
    }

    public class HypercubeDetail
    {
        public string ExtendedLink = string.Empty;
        public string HypercubeHref = string.Empty;
        public Dictionary<string, List<string>> DimensionDomains = new Dictionary<string, List<string>>();
    }
}
