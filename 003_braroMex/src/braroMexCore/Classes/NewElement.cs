/*
 * Builds and describes new taxonomy elements before they are written to a schema. Each NewElement
 * holds its kind (ElType), name, data, period and balance types, and role-keyed label dictionaries
 * in two languages. GetElementString turns a list of them into xsd:element lines, one line per
 * element. GetShortLabelLabelRole and GetLabelDict convert labels to and from "short  : label"
 * strings using the same separator. Equals and CompareTo give identity by ElHref and ordering by
 * standard label.
 */
namespace braroMex.braroMexCore.Classes
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using System.Text;
    using System.Data.SqlClient;
    using System.Collections.Generic;

    using braroMex.braroMexCore;
    using braroMex.braroMexCore.Classes;
    using braroMex.braroMexCore.UI.UserControls;
    using TaxonomyLoader;
    using TaxonomyLoader.TaxonomyManagerLib;
    using TaxonomyLoader.ExtendedLinkOperations.BL;
    using braroMex.braroMexCore.UI.Forms;

    using System.Text.RegularExpressions;
    using DataManagerLib.DataManager;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    

    /// <summary>
    /// Representation of a new element.
    /// </summary>
    public class NewElement : IComparable<NewElement>
    {

        /// <summary>
        /// Backing fields with no validation; ParentDim and ParentHyc are only expected to be set
        /// for domain members.
        /// </summary>
        string elType;
        string elName;
        Dictionary<string, string> labels;
        Dictionary<string, string> arabicLabels;
        string dataType;
        string periodType;
        string balanceType;
        string parentDim;
        string parentHyc;
        string contextElementType;

        public string ElType
        {
            get { return elType; }
            set { elType = value; }
        }
        
        public string ElName
        {
            get { return elName; }
            set { elName = value; }
        }
        
        /// <summary>
        /// for primary element this property is a dictionary of labels for 
        /// labelrole keys otherwise empty
        /// </summary>
        public Dictionary<string, string> Labels
        {
            get { return labels; }
            set { labels = value; }
        }

        /// <summary>
        /// for primary element this property is a standard label from dictionary of labels for 
        /// labelrole keys otherwise empty
        /// </summary>
        public string StdLabel
        {
            // The loop is a lookup of the standard label role; an empty string means no label is
            // stored under that role.
            get
            {
                foreach (string key in Labels.Keys)
                {
                    if (key == "http://www.xbrl.org/2003/role/label")
                    {
                        return Labels[key];
                    }
                }
                return "";
            }
        }
        
        /// <summary>
        /// for primary element this property is a dictionary of labels in arabic language 
        /// for labelrole keys otherwise empty
        /// </summary>
        public Dictionary<string, string> ArabicLabels
        {
            get { return arabicLabels; }
            set { arabicLabels = value; }
        }

        /// <summary>
        /// for primary element this property is a standard label from dictionary of Arabic labels for 
        /// labelrole keys otherwise empty
        /// </summary>
        public string StdArabicLabel
        {
            get
            {
                // Same lookup as StdLabel, run against the Arabic dictionary.
                foreach (string key in ArabicLabels.Keys)
                {
                    if (key == "http://www.xbrl.org/2003/role/label")
                    {
                        return ArabicLabels[key];
                    }
                }
                return "";
            }
        }

        public string ElHref
        {
            get
            {
                // Built from the name alone, with no namespace prefix: ElName "Revenue" gives
                // ".xsd#pref_Revenue".
                return ".xsd#pref_" + ElName;
            }
        }
        
        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }
        
        public string PeriodType
        {
            get { return periodType; }
            set { periodType = value; }
        }
        
        public string BalanceType
        {
            get { return balanceType; }
            set { balanceType = value; }
        }
        
        /// <summary>
        /// Parent dimesion in case of domain member only all other elements null
        /// </summary>
        public string ParentDim
        {
            get { return parentDim; }
            set { parentDim = value; }
        }
        
        /// <summary>
        /// Parent hypercube in case of domain member only all other elements null
        /// </summary>
        public string ParentHyc
        {
            get { return parentHyc; }
            set { parentHyc = value; }
        }
        
        public string ContextElementType
        {
            get { return contextElementType; }
            set { contextElementType = value; }
        }

        public NewElement()
        {
            // Both dictionaries start empty so StdLabel and StdArabicLabel can enumerate them on a
            // fresh instance.
            Labels = new Dictionary<string, string>();
            ArabicLabels = new Dictionary<string, string>();
        }

        public override bool Equals(object obj)
        {
            NewElement other = obj as NewElement;
            if (other == null) return false;
            if (other == this) return true;
            // Equality rests on ElHref, so two elements with the same ElName are equal whatever
            // their other fields hold.
            if (other.ElHref == ElHref) return true;
            else return false;
        }

        /// <summary>
        /// Builds one xsd:element line per element, in list order. The id joins prefix and name, so
        /// prefix "abc" and ElName "Revenue" give id "abc_Revenue"; the type attribute comes from
        /// XbrlType.GetPrefixType applied to DataType.
        /// </summary>
        public static string GetElementString(List<NewElement> newElements, string prefix)
        {
            StringBuilder sb = new StringBuilder();
            foreach (NewElement ne in newElements)
            {
                sb.Append("<xsd:element name=\"" + ne.ElName + "\" id=\"" + prefix + "_" + ne.ElName + "\" type=\"" + XbrlType.GetPrefixType(ne.DataType) + "\" substitutionGroup=\"");
                // Abstract primary and domain elements share the plain item substitution group;
                // they are always abstract, nillable and of duration period type.
                if (ne.ElType == "AbstractPrimaryElement" || ne.ElType == "DomainElement")
                {
                    sb.Append(SubstitutionGroupType.GetPrefixItem("http://www.xbrl.org/2003/instance:item"));
                    sb.Append("\" abstract=\"true\" nillable=\"true\" xbrli:periodType=\"duration\" />");
                }
                else if (ne.ElType == "HypercubeElement")
                {
                    // Hypercubes and dimensions get the matching xbrldt substitution group but the
                    // same fixed abstract, duration attributes.
                    sb.Append(SubstitutionGroupType.GetPrefixItem("http://xbrl.org/2005/xbrldt:hypercubeItem"));
                    sb.Append("\" abstract=\"true\" nillable=\"true\" xbrli:periodType=\"duration\" />");
                }
                else if (ne.ElType == "DimensionElement")
                {
                    sb.Append(SubstitutionGroupType.GetPrefixItem("http://xbrl.org/2005/xbrldt:dimensionItem"));
                    sb.Append("\" abstract=\"true\" nillable=\"true\" xbrli:periodType=\"duration\" />");
                }
                else if (ne.ElType == "PrimaryElement")
                {
                    // Only concrete primary elements take their period type from the element
                    // itself.
                    sb.Append(SubstitutionGroupType.GetPrefixItem("http://www.xbrl.org/2003/instance:item"));
                    sb.Append("\" abstract=\"false\" nillable=\"true\" xbrli:periodType=\"");
                    sb.Append(ne.PeriodType);
                    // A balance attribute is written only for monetary items with a non-empty
                    // BalanceType; for any other data type BalanceType is ignored.
                    if (ne.DataType == "http://www.xbrl.org/2003/instance:monetaryItemType")
                    {
                        if (ne.BalanceType != "" && ne.BalanceType != null)
                        {
                            sb.Append("\" xbrli:balance=\"");
                            sb.Append(ne.BalanceType);
                        }
                    }
                    sb.Append("\" />");
                }
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }

        /// <summary>
        /// This method returns the shortLabel : LabelRole pairs as List of String's
        /// </summary>
        /// <returns></returns>
        public List<string> GetShortLabelLabelRole()
        {
            // Produces entries of the form "short  : label" (two spaces, colon, space), one per
            // label role. GetLabelDict splits them on that same separator, so the two methods
            // round-trip.
            List<string> retVal = new List<string>();
            if (Labels != null)
            {
                foreach (string key in Labels.Keys)
                {
                    string str = LabelRole.GetShortFromLabelRole(key);
                    str += "  : ";
                    str += Labels[key];
                    retVal.Add(str);
                }
            }
            return retVal;
        }

        /// <summary>
        /// This method returnes the labelrole : label mapping as dictionary.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetLabelDict(List<string> list)
        {
            // Null or empty input gives null, not an empty dictionary.
            if (list == null || list.Count == 0) return null;
            else
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();

                foreach (string pair in list)
                {
                    // Every entry must contain the separator, or pr[1] is out of range. If a label
                    // itself contains the separator, the text after its second occurrence is
                    // dropped.
                    string[] pr = Regex.Split(pair, "  : ");
                    string labelRole = LabelRole.GetLabelRoleFromShort(pr[0]);
                    // Two entries that map to the same label role make Dictionary.Add throw.
                    dict.Add(labelRole, pr[1]);
                }
                return dict;
            }
        }

        /// <summary>
        /// Orders elements by standard label, comparing UTF-16 code values one character at a time.
        /// The comparison is case sensitive: "Bank" sorts before "apple" because 'B' is 66 and 'a'
        /// is 97.
        /// </summary>
        public int CompareTo(NewElement other)
        {
            if (this == other) return 0;
            string str1 = StdLabel;
            string str2 = other.StdLabel;

            int minLen;
            // Both branches walk only the length of the shorter label, so indexing stays in range.
            if (str1.Length > str2.Length)
            {
                minLen = 0;
                while (minLen < str2.Length)
                {
                    int chr1 = Convert.ToInt32(str1[minLen]);
                    int chr2 = Convert.ToInt32(str2[minLen]);
                    if (chr1 < chr2) return -1;
                    if (chr1 > chr2) return 1;
                    minLen++;
                }
            }
            else
            {
                minLen = 0;
                while (minLen < str1.Length)
                {
                    int chr1 = Convert.ToInt32(str1[minLen]);
                    int chr2 = Convert.ToInt32(str2[minLen]);
                    if (chr1 < chr2) return -1;
                    if (chr1 > chr2) return 1;
                    minLen++;
                }
            }
            // When one label is a prefix of the other, the shorter sorts first: "Cash" before
            // "Cashflow" gives -1.
            return str1.Length.CompareTo(str2.Length);
        }
    }
}
