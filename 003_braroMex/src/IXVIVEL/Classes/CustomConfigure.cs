namespace braroMex.IXVIVEL.Classes {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class CustomConfigureApp {
        
        private MappingTaxonomy mappingTaxonomyField;

        private Scoping scopingField;

        private AutoMappingLiteral autoMappingLiteralsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MappingTaxonomy", typeof(MappingTaxonomy), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MappingTaxonomy MappingTaxonomy
        {
            get
            {
                return this.mappingTaxonomyField;
            }
            set
            {
                this.mappingTaxonomyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Scoping", typeof(Scoping), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Scoping Scoping
        {
            get
            {
                return this.scopingField;
            }
            set
            {
                this.scopingField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AutoMappingLiterals", typeof(AutoMappingLiteral), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AutoMappingLiteral AutoMappingLiterals
        {
            get
            {
                return this.autoMappingLiteralsField;
            }
            set
            {
                this.autoMappingLiteralsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public partial class MappingTaxonomy {
        
        private System.Collections.Generic.List<TaxonomyName> taxonomyNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TaxonomyName", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<TaxonomyName> TaxonomyNames{
            get {
                return this.taxonomyNameField;
            }
            set {
                this.taxonomyNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public partial class TaxonomyName {
        
        private TaxonomyTableXMLPath taxonomyTableXMLPathField;
        
        private string nameField;        
        
        private string yearField;

        private string industryTypeField;
        
        private string tableXMLFileNameField;

        private bool isLatestField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TaxonomyTableXMLPath", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TaxonomyTableXMLPath TaxonomyTableXMLPath {
            get {
                return this.taxonomyTableXMLPathField;
            }
            set {
                this.taxonomyTableXMLPathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IndustryType {
            get {
                return this.industryTypeField;
            }
            set {
                this.industryTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TableXMLFileName {
            get {
                return this.tableXMLFileNameField;
            }
            set {
                this.tableXMLFileNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsLatest
        {
            get
            {
                return this.isLatestField;
            }
            set
            {
                this.isLatestField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public partial class TaxonomyTableXMLPath {
        
        private string taxonomyPathField;
        
        private string tableXMLPathField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TaxonomyPath {
            get {
                return this.taxonomyPathField;
            }
            set {
                this.taxonomyPathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TableXMLPath {
            get {
                return this.tableXMLPathField;
            }
            set {
                this.tableXMLPathField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public partial class Scoping {
        
        private string savedCellField;
        
        private string sheetNameField;
        
        private System.Collections.Generic.List<Question> questionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SavedCell {
            get {
                return this.savedCellField;
            }
            set {
                this.savedCellField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SheetName {
            get {
                return this.sheetNameField;
            }
            set {
                this.sheetNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Question", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Question> Question {
            get {
                return this.questionField;
            }
            set {
                this.questionField = value;
            }
        }
    }
}
