/*
 * Holds one fact read from or written to an instance document: element namespace and name,
 * context, unit, decimals, value, footnotes and spreadsheet details. The namespace and name
 * setters keep prefixElement in step, using the shared InstanceClass.NamespacesPrefix map to turn
 * a namespace into a prefix. GetXml renders one fact as an XML element string, and the static
 * GetXML applies the same steps to a list. Equality looks only at prefixed name, context and unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TaxonomyLoader
{
    [Serializable]
    public class InstanceElement
    {
        #region Instance File Fields
        /// <summary>
        /// These fragments are joined by the rendering methods. EndQuote closes an attribute value
        /// and adds the space before the next attribute. ContextStr carries its own leading space
        /// so it can follow the element name directly.
        /// </summary>
        public const string StartInsEl = "<";
        public const string EndQuote = "\" ";
        public const string EndInsEl = ">";
        public const string EndStEl = "</";
        public const string EndComment = "-->";
        public const string StartComment = "<!--";
        public const string UnitStr = "unitRef=\"";
        public const string ContextStr = " contextRef=\"";
        public const string DecimalStr = "decimals=\"";
        public const string ElementIdStr = "id=\"";

        private string _elementNs;
        private string _element;
        public string ElementNs
        {
            get { return _elementNs; }
            set
            {
                _elementNs = value;
                // prefixElement is rebuilt only when both parts are non-empty; otherwise it keeps
                // its last value. If the map is null or lacks the namespace, the namespace string
                // itself is used as the prefix. For example, namespace "nsA" mapped to "p1" with
                // element "Revenue" gives "p1:Revenue".
                if (_elementNs != null && _elementNs != "" && _element != null && _element != "")
                {
                    if (InstanceClass.NamespacesPrefix == null)
                        this.prefixElement = _elementNs + ":" + _element;
                    else if (InstanceClass.NamespacesPrefix.ContainsKey(_elementNs))
                        this.prefixElement = InstanceClass.NamespacesPrefix[_elementNs] + ":" + _element;
                    else
                        this.prefixElement = _elementNs + ":" + _element;
                }
            }
        }
        public string Element
        {
            get { return _element; }
            set
            {
                _element = value;
                // This applies the same rule as the ElementNs setter, so whichever of the two is
                // assigned last completes the pair.
                if (_elementNs != null && _elementNs != "" && _element != null && _element != "")
                {
                    if (InstanceClass.NamespacesPrefix == null)
                        this.prefixElement = _elementNs + ":" + _element;
                    else if (InstanceClass.NamespacesPrefix.ContainsKey(_elementNs))
                        this.prefixElement = InstanceClass.NamespacesPrefix[_elementNs] + ":" + _element;
                    else
                        this.prefixElement = _elementNs + ":" + _element;
                }
            }
        }
        /// <summary>
        /// This can also be assigned directly, skipping the lookup. A later set of ElementNs or
        /// Element overwrites it.
        /// </summary>
        public string prefixElement { get; set; }
        public string PageDetails { get; set; }
        public string ElementHref { get; set; }
        public string ElPref { get; set; }
        public string ElementId { get; set; }
        public string contextRef { get; set; }
        public string unitRef { get; set; }
        public string decimals { get; set; }
        public string precision { get; set; }
        public string footnoteId { get; set; }
        public string value { get; set; }
        public List<string> FootNotes { get; set; }
        public string ExcelAddress { get; set; }

        public string PreffereLabel { get; set; }

        public bool mtchValWithTemplate { get; set; }
        #endregion

        public InstanceElement()
        {
            // Only this constructor creates a new FootNotes list.
            FootNotes = new List<string>();
        }
        public InstanceElement(InstanceElement copy)
        {
            contextRef = copy.contextRef;
            decimals = copy.decimals;
            Element = copy.Element;
            ElementHref = copy.ElementHref;
            ElementNs = copy.ElementNs;
            ExcelAddress = copy.ExcelAddress;
            footnoteId = copy.footnoteId;
            // The list reference is shared, so a footnote added through either object shows up in
            // both.
            FootNotes = copy.FootNotes;
            mtchValWithTemplate = copy.mtchValWithTemplate;
            PageDetails = copy.PageDetails;
            precision = copy.precision;
            prefixElement = copy.prefixElement;
            unitRef = copy.unitRef;
            value = copy.value;
        }

        public string GetXml()
        {
            StringBuilder sb = new System.Text.StringBuilder();
            // The context attribute is always written. Example: prefix "p1:Revenue", context "C1",
            // unit "U1", decimals "-3" and value "500" give <p1:Revenue contextRef="C1"
            // unitRef="U1" decimals="-3" >500</p1:Revenue> followed by a newline.
            sb.Append(StartInsEl).Append(this.prefixElement).Append(ContextStr).Append(this.contextRef).Append(EndQuote);
            if (!string.IsNullOrEmpty(unitRef))
            {
                sb.Append(UnitStr).Append(this.unitRef).Append(EndQuote);
            }
            if (!string.IsNullOrEmpty(decimals))
            {
                sb.Append(DecimalStr).Append(this.decimals).Append(EndQuote);
            }
            // footnoteId is emitted as the element's id attribute.
            if (!string.IsNullOrEmpty(footnoteId))
            {
                sb.Append(ElementIdStr).Append(this.footnoteId).Append(EndQuote);
            }
            sb.Append(EndInsEl).Append(this.value).Append(EndStEl).Append(this.prefixElement).Append(EndInsEl);
            sb.Append(System.Environment.NewLine);
            // The comment is written after the newline and has none of its own, so any following
            // text continues on the same line.
            if (!string.IsNullOrEmpty(PageDetails))
            {
                sb.Append(StartComment + PageDetails + EndComment);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Each element is rendered with the same steps as GetXml, in list order. An empty list
        /// gives an empty string.
        /// </summary>
        public static string GetXML(List<InstanceElement> instEls)
        {
            StringBuilder sb = new System.Text.StringBuilder();
            foreach (InstanceElement inst in instEls)
            {
                sb.Append(StartInsEl).Append(inst.prefixElement).Append(ContextStr).Append(inst.contextRef).Append(EndQuote);
                if (!string.IsNullOrEmpty(inst.unitRef))
                {
                    sb.Append(UnitStr).Append(inst.unitRef).Append(EndQuote);
                }
                if (!string.IsNullOrEmpty(inst.decimals))
                {
                    sb.Append(DecimalStr).Append(inst.decimals).Append(EndQuote);
                }
                if (!string.IsNullOrEmpty(inst.footnoteId))
                {
                    sb.Append(ElementIdStr).Append(inst.footnoteId).Append(EndQuote);
                }
                sb.Append(EndInsEl).Append(inst.value).Append(EndStEl).Append(inst.prefixElement).Append(EndInsEl);
                sb.Append(System.Environment.NewLine);
                if (!string.IsNullOrEmpty(inst.PageDetails))
                {
                    sb.Append(StartComment + inst.PageDetails + EndComment);
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// Only prefixElement, contextRef and unitRef are compared. Two facts with different values
        /// or decimals but the same name, context and unit are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool areEqual = false;
            InstanceElement inst = obj as InstanceElement;

            if (inst == null)
                return false;

            // String == compares by content, and two nulls count as equal.
            if (this.prefixElement == inst.prefixElement &&
                this.contextRef == inst.contextRef &&
                this.unitRef == inst.unitRef)
            {
                areEqual = true;
            }

            return areEqual;
        }
    }
}
