using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TaxonomyLoader;

namespace braroMex.IXVIVEL.Classes
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class IgnoreWords
    {
        private AutoTagKeyword autoTagKeywordsField;
        private SearchKeyword searchKeywordsField;

        [System.Xml.Serialization.XmlElementAttribute("AutoTagKeywords", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AutoTagKeyword AutoTagKeywords
        {
            get
            {
                return autoTagKeywordsField;
            }
            set
            {
                autoTagKeywordsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("SearchKeywords", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SearchKeyword SearchKeywords
        {
            get
            {
                return searchKeywordsField;
            }
            set
            {
                searchKeywordsField = value;
            }
        }



    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class AutoTagKeyword
    {

        private System.Collections.Generic.List<KeyWords> wordField;

        [System.Xml.Serialization.XmlElementAttribute("KeyWord", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<KeyWords> KeyWord
        {
            get
            {
                return this.wordField;
            }
            set
            {
                this.wordField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class KeyWords
    {

        private string labelTextField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LabelText
        {
            get
            {
                return this.labelTextField;
            }
            set
            {
                this.labelTextField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SearchKeyword
    {
        private System.Collections.Generic.List<SearchKeywordsElement> elementField;

        [System.Xml.Serialization.XmlElementAttribute("Element", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<SearchKeywordsElement> Element
        {
            get
            {
                return this.elementField;
            }
            set
            {
                this.elementField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SearchKeywordsElement
    {

        private string extendedLinkField;

        private string elementIDField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ExtendedLink
        {
            get
            {
                return this.extendedLinkField;
            }
            set
            {
                this.extendedLinkField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ElementID
        {
            get
            {
                return this.elementIDField;
            }
            set
            {
                this.elementIDField = value;
            }
        }
    }
}
