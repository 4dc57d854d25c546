/*
 * Reads formula-validation output XML and returns only the formulas or assertions that evaluated
 * to false, each as a FormulaError carrying its decoded expression and the facts it used. Two
 * readers handle two layouts. GetFormulaErrorsForJava reads assertion/result elements whose facts
 * are given as attributes, while GetFormulaErrors reads output/Formula elements whose facts are
 * given as XML elements, plus an optional unsatisfied message. Both turn each fact into a
 * VariableValues, grouped by variable into Variables, and look up a display label through a
 * TaxonomyManaging instance created per call. Both paths write element ids in prefix_local form,
 * so the same label lookup serves each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// One failed formula or assertion. Vars starts as an empty list, but both readers replace it
    /// with the list they build.
    /// </summary>
    public class FormulaError
    {
        private string _Id;
        private string _type;
        private string _expression;
        private string _element;
        private string _context;
        private string _errorCode;
        private string _errortype;
        private string _errorDescript;
        private List<Variables> _vars;
        public string id { get { return _Id; } set { _Id = value; } }
        public string type { get { return _type; } set { _type = value; } }
        public string expression { get { return _expression; } set { _expression = value; } }
        public string element { get { return _element; } set { _element = value; } }
        public string context { get { return _context; } set { _context = value; } }
        public string errorCode { get { return _errorCode; } set { _errorCode = value; } }
        public string errorType { get { return _errortype; } set { _errortype = value; } }
        public string errorDescript { get { return _errorDescript; } set { _errorDescript = value; } }
        public List<Variables> Vars { get { return _vars; } set { _vars = value; } }
        public FormulaError()
        {
            Vars = new List<Variables>();
        }
        /// <summary>
        /// Returns an empty list when the file is missing. Only results whose value attribute is
        /// false, ignoring case, produce an entry, and an assertion with several such results
        /// produces one entry per result. A missing value, id, type or expression attribute raises
        /// NullReferenceException.
        /// </summary>
        public static List<FormulaError> GetFormulaErrorsForJava(string strpath)
        {
            TaxonomyManaging txMgr = new TaxonomyManaging();
            List<FormulaError> formErrors = new List<FormulaError>();
            //Applicable to only Error and Warnings
            if (File.Exists(strpath))
            {
                // Programmed As per Schema Validation.
                XDocument doc = XDocument.Load(strpath);
                string strval;
                foreach (XElement eAssrt in doc.Descendants("assertion"))
                {
                    foreach (XElement eRslt in eAssrt.Descendants("result"))
                    {
                        if (eRslt.Attribute("value").Value.ToLower() == "false")
                        {
                            FormulaError form = new FormulaError();
                            form.id = eAssrt.Attribute("id").Value;
                            form.type = eAssrt.Attribute("type").Value;
                            form.expression = eAssrt.Attribute("expression").Value;
                            // The expression arrives HTML-escaped, so decoding turns "a &lt;= b"
                            // into "a <= b".
                            form.expression = System.Web.HttpUtility.HtmlDecode(form.expression);
                            // Every entry is marked Error whatever the assertion type, and
                            // errorCode and errorDescript stay null on this path.
                            form.errorType = "Error";

                            List<Variables> lstvar = new List<Variables>();
                            // Only direct children named var, ignoring case, become variables.
                            // Other children are skipped.
                            foreach (XElement e in eRslt.Elements())
                            {
                                if (e.Name.LocalName.ToString().ToLower() == "var")
                                {
                                    Variables vrs = new Variables();
                                    vrs.varName = e.Attribute("name").Value;
                                    List<VariableValues> lstvarVal = new List<VariableValues>();
                                    // A descendant of the var at any depth counts as a fact only
                                    // if it carries factname, contextref and reportvalue together.
                                    // An element missing any of the three is skipped.
                                    foreach (XElement e1 in e.Descendants())
                                    {
                                        if (e1.HasAttributes)
                                        {
                                            if (e1.Attribute("factname") != null && e1.Attribute("contextref") != null && e1.Attribute("reportvalue") != null)
                                            {
                                                VariableValues varval = new VariableValues();
                                                strval = e1.Attribute("factname").Value;
                                                // The prefix separator is swapped, so a fact name
                                                // like ifrs:Revenue becomes ifrs_Revenue, the form
                                                // passed to GetHrefById and stored as elementId.
                                                strval = strval.Replace(":", "_");
                                                varval.elementId = strval;
                                                varval.contextRef = e1.Attribute("contextref").Value;
                                                varval.value = e1.Attribute("reportvalue").Value;
                                                if (strval != null)
                                                {
                                                    // A non-empty href from the taxonomy selects the
                                                    // standard XBRL label for display. A null or empty
                                                    // href makes the element id itself the label.
                                                    var docid = txMgr.GetHrefById(strval);
                                                    if (docid != null && docid != string.Empty)
                                                    {
                                                        string lable = txMgr.GetLabelValue(docid, "http://www.xbrl.org/2003/role/label");
                                                        varval.elementLable = lable;
                                                    }
                                                    else
                                                    {
                                                        varval.elementLable = strval;
                                                    }
                                                }
                                                else
                                                {
                                                    varval.elementLable = strval;
                                                }

                                                lstvarVal.Add(varval);
                                            }
                                        }
                                    }
                                    vrs.lstVarVal = lstvarVal;
                                    lstvar.Add(vrs);
                                }
                            }
                            form.Vars = lstvar;
                            formErrors.Add(form);
                        }
                    }

                }

                return formErrors;
            }
            else
            {
                return formErrors;
            }
        }
        /// <summary>
        /// Behaves like GetFormulaErrorsForJava for a missing file and for the false-value filter,
        /// but reads Formula elements found below any output element.
        /// </summary>
        public static List<FormulaError> GetFormulaErrors(string strpath)
        {
            TaxonomyManaging txMgr = new TaxonomyManaging();
            List<FormulaError> formErrors = new List<FormulaError>();
            //Applicable to only Error and Warnings
            if (File.Exists(strpath))
            {
                // Programmed As per Schema Validation.
                XDocument doc = XDocument.Load(strpath);
                string strval;
                foreach (XElement eop in doc.Descendants("output"))
                {
                    foreach (XElement eFrmla in eop.Descendants("Formula"))
                    {
                        if (eFrmla.Attribute("value").Value.ToLower() == "false")
                        {
                            FormulaError form = new FormulaError();
                            form.id = eFrmla.Attribute("id").Value;
                            form.type = eFrmla.Attribute("type").Value;
                            form.expression = eFrmla.Attribute("expression").Value;
                            form.expression = System.Web.HttpUtility.HtmlDecode(form.expression);
                            form.errorType = "Error";

                            List<Variables> lstvar = new List<Variables>();
                            foreach (XElement e in eFrmla.Elements())
                            {
                                // The message text becomes errorDescript, and its ErrorCode
                                // attribute, which must be present, becomes errorCode. With
                                // several such children, the last one wins.
                                if (e.Name.LocalName.ToString().ToLower() == "unsatisfiedMessage".ToLower())
                                {
                                    string strUnstsfy = e.Value;
                                    form.errorDescript = e.Value;
                                    form.errorCode = e.Attribute("ErrorCode").Value;
                                    string  strCodT = "Element : ";
                                    // A message that names an element through the marker "Element
                                    // : " yields a synthetic variable V1 holding that element,
                                    // with contextRef and value left null.
                                    if (strUnstsfy != null && strUnstsfy != string.Empty && strUnstsfy.Contains(strCodT))
                                    {
                                        Variables vrs = new Variables();
                                        vrs.varName = "V1";
                                        List<VariableValues> lstvarVal = new List<VariableValues>();

                                        string codt = string.Empty;
                                        // The pattern has no regex metacharacters, so Regex.Split
                                        // acts as a plain split. Only the text after the first
                                        // marker is used, cut at the first ']'. For "Check failed
                                        // [Element : ifrs:Assets] in C1" the pieces are "Check
                                        // failed [" and "ifrs:Assets] in C1", which give
                                        // "ifrs:Assets" and then "ifrs_Assets".
                                        string[] strPadd = System.Text.RegularExpressions.Regex.Split(strUnstsfy, strCodT);

                                        // If the marker ends the message, the second piece is
                                        // empty and the element id becomes an empty string.
                                        if (strPadd.Length > 1)
                                        {
                                            VariableValues varval = new VariableValues();
                                            codt = strPadd[1].Split(']')[0];
                                            codt = codt.Replace(':', '_');                                           
                                           
                                            // Label for variable
                                            if (codt != null)
                                            {
                                                var docid = txMgr.GetHrefById(codt);
                                                if (docid != null && docid != string.Empty)
                                                {
                                                    string lable = txMgr.GetLabelValue(docid, "http://www.xbrl.org/2003/role/label");
                                                    varval.elementLable = lable;
                                                }
                                                else
                                                {
                                                    varval.elementLable = codt;
                                                }
                                            }
                                            else
                                            {
                                                varval.elementLable = codt;
                                            }
                                            varval.elementId = codt;
                                            lstvarVal.Add(varval);
                                            vrs.lstVarVal = lstvarVal;
                                            lstvar.Add(vrs);
                                        }
                                    }
                                }
                                else if (e.Name.LocalName.ToString().ToLower() == "var")
                                {
                                    Variables vrs = new Variables();
                                    vrs.varName = e.Attribute("name").Value;
                                    List<VariableValues> lstvarVal = new List<VariableValues>();
                                    // Facts are read two levels down, as every descendant of every
                                    // descendant of var. Direct children of var are never read as
                                    // facts, and an element deeper than two levels is visited once
                                    // for each ancestor in between.
                                    foreach (XElement e1 in e.Descendants())
                                    {
                                        foreach (XElement e2 in e1.Descendants())
                                        {
                                            VariableValues varval = new VariableValues();
                                            // The element's own namespace prefix rebuilds the id
                                            // as prefix_local, so ifrs:Assets gives ifrs_Assets,
                                            // matching the colon replacement on the other path. An
                                            // element whose namespace has no prefix keeps its bare
                                            // local name.
                                            string strPr = e2.GetPrefixOfNamespace(e2.Name.Namespace);
                                            strval = e2.Name.LocalName.ToString();
                                            if (strPr != null && strPr != string.Empty)
                                            {
                                                strval = strPr + "_" + e2.Name.LocalName.ToString();
                                            }
                                            
                                            varval.elementId = strval;
                                            // contextRef is required on every such element, and
                                            // its absence raises NullReferenceException. The value
                                            // is the element's full text content.
                                            varval.contextRef = e2.Attribute("contextRef").Value;
                                            varval.value = e2.Value;
                                            if (strval != null)
                                            {
                                                var docid = txMgr.GetHrefById(strval);
                                                if (docid != null && docid != string.Empty)
                                                {
                                                    string lable = txMgr.GetLabelValue(docid, "http://www.xbrl.org/2003/role/label");
                                                    varval.elementLable = lable;
                                                }
                                                else
                                                {
                                                    varval.elementLable = strval;
                                                }
                                            }
                                            else
                                            {
                                                varval.elementLable = strval;
                                            }

                                            lstvarVal.Add(varval);
                                        }
                                        // Reassigns the same list each time. A var with no
                                        // qualifying descendants keeps the empty list from the
                                        // Variables constructor.
                                        vrs.lstVarVal = lstvarVal;
                                    }
                                    lstvar.Add(vrs);
                                }
                            }
                            form.Vars = lstvar;
                            formErrors.Add(form);
                        }
                    }

                }

                return formErrors;
            }
            else
            {
                return formErrors;
            }
        }
    }
    /// <summary>
    /// One named formula variable and the facts bound to it. The list starts empty, so a variable
    /// with no facts still exposes a non-null collection.
    /// </summary>
    public class Variables
    {
        private string _varName;
        private List<VariableValues> _lstVarVal;
        public string varName { get { return _varName; } set { _varName = value; } }
        public List<VariableValues> lstVarVal { get { return _lstVarVal; } set { _lstVarVal = value; } }
        public Variables()
        {
            lstVarVal = new List<VariableValues>();
        }
    }
    /// <summary>
    /// A single fact: its prefix_local element id, a display label taken from the taxonomy or else
    /// the id itself, its context reference and its reported value. No constructor sets defaults,
    /// so any field a reader does not assign stays null.
    /// </summary>
    public class VariableValues
    {
        private string _elementId;
        private string _elementlbl;
        private string _contextRef;
        private string _value;

        public string elementId { get { return _elementId; } set { _elementId = value; } }
        public string elementLable { get { return _elementlbl; } set { _elementlbl = value; } }
        public string contextRef { get { return _contextRef; } set { _contextRef = value; } }
        public string value { get { return _value; } set { _value = value; } }
    }
}
