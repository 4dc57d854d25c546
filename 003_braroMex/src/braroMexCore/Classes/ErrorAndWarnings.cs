/*
 * Reads an XML error report into a numbered list of ErrorAndWarnings rows. ReturnErrors walks each
 * filename element and each Error beneath it, and pairs every Description of that Error with every
 * ElementName of it. An Error with 2 descriptions and 3 element names therefore gives up to 6
 * rows. The file name and line number are copied onto each row but take no part in removing
 * duplicates.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Forms;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// One row of the report, with every text value kept as read from the XML, including the line
    /// number.
    /// </summary>
    public class ErrorAndWarnings
    {
        private int _srNo;

        public int SrNo
        {
            get { return _srNo; }
            set { _srNo = value; }
        }
        private string _elementName;

        public string elementName
        {
            get { return _elementName; }
            set { _elementName = value; }
        }
        private string _type;

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
        private string _code;

        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _description;

        public string description
        {
            get { return _description; }
            set { _description = value; }
        }
        private string _lineNo;

        public string lineNo
        {
            get { return _lineNo; }
            set { _lineNo = value; }
        }
        private string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public ErrorAndWarnings() { }
    }

    public class ListErrorWarnings
    {
        public static List<ErrorAndWarnings> ReturnErrors(string path)
        {
            int i = 1;
            List<ErrorAndWarnings> errlst = new List<ErrorAndWarnings>();
            XmlReaderSettings settings = new XmlReaderSettings();
            // Internal DTD markup is parsed, and because no resolver is set, no external DTD or
            // entity is fetched while the file loads.
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.XmlResolver = null;
            XDocument errs;
            using (XmlReader reader = XmlReader.Create(path, settings))
            {
                errs = XDocument.Load(reader);
            }

            foreach (XElement itemBranch in errs.Descendants("filename"))
            {
                foreach (XElement itemGrandChild in itemBranch.Descendants("Error"))
                {
                    foreach (XElement ItemDesc in itemGrandChild.Descendants("Description"))
                    {
                        foreach (XElement element in itemGrandChild.Descendants("ElementName"))
                        {
                            bool result = false;
                            ErrorAndWarnings errObj = new ErrorAndWarnings();
                            errObj.SrNo = i;
                            // If the name, Type, code or linenumber attribute is missing,
                            // Attribute returns null, reading Value throws, and the whole call
                            // fails.
                            errObj.name = itemBranch.Attribute("name").Value.ToString();
                            errObj.type = itemGrandChild.Attribute("Type").Value.ToString();
                            errObj.code = itemGrandChild.Attribute("code").Value.ToString();
                            errObj.description = ItemDesc.Value.ToString();
                            errObj.lineNo = element.Attribute("linenumber").Value.ToString();
                            errObj.elementName = element.Value.ToString();
                            // A row counts as a duplicate when its element name, description, type
                            // and code all match an earlier row. The check is a linear scan over
                            // the kept list, so the total cost grows with the square of the row
                            // count.
                            foreach (ErrorAndWarnings lst in errlst)
                            {
                                if (lst.elementName == errObj.elementName && lst.description == errObj.description && lst.type == errObj.type && lst.code == errObj.code)
                                {
                                    result = true;
                                    break;
                                }
                            }
                            // SrNo advances only when a row is kept, so kept rows are numbered 1,
                            // 2, 3 with no gaps. A dropped duplicate's number is reused by the
                            // next row.
                            if (!result)
                            {
                                errlst.Add(errObj);
                                i = i + 1;
                            }
                        }
                    }
                }
            }
            return errlst;
        }
    }
}
