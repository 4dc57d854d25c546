/*
 * Turns a validation-results XML file into a flat, numbered, de-duplicated list of error and
 * warning records. ReturnErrors walks ErrorDetail, filename, Error, Description and ElementName
 * elements, builds one ErrorAndWarnings for each Description and ElementName pair, and keeps it
 * only if no earlier record matches it. ELRErrorWarning groups such records under a sheet name and
 * title, but nothing here fills it. Each call loads the file afresh and starts numbering at 1, so
 * no state carries over between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// One reported issue, with every field a string taken from XML text or attributes. The
    /// constructor creates cellAddress as an empty list so callers can add to it without a null
    /// check. ReturnErrors leaves elementLbl, cellAddress, contextRef and elementVal unset.
    /// </summary>
    public class ErrorAndWarnings
    {
        private string _sno;
        private string _eleID;
        private string _extlink;
        private string _eleName;
        private string _eleLbl;
        private string _type;
        private string _code;
        private string _description;
        private string _lineno;
        private string _name;
        private List<string> _cellAd;
        private string _context;
        private string _value;

        public string SrNo { get { return _sno; } set { _sno = value; } }
        public string elementId { get { return _eleID; } set { _eleID = value; } }
        public string extLink { get { return _extlink; } set { _extlink = value; } }
        public string elementName { get { return _eleName; } set { _eleName = value; } }
        public string elementLbl { get { return _eleLbl; } set { _eleLbl = value; } }
        public string type { get { return _type; } set { _type = value; } }
        public string code { get { return _code; } set { _code = value; } }
        public string description { get { return _description; } set { _description = value; } }
        public string lineNo { get { return _lineno; } set { _lineno = value; } }
        public string name { get { return _name; } set { _name = value; } }
        public List<string> cellAddress { get { return _cellAd; } set { _cellAd = value; } }
        public string contextRef { get { return _context; } set { _context = value; } }
        public string elementVal { get { return _value; } set { _value = value; } }
        public ErrorAndWarnings()
        {
            _cellAd = new List<string>();
        }
    }

    /// <summary>
    /// Groups issues under one sheet. The constructor creates the list empty, so lstErrWarn is
    /// non-null unless a caller assigns null.
    /// </summary>
    public class ELRErrorWarning
    {
        private string _sheetName;
        private string _sheetTitle;
        private List<ErrorAndWarnings> _lstWarn;

        public string SheetName
        {
            get { return _sheetName; }
            set { _sheetName = value; }
        }
        public string SheetTitle
        {
            get { return _sheetTitle; }
            set { _sheetTitle = value; }
        }
        public List<ErrorAndWarnings> lstErrWarn
        {
            get { return _lstWarn; }
            set { _lstWarn = value; }
        }
        public ELRErrorWarning()
        {
            _lstWarn = new List<ErrorAndWarnings>();
        }
    }

    public class ListErrorWarnings
    {
        /// <summary>
        /// Returns an empty list when the file does not exist. Otherwise XDocument.Load throws on
        /// malformed XML, and a missing name, Type, code or linenumber attribute raises
        /// NullReferenceException. elementId and extendedLink are optional and stay null when
        /// absent.
        /// </summary>
        public static List<ErrorAndWarnings> ReturnErrors(string path)
        {
            // Serial counter that advances only when a record is kept, so SrNo runs 1, 2, 3 over
            // the returned list with no gaps.
            int i = 1;
            List<ErrorAndWarnings> lstExWarn = new List<ErrorAndWarnings>();
            if (File.Exists(path))
            {
                // Programmed As per Schema Validation.
                XDocument doc = XDocument.Load(path);
                foreach (XElement e in doc.Descendants("ErrorDetail"))
                {
                    // Every descendant of ErrorDetail is tried as a container except those named
                    // FRTA or FRIS, compared case-insensitively, so filename elements directly
                    // under such a node are left out. A filename nested deeper is reached once for
                    // each qualifying ancestor, and those repeats give identical records that the
                    // duplicate check drops.
                    foreach (XElement e1 in e.Descendants())
                    {
                        if (e1.Name.LocalName.ToUpper() != "FRTA" && e1.Name.LocalName.ToUpper() != "FRIS")
                        {
                            foreach (XElement e2 in e1.Descendants("filename"))
                            {
                                foreach (XElement e3 in e2.Descendants("Error"))
                                {
                                    // Descriptions and ElementNames under the same Error are
                                    // paired as a cross product. For example, an Error with 2
                                    // Description and 3 ElementName elements yields 6 candidate
                                    // records before de-duplication.
                                    foreach (XElement e4 in e3.Descendants("Description"))
                                    {
                                        foreach (XElement e5 in e3.Descendants("ElementName"))
                                        {
                                            bool contains = false;
                                            ErrorAndWarnings mw = new ErrorAndWarnings();
                                            mw.SrNo=i.ToNullString();
                                            if (e5.Attribute("elementId") != null)
                                            {
                                                mw.elementId = e5.Attribute("elementId").Value.ToString();
                                            }
                                            if (e5.Attribute("extendedLink") != null)
                                            {
                                                mw.extLink = e5.Attribute("extendedLink").Value.ToString();
                                            }
                                            mw.name = e2.Attribute("name").Value.ToString();
                                            mw.type = e3.Attribute("Type").Value.ToString();
                                            mw.code = e3.Attribute("code").Value.ToString();
                                            mw.description = e4.Value.ToString();
                                            mw.lineNo = e5.Attribute("linenumber").Value.ToString();
                                            mw.elementName = e5.Value.ToString();

                                            foreach (var item in lstExWarn)
                                            {
                                                if (mw.lineNo != null && mw.lineNo != string.Empty && mw.elementId != null)
                                                {
                                                    if (item.elementId == mw.elementId && item.extLink == mw.extLink && item.lineNo == mw.lineNo)
                                                    {
                                                        contains = true;
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    if (item.elementName == mw.elementName && item.description == mw.description
                                                        && item.type == mw.type && item.code == mw.code)
                                                    {
                                                        contains = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!contains)
                                            {
                                                lstExWarn.Add(mw);
                                                i++;
                                            }
                                        }
                                    }


                                }

                            }
                        }
                    }

                }
            }
            
            return lstExWarn;
        }
    }
}
