using System.Windows.Forms;
using TaxonomyLoader;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// What the filing-information screen asks of the taxonomy it loaded (an element and its label by element id: the taxonomy
    /// its Next loads is kept in TaxonomyManaging._DTS2, the workbook's stays in _DTS) and of an answer
    /// </summary>
    public static partial class CommonUtil
    {
        #region Scoping

        /// <summary>
        /// An element href ("schema.xsd#prefix_Name", possibly with an "@" before the id) becomes the element id
        /// </summary>
        public static void SplitHashAndRemoveAtTheRate(ref string href)
        {
            if (string.IsNullOrEmpty(href))
                return;
            if (href.Contains("#"))
                href = href.Substring(href.LastIndexOf('#') + 1);
            href = href.Replace("@", string.Empty);
        }

        /// <summary>
        /// The element of the loaded taxonomy with the given id, or null
        /// </summary>
        public static XsdElement GetElementDetails(string elementId)
        {
            string href = GetElementHref(elementId);
            return href == null ? null : TaxonomyManaging._DTS2 != null ? new TaxonomyManaging().GetElementDetailByHref2(href) : new TaxonomyManaging().GetElementDetailByHref(href);
        }

        /// <summary>
        /// The label of the element with the given id in the label role given, or null
        /// </summary>
        public static string GetLabel(string elementId, string labelRole)
        {
            string href = GetElementHref(elementId);
            if (href == null)
                return null;
            DTS workbookTaxonomy = TaxonomyManaging._DTS;
            TaxonomyManaging._DTS = TaxonomyManaging._DTS2 ?? workbookTaxonomy;
            try
            {
                return new TaxonomyManaging().GetLabelValue(href, labelRole);
            }
            finally
            {
                TaxonomyManaging._DTS = workbookTaxonomy;
            }
        }

        /// <summary>
        /// Whether an answer holds a character a filing's text may not carry (a control character, one outside printable
        /// ASCII, or markup "&lt;"/"&gt;"); the message is shown when it does
        /// </summary>
        public static bool Check4SpecialCharacters(string text, string message)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            foreach (char c in text)
            {
                if (c < ' ' || c > '~' || c == '<' || c == '>')
                {
                    MsgBox.Show(message, MessageBoxIcon.Error);
                    return true;
                }
            }
            return false;
        }

        private static string GetElementHref(string elementId)
        {
            DTS loaded = TaxonomyManaging._DTS2 ?? TaxonomyManaging._DTS;
            if (string.IsNullOrEmpty(elementId) || loaded == null || loaded.XsdSchemas == null)
                return null;
            foreach (XsdSchema xsd in loaded.XsdSchemas)
            {
                foreach (XsdElement element in xsd.Elements)
                {
                    if (element.Id == elementId)
                        return xsd.FileName + "#" + elementId;
                }
            }
            return null;
        }

        #endregion
    }
}
