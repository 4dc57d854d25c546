/*
 * Parses and builds a text form for triples of HycHref, DimHref and DomHref. One element is
 * written "HycHref::DimHref::DomHref", or "DimHref::DomHref" when HycHref is "". A list joins
 * elements with ":::", and "0" marks an element whose three hrefs are all empty. GetDomainList and
 * GetDomainElement read that form, and the two GetDomainString overloads write it. Equals compares
 * the three hrefs by value, which lets List.Contains drop repeated triples.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace braroMex.braroMexCore.Classes
{
    class DomainElement
    {
        string dimHref;
        string domHref;
        string hycHref;
        string userLabel;
        string labelValue;
        /// <summary>
        /// Sets HycHref to "" but leaves DimHref and DomHref null, so GetDomainString writes such
        /// an element in the two-part form.
        /// </summary>
        public DomainElement()
        {
            HycHref = "";
        }
        /// <summary>
        /// Three "::" parts fill HycHref, DimHref and DomHref in that order; two parts fill DimHref
        /// and DomHref and set HycHref to "". Any other count leaves all three null, so
        /// IsDomainElementEmpty returns true. Example: "h::d::m" gives HycHref "h", DimHref "d",
        /// DomHref "m".
        /// </summary>
        public DomainElement(string val)
        {
                string[] parts = System.Text.RegularExpressions.Regex.Split(val, DomainElement.S_HycDimDom);
                if (parts.Length == 3)
                {
                    HycHref = parts[0];
                    DimHref = parts[1];
                    DomHref = parts[2];
                }
                else if (parts.Length == 2)
                {
                    HycHref = "";
                    DimHref = parts[0];
                    DomHref = parts[1];
                }
        }
        public string DimHref
        {
            get
            {
                return dimHref;
            }
            set
            {
                dimHref = value;
            }
        }
        public string DomHref
        {
            get
            {
                return domHref;
            }
            set
            {
                domHref = value;
            }
        }
        public string HycHref
        {
            get
            {
                return hycHref;
            }
            set
            {
                hycHref = value;
            }
        }
        public string UserLabel
        {
            get
            {
                return userLabel;
            }
            set
            {
                userLabel = value;
            }
        }
        public string LabelValue
        {
            get
            {
                return labelValue;
            }
            set
            {
                labelValue = value;
            }
        }
        /// <summary>
        /// Returns true only when all three hrefs are null or ""; GetDomainString writes such an
        /// element as "0".
        /// </summary>
        public bool IsDomainElementEmpty()
        {
            if ((this.DimHref != null && this.DimHref != "") || (this.DomHref != null && this.DomHref != "") || (this.HycHref != null && this.HycHref != ""))
                return false;
            return true;
        }
        /// <summary>
        /// A piece "0" becomes an empty element. A piece with three "::" parts fills all three
        /// hrefs, and any other piece uses its first two parts. A piece with no "::" throws
        /// IndexOutOfRangeException on doms[1]; the empty catch swallows it, so the piece is
        /// dropped and later positions move down by one.
        /// </summary>
        public static List<DomainElement> GetDomainList(string domainStr)
        {
            List<DomainElement> domList = new List<DomainElement>();
            // The ":::" split has to run before the "::" split, because "::" also matches inside
            // ":::".
            string[] domains = System.Text.RegularExpressions.Regex.Split(domainStr, DomainElement.S_DimCom);
            foreach (string dom in domains)
            {
                if (dom == "0")
                    domList.Add(new DomainElement());
                else
                {
                    string[] doms = System.Text.RegularExpressions.Regex.Split(dom, DomainElement.S_HycDimDom);
                    if (doms.Length == 3)
                    {
                        try
                        {
                            domList.Add(new DomainElement() { HycHref = doms[0], DimHref = doms[1], DomHref = doms[2] });
                        }
                        catch { }
                    }
                    else
                    {
                        try
                        {
                            domList.Add(new DomainElement() { DimHref = doms[0], DomHref = doms[1], HycHref = "" });
                        }
                        catch { }
                    }
                }
            }
            return domList;
        }
        /// <summary>
        /// Example: an element {h, d, m} followed by an empty element builds "h::d::m:::0:::",
        /// which is trimmed to "h::d::m:::0". An empty list returns "".
        /// </summary>
        public static string GetDomainString(List<DomainElement> domains)
        {
            string domStr = "";
            foreach (DomainElement dom in domains)
            {
                if (dom.IsDomainElementEmpty())
                {
                    domStr = domStr + "0" + DomainElement.S_DimCom;
                    continue;
                }
                if (dom.HycHref != "")
                    domStr = domStr + dom.HycHref + DomainElement.S_HycDimDom + dom.DimHref + DomainElement.S_HycDimDom + dom.DomHref + DomainElement.S_DimCom;
                else
                    domStr = domStr + dom.DimHref + DomainElement.S_HycDimDom + dom.DomHref + DomainElement.S_DimCom;
            }
            // Cuts the trailing separator, whose three characters match the length of S_DimCom.
            if(domStr!="")
            domStr = domStr.Substring(0, domStr.Length - 3);
            return domStr;
        }
        /// <summary>
        /// Uses the same element form but no list separator, and it never writes "0". A
        /// default-constructed element therefore yields "::".
        /// </summary>
        public static string GetDomainString(DomainElement domEl)
        {
            string domStr = "";
            if (domEl.HycHref != "")
                domStr = domStr + domEl.HycHref + S_HycDimDom + domEl.DimHref + DomainElement.S_HycDimDom + domEl.DomHref;
            else
                domStr = domStr + domEl.DimHref + DomainElement.S_HycDimDom + domEl.DomHref;

            return domStr;
        }
        /// <summary>
        /// Both separators are writable statics, so changing either one changes parsing and
        /// building everywhere.
        /// </summary>
        public static string S_DimCom = ":::";
        public static string S_HycDimDom = "::";

        /// <summary>
        /// Compares by value, so null and "" are different. An element parsed from "0" (DimHref
        /// null) is not equal to one whose DimHref is "".
        /// </summary>
        public override bool Equals(object obj)
        {
            DomainElement domEl = obj as DomainElement;
            if (domEl == null)
                return false;
            if (domEl == this)
                return true;
            if (domEl.DimHref == this.DimHref && domEl.DomHref == this.DomHref && domEl.HycHref == this.HycHref)
                return true;
            return false;
        }

        /// <summary>
        /// domPos indexes the result of GetDomainList, after malformed pieces have been dropped. An
        /// index out of range throws ArgumentOutOfRangeException.
        /// </summary>
        public static DomainElement GetDomainElement(string val, int domPos)
        {
           List<DomainElement> domains= DomainElement.GetDomainList(val);
           return domains[domPos];
        }
    }
}
