namespace braroMex.IXVIVEL.Classes
{
    /// <summary>
    /// The extended link (value) of a statement of financial position, by the type answered
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public partial class BalancesheetItem
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string typeOfFinancialStatement { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value { get; set; }
    }

    /// <summary>
    /// The extended link (value) of a statement of cash flows, by the type answered
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public partial class CashflowItem
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cashFlowStatementItemtype { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value { get; set; }
    }

    /// <summary>
    /// The extended link (value) of an income statement, by the types of income statement and other comprehensive income answered, whether they are combined ("NA": either) and whether a statement of income and retained earnings is used
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public partial class IncomeStatementItem
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string typeOfIncomeStatement { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string typeOfComprehensiveIncome { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string whetherIncomeStatementCombined { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string whetherStatementRetainedEarnings { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value { get; set; }
    }

    /// <summary>
    /// The statements of a taxonomy version: one extended link per answer to the statement questions
    /// </summary>
    public partial class TaxonomyTableXMLPath
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BalancesheetItem", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<BalancesheetItem> BalancesheetItem { get; set; } = new System.Collections.Generic.List<BalancesheetItem>();

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CashflowItem", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<CashflowItem> CashflowItem { get; set; } = new System.Collections.Generic.List<CashflowItem>();

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IncomeStatementItem", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<IncomeStatementItem> IncomeStatementItem { get; set; } = new System.Collections.Generic.List<IncomeStatementItem>();
    }
}
