/*
 * Holds one taxonomy element's type, name, English and Arabic labels and XBRL attributes, and
 * writes a list of such elements out as xsd:element declarations. Equality depends only on the
 * element name, through ElHref. Sorting uses the standard-role English label, comparing it
 * character by character. The Arabic labels are stored alongside but play no part in equality,
 * ordering or the generated XML.
 */
using System;
using System.Text;
using System.Collections.Generic;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Ordering comes from CompareTo, which uses the standard-role English label; equality comes
    /// from Equals, which uses the element name, so two elements can compare as 0 without being
    /// Equal.
    /// </summary>
    public class NewElement : IComparable<NewElement>

    {
        private string _ElType;
        private string _ElName;
        private Dictionary<string, string> _Labels;
        private Dictionary<string, string> _ArabicLabels;

        private string _DataType;
        private string _PeriodType;
        private string _BalanceType;
        private string _ParentDim;
        private string _ParentHyc;
        private string _ContextElementType;

        public string ElType
        {
            get { return _ElType; }
            set { _ElType = value; }
        }

        public string ElName
        {
            get { return _ElName; }
            set { _ElName = value; }
        }

        public Dictionary<string, string> Labels
        {
            get { return _Labels; }
            set { _Labels = value; }
        }

        public string StdLabel
        {
            get
            {
                // Scans the label roles for the standard label role and returns its text, or an
                // empty string when that role is missing, so an element without one sorts as an
                // empty label in CompareTo.
                foreach (string lab in Labels.Keys)
                {
                    if (lab == "http://www.xbrl.org/2003/role/label")
                        return Labels[lab];
                }

                return "";
            }
        }
        public Dictionary<string, string> ArabicLabels
        {
            get { return _ArabicLabels; }
            set { _ArabicLabels = value; }
        }

        public string StdArabicLabel
        {
            get
            {
                // Same lookup as StdLabel but over the Arabic labels, with the same empty-string
                // result when the standard role is absent.
                foreach (string lab in ArabicLabels.Keys)
                {
                    if (lab == "http://www.xbrl.org/2003/role/label")
                        return ArabicLabels[lab];
                }

                return "";
            }
        }

        public string ElHref
        {
            // Built only from ElName, so ElName "Revenue" gives ".xsd#pref_Revenue"; Equals relies
            // on this value.
            get { return ".xsd#pref_" + ElName; }
        }


        public string DataType
        {
            get { return _DataType; }
            set { _DataType = value; }
        }


        public string PeriodType
        {
            get { return _PeriodType; }
            set { _PeriodType = value; }
        }


        public string BalanceType
        {
            get { return _BalanceType; }
            set { _BalanceType = value; }
        }


        public string ParentDim
        {
            get { return _ParentDim; }
            set { _ParentDim = value; }
        }


        public string ParentHyc
        {
            get { return _ParentHyc; }
            set { _ParentHyc = value; }
        }

        public string ContextElementType
        {
            get { return _ContextElementType; }
            set { _ContextElementType = value; }
        }

        public NewElement()
            : base()
        {
            // Both label dictionaries start empty so that StdLabel and StdArabicLabel can
            // enumerate them on a freshly built element.
            this.Labels = new Dictionary<string, string>();
            this.ArabicLabels = new Dictionary<string, string>();
        }

        #region CustomMethods

        /// <summary>
        /// Two elements count as equal when their hrefs match, which means the same ElName; type,
        /// labels and other attributes are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            NewElement nel = obj as NewElement;
            if (nel == null)
                return false;

            if ((object)nel == (object)this)
                return true;

            if (nel.ElHref == this.ElHref)
                return true;

            return false;
        }

        /// <summary>
        /// Emits one declaration line per element, in list order, with id formed as prefix,
        /// underscore, ElName; prefix "abc" and ElName "Revenue" give id "abc_Revenue".
        /// </summary>
        public static string GetElementString(List<NewElement> newElements, string prefix)
        {
            StringBuilder sb = new StringBuilder();

            foreach (NewElement nel in newElements)
            {
                sb.Append("<xsd:element name=\"" + nel.ElName + "\" id=\"" + prefix + "_" + nel.ElName + "\" type=\"" + XbrlType.GetPrefixType(nel.DataType) + "\" substitutionGroup=\"");

                // Abstract primary, domain, hypercube and dimension elements are all written as
                // abstract with a fixed duration period type; only their substitution group
                // differs.
                if (nel.ElType == "AbstractPrimaryElement" || nel.ElType == "DomainElement")
                {
                    sb.Append(SubstitutionGroupType.GetPrefixItem("http://www.xbrl.org/2003/instance:item"));
                    sb.Append("\" abstract=\"true\" nillable=\"true\" xbrli:periodType=\"duration\" />");
                }
                else if (nel.ElType == "HypercubeElement")
                {
                    sb.Append(SubstitutionGroupType.GetPrefixItem("http://xbrl.org/2005/xbrldt:hypercubeItem"));
                    sb.Append("\" abstract=\"true\" nillable=\"true\" xbrli:periodType=\"duration\" />");
                }
                else if (nel.ElType == "DimensionElement")
                {
                    sb.Append(SubstitutionGroupType.GetPrefixItem("http://xbrl.org/2005/xbrldt:dimensionItem"));
                    sb.Append("\" abstract=\"true\" nillable=\"true\" xbrli:periodType=\"duration\" />");
                }
                else if (nel.ElType == "PrimaryElement")
                {
                    sb.Append(SubstitutionGroupType.GetPrefixItem("http://www.xbrl.org/2003/instance:item"));
                    // Primary elements are concrete and take their period type from PeriodType
                    // instead of a fixed value.
                    sb.Append("\" abstract=\"false\" nillable=\"true\" xbrli:periodType=\"" + nel.PeriodType);

                    // A balance attribute is added only for monetary items with a non-empty
                    // BalanceType; PeriodType "instant" with BalanceType "credit" ends the tag
                    // with periodType="instant" xbrli:balance="credit" />.
                    if (nel.DataType == "http://www.xbrl.org/2003/instance:monetaryItemType")
                    {
                        if (nel.BalanceType != "" && nel.BalanceType != null)
                        {
                            sb.Append("\" xbrli:balance=\"" + nel.BalanceType);
                        }
                    }

                    sb.Append("\" />");
                }

                sb.Append(System.Environment.NewLine);
            }


            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Compares the standard labels by UTF-16 code unit value up to the shorter label's length,
        /// and the first difference decides the result. Labels that agree over that length are then
        /// ordered by length. For example, "Cash" against "Cash flow" matches over four characters
        /// and returns -1.
        /// </summary>
        public int CompareTo(NewElement other)
        {
            if ((object)this == (object)other)
                return 0;

            string thisSL = this.StdLabel;  
            string otherSL = other.StdLabel;

            // Looping only to the shorter length keeps the index within range for both strings.
            if (thisSL.Length <= otherSL.Length)
            {
                for (int i = 0; i < thisSL.Length; i++)
                {
                    int This = Convert.ToInt32(thisSL[i]);
                    int That = Convert.ToInt32(otherSL[i]);

                    if (This < That)
                    {
                        return -1;
                    }
                    else if (This > That)
                    {
                        return 1;
                    }
                }
            }
            else
            {
                for (int i = 0; i < otherSL.Length; i++)
                {
                    int This = Convert.ToInt32(thisSL[i]);
                    int That = Convert.ToInt32(otherSL[i]);

                    if (This < That)
                    {
                        return -1;
                    }
                    else if (This > That)
                    {
                        return 1;
                    }
                }
            }

            // Reached only when one label is a prefix of the other, or both are identical. A
            // shorter label sorts first, and identical labels return 0.
            return thisSL.Length.CompareTo(otherSL.Length);
        }
    }
}
