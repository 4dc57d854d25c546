/*
 * Models one node in a tree of primary elements, each holding an element href, a label role, a row
 * and column position, an indent level and a list of child nodes. SetElHrfLabRol and
 * GetElHrfLabRol convert between the node and an "href@role" key in which the standard XBRL label
 * role is left implicit. GetPrimaryElementRecursiveByHref finds a node by href with a depth-first
 * search. GetTableCellDetail maps the element's XBRL data type to the format, scale and unit of
 * its table cell.
 */
using System;
using System.Collections.Generic;
using TaxonomyLoader;
using Microsoft.Office.Interop.Excel;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.Classes
{
    public class PrimaryElement
    {
        private string strElHref;
        private string strLabelRole;
        private int intRow;
        private string strCol;
        private int intIndentLevel;
        private string strLabelValue;
        /// <summary>
        /// Set to an empty list by the constructor, and the recursive search walks it without a
        /// null check, so the search depends on Children staying non-null.
        /// </summary>
        private List<PrimaryElement> clsChildren;
        private string strUserLabel;
        public string ElHref
        {
            get
            {
                return strElHref;
            }
            set
            {
                strElHref = value;
            }
        }
        public string LabelRole
        {
            get
            {
                return strLabelRole;
            }
            set
            {
                strLabelRole = value;
            }
        }
        public int Row
        {
            get
            {
                return intRow;
            }
            set
            {
                intRow = value;
            }
        }
        public string Column
        {
            get
            {
                return strCol;
            }
            set
            {
                strCol = value;
            }
        }
        public int IndentLevel
        {
            get
            {
                return intIndentLevel;
            }
            set
            {
                intIndentLevel = value;
            }
        }
        public string LabelValue
        {
            get
            {
                return strLabelValue;
            }
            set
            {
                strLabelValue = value;
            }
        }
        public List<PrimaryElement> Children
        {
            get
            {
                return clsChildren;
            }
            set
            {
                clsChildren = value;
            }
        }
        public string UserLabel
        {
            get
            {
                return strUserLabel;
            }
            set
            {
                strUserLabel = value;
            }
        }
        public PrimaryElement()
        {
            Children = new List<PrimaryElement>();
        }
        /// <summary>
        /// Splits a key of the form href@role: the text before the first '@' becomes ElHref and the
        /// text after it becomes LabelRole, and with no '@' the standard XBRL label role is
        /// assumed. For example "a.xsd#x@roleR" gives ElHref "a.xsd#x" and LabelRole "roleR"; any
        /// text after a second '@' is dropped.
        /// </summary>
        public void SetElHrfLabRol(string s)
        {
            string[] strt = s.Split('@');
            ElHref = strt[0];
            if (strt.Length > 1)
                LabelRole = strt[1];
            else
                LabelRole = "http://www.xbrl.org/2003/role/label";
        }
        /// <summary>
        /// Inverse of SetElHrfLabRol: a null, empty or standard label role yields just the href, so
        /// a plain href survives a round trip without gaining an explicit role suffix.
        /// </summary>
        public string GetElHrfLabRol()
        {
            if (LabelRole == null || LabelRole == "" || LabelRole == "http://www.xbrl.org/2003/role/label")
                return ElHref;
            else
                return ElHref + "@" + LabelRole;
        }
        /// <summary>
        /// Pre-order depth-first search: the node is tested before its children, and children are
        /// visited in list order, so the first match in that order wins; returns null when nothing
        /// in the subtree has the href.
        /// </summary>
        public static PrimaryElement GetPrimaryElementRecursiveByHref(PrimaryElement pel, string findHref)
        {
            if (pel.ElHref == findHref)
                return pel;
            else
            {
                foreach (PrimaryElement child in pel.Children)
                {
                    PrimaryElement cpel = GetPrimaryElementRecursiveByHref(child, findHref);
                    if (cpel != null)
                        return cpel;
                }
                return null;
            }
        }
        /// <summary>
        /// Type and abstractness come from the taxonomy lookup first. When that lookup returns
        /// null, the href is looked up as a user-created element, and any such element whose ElType
        /// is not "PrimaryElement" is treated as abstract.
        /// </summary>
        public TableCell GetTableCellDetail()
        {
            TableCell tc = new TableCell();
            string type = "";
            bool isabstract = false;
            TaxonomyManaging ObjTaxonomyManaging = new TaxonomyManaging();
            XsdElement xe = ObjTaxonomyManaging.GetElementDetailByHref(ElHref);
            if (xe != null)
            {
                type = xe.Type;
                isabstract = xe.IsAbstract;
            }
            else
            {
                NewElementRep objNewElementRep = new NewElementRep();
                NewElement nelm = objNewElementRep.GetNewElementDetailsByHref(ElHref);
                type = nelm.DataType;
                if (nelm.ElType != "PrimaryElement")
                    isabstract = true;
            }
            if (!XbrlType.IsKnownXbrlType(type))
            {
            }
            // Abstractness overrides the data type. A type matching none of the branches below
            // leaves TableFormat, Scale and Unit as the TableCell constructor set them.
            if (isabstract)
            {
                tc.TableFormat = "Abstract";
            }
            else
            {
                if (XbrlType.IsStringType(type))
                {
                    tc.TableFormat = "String";
                }
                else if (type == "http://www.xbrl.org/2003/instance:monetaryItemType")
                {
                    // Monetary items get only the Decimal format; unlike the numeric group below,
                    // Scale and Unit are not set here.
                    tc.TableFormat = "Decimal";
                }
                else if (type == "http://www.xbrl.org/2003/instance:sharesItemType" || type == "http://www.xbrl.org/2003/instance:pureItemType" || type == "http://www.xbrl.org/dtr/type/numeric:perShareItemType" || type == "http://www.xbrl.org/2003/instance:decimalItemType" || type == "http://www.xbrl.org/dtr/type/numeric:percentItemType")
                {
                    // This group starts from Decimal format, Actuals scale and PURE unit, then
                    // percent overrides the format while shares and per-share override the unit.
                    // For example, percentItemType ends as Percentage/Actuals/PURE and
                    // sharesItemType as Decimal/Actuals/SHARES.
                    tc.TableFormat = "Decimal";
                    if (type == "http://www.xbrl.org/dtr/type/numeric:percentItemType")
                    {
                        tc.TableFormat = "Percentage";
                    }
                    tc.Scale = "Actuals";
                    tc.Unit = "PURE";
                    if (type == "http://www.xbrl.org/2003/instance:sharesItemType")
                        tc.Unit = "SHARES";
                    else if (type == "http://www.xbrl.org/dtr/type/numeric:perShareItemType")
                        tc.Unit = "PER SHARE";
                }
                else if (type == "http://www.xbrl.org/2003/instance:booleanItemType")
                {
                    // Booleans become a pick list with the two choices Yes and No.
                    tc.TableFormat = "List";
                    tc.EnumValue = new List<string>();
                    tc.EnumValue.Add("Yes");
                    tc.EnumValue.Add("No");
                }
                else if (type == "http://www.xbrl.org/2003/instance:dateItemType" || type == "http://www.xbrl.org/2003/instance:datetimeItemType")
                {
                    tc.TableFormat = "Date";
                }
            }
            return tc;
        }
    }
}
