/*
 * XML-serializer classes for the auto-mapping settings and the scoping questions.
 * AutoMappingLiteral holds the delimiter text and the character-difference number, Question
 * describes one question and its list items, and Item is a name/value pair used by questions and
 * by a taxonomy version's AllExtendedLink list. Every member is a plain property over a backing
 * field with no checks. Each maps to an XML attribute named after the property, except Question's
 * Item list, which maps to repeated Item child elements.
 */
namespace braroMex.IXVIVEL.Classes {
    using System.Xml.Serialization;
    
    // The parts of the CustomConfigureApp file (see CustomConfigure.cs) that its callers read:
    // <AutoMappingLiterals Delimeter="a~b" IgnoreCharacterDifference="n"/> and
    // <Scoping><Question ElementID type Label Scope DefaultValue IsMandatory IsDisabled><Item Name value/></Question></Scoping>.

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public partial class AutoMappingLiteral {
        
        /// <summary>
        /// The XML attribute name comes from the property, so renaming Delimeter changes which
        /// attribute is read; the text is kept whole, and nothing here splits it.
        /// </summary>
        private string delimeterField;
        
        /// <summary>
        /// Read as an int: the serializer throws on non-numeric text, and a missing attribute
        /// leaves 0.
        /// </summary>
        private int ignoreCharacterDifferenceField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Delimeter {
            get {
                return this.delimeterField;
            }
            set {
                this.delimeterField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int IgnoreCharacterDifference {
            get {
                return this.ignoreCharacterDifferenceField;
            }
            set {
                this.ignoreCharacterDifferenceField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public partial class Question {
        
        private string elementIDField;
        
        private string typeField;
        
        private string labelField;
        
        private string scopeField;
        
        private string defaultValueField;
        
        private string textValueField;
        
        /// <summary>
        /// Bool attributes accept only XML boolean text (true, false, 1, 0); other text makes
        /// deserialization throw, and a missing attribute leaves false.
        /// </summary>
        private bool isMandatoryField;
        
        private bool isDisabledField;
        
        /// <summary>
        /// Unlike TaxonomyTableXMLPath.AllExtendedLink it has no initializer, so a Question built
        /// in code starts with a null list.
        /// </summary>
        private System.Collections.Generic.List<Item> itemField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ElementID {
            get {
                return this.elementIDField;
            }
            set {
                this.elementIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type {
            // The lower-case property name is also the XML attribute name, type.
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Scope {
            get {
                return this.scopeField;
            }
            set {
                this.scopeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DefaultValue {
            get {
                return this.defaultValueField;
            }
            set {
                this.defaultValueField = value;
            }
        }
        
        /// <remarks>The answer given on the scoping screen (kept in the workbook, not in the file).</remarks>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TextValue {
            get {
                return this.textValueField;
            }
            set {
                this.textValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsMandatory {
            get {
                return this.isMandatoryField;
            }
            set {
                this.isMandatoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsDisabled {
            get {
                return this.isDisabledField;
            }
            set {
                this.isDisabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Item> Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public partial class Item {
        
        /// <summary>
        /// Name and value are separate attributes; the lower-case property name makes the XML
        /// attribute value.
        /// </summary>
        private string nameField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
