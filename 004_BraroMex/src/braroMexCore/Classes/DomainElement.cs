/*
 * Holds one DimHref and DomHref pair, optionally with a HycHref, and converts lists of them to and
 * from a flat string. Inside an element the hrefs are joined by S_HycDimDom in HycHref, DimHref,
 * DomHref order, and an empty HycHref is left out. Elements are joined by S_DimCom, and an element
 * with no hrefs is written as "0". GetDomainList and GetDomainString(List) read and write that
 * format, and GetDomainElement picks one position from it.
 */
using System;
using System.Collections.Generic;
using TaxonomyLoader;
using System.Text.RegularExpressions;

namespace braroMex.braroMexCore.Classes
{
    public class DomainElement
    {
        /// <summary>
        /// Both separators are used as Regex.Split patterns. GetDomainList splits by S_DimCom
        /// first, because splitting by S_HycDimDom alone would also cut inside each ":::".
        /// </summary>
        public static string S_DimCom = ":::";
        public static string S_HycDimDom = "::";

        private string dimHref;

        public string DimHref
        {
            get { return dimHref; }
            set { dimHref = value; }
        }
        private string domHref;

        public string DomHref
        {
            get { return domHref; }
            set { domHref = value; }
        }
        private string hycHref;

        public string HycHref
        {
            get { return hycHref; }
            set { hycHref = value; }
        }

        private string userLabel;

        public string UserLabel
        {
            get { return userLabel; }
            set { userLabel = value; }
        }
        private string labelValue;

        public string LabelValue
        {
            get { return labelValue; }
            set { labelValue = value; }
        }

        public string StandardLabelValue
        {
            // Not cached: each read queries a new TaxonomyManaging with DomHref and the standard
            // label role.
            get { return GetLabelValue(); }
        }

        private string GetLabelValue()
        {
            TaxonomyManaging taxManage = new TaxonomyManaging();
            return taxManage.GetLabelValue(DomHref, "http://www.xbrl.org/2003/role/label");
        }

        public DomainElement()
        {
            HycHref = string.Empty;
        }

        /// <summary>
        /// Three parts fill HycHref, DimHref and DomHref. Two parts fill DimHref and DomHref and
        /// leave HycHref empty. Any other count, such as the one part in "x", leaves all three
        /// null.
        /// </summary>
        public DomainElement(string val)
        {
            string[] seperator = Regex.Split(val, S_HycDimDom);
            if (seperator.Length == 3)
            {
                HycHref = seperator[0];
                DimHref = seperator[1];
                DomHref = seperator[2];
            }
            else if (seperator.Length == 2)
            {
                HycHref = string.Empty;
                DimHref = seperator[0];
                DomHref = seperator[1];
            }
        }

        public bool IsDomainElementEmpty()
        {
            if (string.IsNullOrEmpty(DimHref) && string.IsNullOrEmpty(DomHref) && string.IsNullOrEmpty(HycHref))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static List<DomainElement> GetDomainList(string domainStr)
        {
            List<DomainElement> domEl = new List<DomainElement>();
            // Example: "0:::h::d::m:::d2::m2" splits into "0", "h::d::m" and "d2::m2". These give
            // an empty element, one with HycHref "h", and one without a HycHref.
            string[] domainArray = Regex.Split(domainStr, S_DimCom);
            foreach (string sub in domainArray)
            {
                if (sub == "0")
                {
                    domEl.Add(new DomainElement());
                }
                else
                {
                    string[] dimDom = Regex.Split(sub, S_HycDimDom);
                    if (dimDom.Length == 3)
                    {
                        try
                        {
                            domEl.Add(new DomainElement()
                            {
                                HycHref = dimDom[0],
                                DimHref = dimDom[1],
                                DomHref = dimDom[2]
                            });
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // Parts beyond the first two are ignored here. A part with no S_HycDimDom
                        // throws on dimDom[1] and the empty catch swallows it, so that part is
                        // dropped and later positions shift down. An empty input string yields an
                        // empty list this way.
                        try
                        {
                            domEl.Add(new DomainElement()
                            {
                                DimHref = dimDom[0],
                                DomHref = dimDom[1],
                                HycHref = ""
                            });
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return domEl;

        }

        public static string GetDomainString(List<DomainElement> domains)
        {
            // Each element is followed by S_DimCom, and the last separator is cut off afterwards.
            // Example: an empty element followed by one with DimHref "d" and DomHref "m" gives
            // "0:::d::m"; an empty list gives "".
            string text = string.Empty;
            foreach (DomainElement domEl in domains)
            {
                if (domEl.IsDomainElementEmpty())
                {
                    text += "0" + S_DimCom;
                }
                else
                {
                    if (domEl.HycHref != "")
                    {
                        text += domEl.HycHref + S_HycDimDom + domEl.DimHref + S_HycDimDom + domEl.DomHref + S_DimCom;
                    }
                    else
                    {
                        text += domEl.DimHref + S_HycDimDom + domEl.DomHref + S_DimCom;
                    }
                }
            }
            if (text != string.Empty)
            {
                // 3 is the length of S_DimCom.
                text = text.Substring(0, text.Length - 3);
            }
            return text;
        }

        /// <summary>
        /// Single-element form, with no "0" marker: an element with no hrefs and an empty HycHref
        /// gives "::".
        /// </summary>
        public static string GetDomainString(DomainElement domEl)
        {
            string text = string.Empty;
            if (domEl.HycHref != string.Empty)
            {
                text += domEl.HycHref + S_HycDimDom + domEl.DimHref + S_HycDimDom + domEl.DomHref;
            }
            else
            {
                text += domEl.DimHref + S_HycDimDom + domEl.DomHref;
            }
            return text;
        }

        public override bool Equals(object obj)
        {
            // Equal when all three hrefs match ordinally. Labels are ignored, and a null href and
            // an empty href count as different here, unlike in IsDomainElementEmpty.
            DomainElement comparitor = obj as DomainElement;
            if (comparitor == null)
            {
                return false;
            }
            else
            {
                if (comparitor == this)
                {
                    return true;
                }
                else
                {
                    if (comparitor.DimHref == this.DimHref && comparitor.DomHref == this.DomHref && comparitor.HycHref == this.HycHref)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        public static DomainElement GetDomainElement(string val, int domPos)
        {
            // Parses the whole string on each call. domPos counts only the parts that survived
            // GetDomainList, and a position past the end throws ArgumentOutOfRangeException.
            List<DomainElement> domainList = DomainElement.GetDomainList(val);
            DomainElement domain = domainList[domPos];
            return domain;
        }

    }
}
