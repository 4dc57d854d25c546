/*
 * Describes one element in a tree built through Children, with its href and label role, and maps
 * the element's data type to a TableCell that says how its cell is formatted. SetElHrfLabRol and
 * GetElHrfLabRol convert between the properties and an "href@role" string that leaves out the
 * standard label role. GetPrimaryElementRecursiveByHref searches the tree. GetTableCellDetail
 * reads the type from the taxonomy, falls back to NewElementRep, and then picks format, unit and
 * scale.
 */
using System;
using System.Collections.Generic;
using TaxonomyLoader;
using braroMex.braroMexCore;

namespace braroMex.braroMexCore.Classes
{
    public class PrimaryElement
    {
        private string elHref;

        public string ElHref
        {
            get { return elHref; }
            set { elHref = value; }
        }
        private string labelRole;

        public string LabelRole
        {
            get { return labelRole; }
            set { labelRole = value; }
        }
        private int row;

        public int Row
        {
            get { return row; }
            set { row = value; }
        }
        private string column;

        public string Column
        {
            get { return column; }
            set { column = value; }
        }

        private int indentLevel;

        public int IndentLevel
        {
            get { return indentLevel; }
            set { indentLevel = value; }
        }
        private string labelValue;

        public string LabelValue
        {
            get { return labelValue; }
            set { labelValue = value; }
        }

        private List<PrimaryElement> children;
        public List<PrimaryElement> Children
        {
            get { return children; }
            set { children = value; }
        }
        private string userLabel;

        public string UserLabel
        {
            get { return userLabel; }
            set { userLabel = value; }
        }
        private string serialNote;

        public string SerialNote
        {
            get { return serialNote; }
            set { serialNote = value; }
        }

        private string parentElement;

        public string ParentElement
        {
            get { return parentElement; }
            set { parentElement = value; }
        }

        /// <summary>
        /// Children starts as an empty list so that the recursive search can iterate it. Assigning
        /// null through the setter would make that search throw.
        /// </summary>
        public PrimaryElement()
        {
            Children = new List<PrimaryElement>();
        }

        public const char AtTheRate = '@';

        /// <summary>
        /// Splits on every '@'. "x@r" gives ElHref "x" and LabelRole "r"; "x" gives the standard
        /// label role. With a second '@', only the piece between the first two is kept as the role.
        /// </summary>
        public void SetElHrfLabRol(string s)
        {
            string[] elhLR = s.Split(AtTheRate);
            ElHref = elhLR[0];
            if (elhLR.Length > 1)
            {
                LabelRole = elhLR[1];
            }
            else
            {
                LabelRole = "http://www.xbrl.org/2003/role/label";
            }
        }

        public string GetElHrfLabRol()
        {
            // Inverse of SetElHrfLabRol. A null, empty or standard role gives the bare href, so
            // "x" round-trips as "x" and "x@r" as "x@r".
            if (LabelRole == null || LabelRole == string.Empty || LabelRole == "http://www.xbrl.org/2003/role/label")
            {
                return ElHref;
            }
            else
            {
                return ElHref + AtTheRate + LabelRole;
            }
        }

        /// <summary>
        /// Searches depth-first, parent before children, and returns the first match by ElHref
        /// alone; LabelRole is not compared. A null result means no node in this subtree matched.
        /// </summary>
        public static PrimaryElement GetPrimaryElementRecursiveByHref(PrimaryElement pel, string findHref)
        {
            if (pel.ElHref == findHref)
            {
                return pel;
            }
            else
            {
                foreach (PrimaryElement pelChild in pel.Children)
                {
                    PrimaryElement getpel = GetPrimaryElementRecursiveByHref(pelChild, findHref);
                    if (getpel != null)
                    {
                        return getpel;
                    }
                }
                return null;
            }
        }

        public TableCell GetTableCellDetail()
        {
            TableCell returnTableCell = new TableCell();

            string type = string.Empty;
            bool isAbstract = false;
            TaxonomyManaging tm = new TaxonomyManaging();
            XsdElement elDetail = tm.GetElementDetailByHref(this.ElHref);
            if (elDetail != null)
            {
                type = elDetail.Type;
                isAbstract = elDetail.IsAbstract;
            }
            else
            {
                // Fallback when the taxonomy has no element for ElHref. A NewElement whose ElType
                // is "PrimaryElement" is treated as abstract, and its DataType goes through the
                // same checks below.
                NewElementRep newElementRep = new NewElementRep();

                NewElement newElement = newElementRep.GetNewElementDetailsByHref(ElHref);
                type = newElement.DataType;
                if (newElement.ElType == "PrimaryElement")
                {
                    isAbstract = true;
                }
            }
            // The checks run in order and the first match wins: abstract beats any type, and
            // string types are tested before numeric ones. A type that matches nothing leaves
            // TableFormat, Unit and Scale null.
            if (isAbstract)
            {
                returnTableCell.TableFormat = "Abstract";
            }
            else if (XbrlType.IsStringType(type))
            {
                returnTableCell.TableFormat = "String";
            }
            else if (type == "http://www.xbrl.org/2003/instance:monetaryItemType")
            {
                // Monetary items get Decimal but, unlike the group below, no Unit or Scale.
                returnTableCell.TableFormat = "Decimal";
            }
            else if (type == "http://www.xbrl.org/2003/instance:sharesItemType" || type == "http://www.xbrl.org/2003/instance:pureItemType" || type == "http://www.xbrl.org/dtr/type/numeric:perShareItemType" || type == "http://www.xbrl.org/2003/instance:decimalItemType" || type == "http://www.xbrl.org/dtr/type/numeric:percentItemType")
            {
                // Percent items become Percentage. Every type in this group gets Scale "Actual"
                // and Unit "PURE", and shares and per-share items then override the unit. Example:
                // sharesItemType gives Decimal, Actual, SHARES.
                returnTableCell.TableFormat = "Decimal";
                if (type == "http://www.xbrl.org/dtr/type/numeric:percentItemType")
                {
                    returnTableCell.TableFormat = "Percentage";
                }
                returnTableCell.Scale = "Actual";
                returnTableCell.Unit = "PURE";
                if (type == "http://www.xbrl.org/2003/instance:sharesItemType")
                {
                    returnTableCell.Unit = "SHARES";
                }
                else if (type == "http://www.xbrl.org/dtr/type/numeric:perShareItemType")
                {
                    returnTableCell.Unit = "PER SHARE";
                }
            }
            else if (type == "http://www.xbrl.org/2003/instance:booleanItemType")
            {
                // Booleans are offered as a two-item list, Yes then No.
                returnTableCell.TableFormat = "List";
                returnTableCell.EnumValue = new List<string>();
                returnTableCell.EnumValue.Add("Yes");
                returnTableCell.EnumValue.Add("No");
            }
            else if (type == "http://www.xbrl.org/2003/instance:dateItemType" || type == "http://www.xbrl.org/2003/instance:datetimeItemType")
            {
                returnTableCell.TableFormat = "Date";
            }
            return returnTableCell;
        }


    }
}
