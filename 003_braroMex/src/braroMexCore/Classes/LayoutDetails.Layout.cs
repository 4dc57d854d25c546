using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The layout attributes the 004 classes use. They follow the six written by WriteLayoutInformation in the layout information cell:
    /// ...:~:LayoutIndex:~:IsRoot:~:LayoutType:~:LayoutByCompany,LayoutByDate,ShowAllDomains
    /// </summary>
    public partial class LayoutDetails
    {
        #region Attributes

        private int layoutIndex = -1;

        /// <summary>
        /// Layouts with the same index belong together: a root layout and the copies made of it (company or date columns).
        /// A layout written without an index takes one from its LayoutID.
        /// </summary>
        public int LayoutIndex
        {
            get { return layoutIndex; }
            set { layoutIndex = value; }
        }

        private bool isRoot = true;

        /// <summary>
        /// False for a copy of another layout
        /// </summary>
        public bool IsRoot
        {
            get { return isRoot; }
            set { isRoot = value; }
        }

        private string layoutType;

        /// <summary>
        /// "LytTpl" for a tuple layout, "LytTxb" for a text-block layout, "Lyt" otherwise
        /// </summary>
        public string LayoutType
        {
            get { return layoutType; }
            set { layoutType = value; }
        }

        private LayoutCustomization lytCustomization = new LayoutCustomization();

        public LayoutCustomization LytCustomization
        {
            get { return lytCustomization; }
            set { lytCustomization = value; }
        }

        /// <summary>
        /// The tags used to parse a layout's first level: its domains are the #DOM# placeholders
        /// </summary>
        public LayoutParsingConfiguration docParseConfigurationL0Parsing
        {
            // Every layout shares the one static Level0 instance.
            get { return LayoutParsingConfiguration.Level0; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Indexes 0 to 5 hold the base layout fields, and the four extra fields follow at 6 to 9.
        /// </summary>
        private const int ExtraInformationStart = 6;

        private void ReadExtraLayoutInformation(string[] sLayoutInfo)
        {
            // Info with fewer than ten fields leaves the defaults: index -1, root, no type, all
            // customizations "False".
            if (sLayoutInfo.Length < ExtraInformationStart + 4)
                return;
            int index;
            // A value that does not parse keeps the current setting instead of throwing.
            if (int.TryParse(sLayoutInfo[ExtraInformationStart], out index))
                LayoutIndex = index;
            bool root;
            if (Boolean.TryParse(sLayoutInfo[ExtraInformationStart + 1], out root))
                IsRoot = root;
            LayoutType = sLayoutInfo[ExtraInformationStart + 2];
            string[] custom = sLayoutInfo[ExtraInformationStart + 3].Split(',');
            // Customization is taken only when there are exactly three comma-separated values, so
            // none of them may contain a comma.
            if (custom.Length == 3)
            {
                LytCustomization.LayoutByCompany = custom[0];
                LytCustomization.LayoutByDate = custom[1];
                LytCustomization.ShowAllDomains = custom[2];
            }
        }

        private string ExtraLayoutInformation()
        {
            if (LayoutIndex < 0 && LayoutID != null)
                LayoutIndex = Math.Abs(LayoutID.GetHashCode() % 1000000);
            if (string.IsNullOrEmpty(LayoutType))
                LayoutType = isTupleLayout() ? "LytTpl" : "Lyt";
            // A bool is written as "True"/"False", which Boolean.TryParse reads back. Example:
            // ":~:567890:~:True:~:Lyt:~:False,False,False".
            return ":~:" + LayoutIndex + ":~:" + IsRoot + ":~:" + LayoutType + ":~:" + LytCustomization.LayoutByCompany + "," +
                LytCustomization.LayoutByDate + "," + LytCustomization.ShowAllDomains;
        }

        /// <summary>
        /// The primary element tags ("href" or "href@labelrole") of the layout: the primary tag column of a vertical primary
        /// placeholder, the primary tag row of a horizontal one
        /// </summary>
        public List<string> ReadLayoutPrimaryElements(Worksheet ws, LayoutDetails lyt)
        {
            List<string> elements = new List<string>();
            // Tags from all primary placeholders are merged without duplicates, in order of first
            // appearance. A placeholder that is neither vertical nor horizontal adds nothing.
            foreach (Placeholder plc in lyt.Placeholders.FindAll(p => p.PlaceholderId == PlaceholderIdentifier.Primary))
            {
                if (lyt.IsPlaceholderVertical(plc))
                {
                    string col = lyt.GetLeftPrimaryCol();
                    for (int row = plc.StartRow; row <= plc.EndRow; row++)
                        AddTag(elements, ws.get_Range(col + row, Type.Missing).Value2);
                }
                else if (lyt.IsPlaceholderHorizontal(plc))
                {
                    int row = lyt.GetTopPrimaryRow();
                    for (int col = ExtensionMethods.Asc(plc.StartCol); col <= ExtensionMethods.Asc(plc.EndCol); col++)
                        AddTag(elements, ws.get_Range(ExtensionMethods.Chr(col) + row, Type.Missing).Value2);
                }
            }
            return elements;
        }

        private static void AddTag(List<string> elements, object value)
        {
            // An empty cell converts to an empty string and is skipped.
            string tag = Convert.ToString(value);
            if (!string.IsNullOrEmpty(tag) && !elements.Contains(tag))
                elements.Add(tag);
        }

        #endregion
    }

    /// <summary>
    /// How a layout is shown: by company (group/company columns), by date, with all domains. Values "True"/"False".
    /// </summary>
    public class LayoutCustomization
    {
        public string LayoutByCompany = Boolean.FalseString;
        public string LayoutByDate = Boolean.FalseString;
        public string ShowAllDomains = Boolean.FalseString;
    }

    /// <summary>
    /// The placeholder tags by which the cells of a layout are read
    /// </summary>
    public class LayoutParsingConfiguration
    {
        public static readonly LayoutParsingConfiguration Level0 = new LayoutParsingConfiguration(PlaceholderIdentifier.Domain);

        public LayoutParsingTag Domain { get; private set; }

        private LayoutParsingConfiguration(string domainTag)
        {
            Domain = new LayoutParsingTag(domainTag);
        }
    }

    public class LayoutParsingTag
    {
        public string Tag { get; private set; }

        public LayoutParsingTag(string tag)
        {
            Tag = tag;
        }
    }
}
