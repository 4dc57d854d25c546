/*
 * Finds which taxonomy entry in an XML mapping file applies to a schema path and returns that
 * entry with its formula linkbase list. Each child of the root carries year and path attributes.
 * Each child of a matching entry gives one FormulaLinkbase, built from its IsDimensional attribute
 * and its element text. The other classes are plain holders for these paths and lists.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace braroMex.braroMexCore.Classes
{
    public class FormulaProcessorInputManipulation
    {
        private string _InstanceDocPath;
        private string _SchemaDocPath;
        private List<string> _NonDimFormulaDocPathList;
        private List<DimFormula> _FormulaDocPathList;

        public string InstanceDocPath
        {
            get
            {
                return _InstanceDocPath;
            }

            set
            {
                _InstanceDocPath = value;
            }
        }

        public string SchemaDocPath
        {
            get
            {
                return _SchemaDocPath;
            }

            set
            {
                _SchemaDocPath = value;
            }
        }

        public List<string> NonDimFormulaDocPathList
        {
            get
            {
                return _NonDimFormulaDocPathList;
            }

            set
            {
                _NonDimFormulaDocPathList = value;
            }
        }

        public List<DimFormula> FormulaDocPathList
        {
            get
            {
                return _FormulaDocPathList;
            }

            set
            {
                _FormulaDocPathList = value;
            }
        }
        /// <summary>
        /// Returns the last root child whose path occurs in xsdPath, or an empty Taxonomy when none
        /// does. A missing year, path or IsDimensional attribute makes .Value throw
        /// NullReferenceException.
        /// </summary>
        public Taxonomy GetFormulaLinkbaseFile(string xsdPath, string xmlPath)
        {
            XDocument xmlDoc = XDocument.Load(xmlPath);
            Taxonomy tax = new Taxonomy();
            List<Taxonomy> ltax = new List<Taxonomy>();

            foreach (var element in xmlDoc.Root.Elements())
            {
                Taxonomy obj = new Taxonomy();
                List<FormulaLinkbase> lfrmlnkbs = new List<FormulaLinkbase>();
                obj.year = element.Attribute("year").Value;
                obj.path = element.Attribute("path").Value;
                // Replacing path with nothing changes xsdPath only when path occurs in it, so the
                // comparison below acts as a contains test. With path "ifrs" and xsdPath
                // "tax/ifrs/a.xsd", strPath becomes "tax//a.xsd" and the entry matches.
                string strPath = xsdPath.Replace(obj.path, "");
                if (strPath != xsdPath)
                {
                    foreach (var elmnt in element.Elements())
                    {
                        FormulaLinkbase flbse = new FormulaLinkbase();
                        // isdim keeps the attribute text as written; nothing here turns it into a
                        // bool.
                        flbse.isdim = elmnt.Attribute("IsDimensional").Value;
                        flbse.xmlpath = elmnt.Value;
                        lfrmlnkbs.Add(flbse);
                    }
                    obj.lfrmlnkbs = lfrmlnkbs;
                    // A later match overwrites an earlier one, so the last matching entry in
                    // document order wins.
                    tax = obj;
                }
                ltax.Add(obj);
            }
            return tax;
        }
    }
    public class DimFormula
    {
        private List<string> _DefinitionLinkbasePath;
        private string _FormulaDocPathList;

        public List<string> DefinitionLinkbasePath
        {
            get
            {
                return _DefinitionLinkbasePath;
            }

            set
            {
                _DefinitionLinkbasePath = value;
            }
        }

        public string FormulaDocPathList
        {
            get
            {
                return _FormulaDocPathList;
            }

            set
            {
                _FormulaDocPathList = value;
            }
        }
    }
    public class FormulaProcessorMapping
    {
        private List<Taxonomy> _ltax;
        public List<Taxonomy> ltax
        {
            get
            {
                return _ltax;
            }
            set
            {
                _ltax = value;
            }
        }
        public FormulaProcessorMapping()
        {
            ltax = new List<Taxonomy>();
        }
    }
    public class Taxonomy
    {
        public string year;
        public string path;
        private List<FormulaLinkbase> _lfrmlnkbs;
        public List<FormulaLinkbase> lfrmlnkbs
        {
            get
            {
                return _lfrmlnkbs;
            }
            set
            {
                _lfrmlnkbs = value;
            }
        }
        /// <summary>
        /// The list starts empty, so a Taxonomy returned without a match still has a non-null
        /// lfrmlnkbs.
        /// </summary>
        public Taxonomy()
        {
            lfrmlnkbs = new List<FormulaLinkbase>();
        }
    }
    public class FormulaLinkbase
    {
        private string _xmlpath;
        public string isdim;
        public string xmlpath
        {
            get
            {
                return _xmlpath;
            }
            set
            {
                _xmlpath = value;
            }
        }
    }
}
