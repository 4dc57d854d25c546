namespace braroMex.IXVIVEL.Classes
{
    /// <summary>
    /// The software the filing names (Name/Version) and the filing-information elements (NameTag/VersionTag) that carry them
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public partial class Software
    {
        /// <summary>
        /// Any of these four attributes that is absent from the XML leaves its field null.
        /// </summary>
        private string nameField;

        private string versionField;

        private string nameTagField;

        private string versionTagField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NameTag
        {
            get
            {
                return this.nameTagField;
            }
            set
            {
                this.nameTagField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VersionTag
        {
            get
            {
                return this.versionTagField;
            }
            set
            {
                this.versionTagField = value;
            }
        }
    }

    public partial class CustomConfigureApp
    {
        /// <summary>
        /// Null when the configuration has no Software element.
        /// </summary>
        private Software softwareField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Software", typeof(Software), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Software Software
        {
            get
            {
                return this.softwareField;
            }
            set
            {
                this.softwareField = value;
            }
        }
    }

    /// <summary>
    /// The names the scoping screen gives a taxonomy entry: its kind (the accounting standard's taxonomy, the entry's name),
    /// its year, and the answer to the taxonomy-version question that selects it ("name year")
    /// </summary>
    public partial class TaxonomyName
    {
        /// <summary>
        /// The derived properties are read-only and only read name and year. XmlIgnore keeps them
        /// out of serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string TaxonomyType
        {
            get
            {
                return this.name;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Year
        {
            get
            {
                return this.year;
            }
        }

        /// <summary>
        /// Name and year are joined by one space, so name "N" and year "Y" give "N Y". A null part
        /// becomes empty, so a null name gives " Y".
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string TaxonomyNameID
        {
            get
            {
                return this.name + " " + this.year;
            }
        }

        /// <summary>
        /// Returns the same value as TaxonomyNameID, so a change there changes both.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string SubTaxonomyYear
        {
            get
            {
                return TaxonomyNameID;
            }
        }
    }

    /// <summary>
    /// A taxonomy's version: the answer to the taxonomy-version question it answers, whether it is the latest, and the
    /// extended links it carries (the statements the answers may remove)
    /// </summary>
    public partial class TaxonomyTableXMLPath
    {
        private string versionField;

        /// <summary>
        /// False when the IsLatest attribute is absent.
        /// </summary>
        private bool isLatestField;

        /// <summary>
        /// Starts as an empty list, so a version with no ExtendedLink elements can be iterated
        /// without a null check, unless the setter assigns null.
        /// </summary>
        private System.Collections.Generic.List<Item> allExtendedLinkField = new System.Collections.Generic.List<Item>();

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ExtendedLink", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Item> AllExtendedLink
        {
            get
            {
                return this.allExtendedLinkField;
            }
            set
            {
                this.allExtendedLinkField = value;
            }
        }
    }
}
