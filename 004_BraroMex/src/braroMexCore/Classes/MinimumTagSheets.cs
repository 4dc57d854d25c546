/*
 * Plain data classes that XmlSerializer maps to and from the MinimumTagging XML, one class per
 * element level. Each List property holds the child elements of the next level, and each string
 * property holds an attribute of the same name. A loaded file is walked from
 * MinimumTagSheets.Items down through DimensionDefault, Dimension and Domain. The classes hold no
 * logic: each property only gets or sets a private backing field.
 */
namespace braroMex.braroMexCore.Classes {
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    // The MinimumTagging file (FolderSettings key "MinimumTagging"), read by MinimumTaggingBL:
    // <MinimumTagSheets>
    //   <MinimumTagSheet ExtLink="role uri">
    //     <DimensionDefault HyperCube="hypercube id"><Dimension Id="dimension id"><Domain Id="member id"/></Dimension></DimensionDefault>
    //   </MinimumTagSheet>
    // </MinimumTagSheets>
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MinimumTagSheets {
        
        /// <summary>
        /// One entry per MinimumTagSheet child of the root, kept in file order. Because the
        /// property uses XmlElement and not XmlArray, these children sit directly under the root
        /// with no wrapper element.
        /// </summary>
        private List<MinimumTagSheetsMinimumTagSheet> itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MinimumTagSheet", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<MinimumTagSheetsMinimumTagSheet> Items {
            get {
                return this.itemsField;
            }
            // XmlSerializer assigns the list it builds through this setter when it reads a file.
            set {
                this.itemsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class MinimumTagSheetsMinimumTagSheet {
        
        private List<MinimumTagSheetsMinimumTagSheetDimensionDefault> dimensionDefaultField;
        
        /// <summary>
        /// Stays null when the element has no ExtLink attribute, because XmlSerializer sets only
        /// the attributes that are present in the XML.
        /// </summary>
        private string extLinkField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DimensionDefault", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<MinimumTagSheetsMinimumTagSheetDimensionDefault> DimensionDefault {
            // The DimensionDefault children of one sheet entry, one per hypercube. The element
            // name must match "DimensionDefault" exactly, because XML names are case-sensitive.
            get {
                return this.dimensionDefaultField;
            }
            set {
                this.dimensionDefaultField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ExtLink {
            get {
                return this.extLinkField;
            }
            set {
                this.extLinkField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class MinimumTagSheetsMinimumTagSheetElement {
        
        /// <summary>
        /// Maps to an Id attribute of the same name; stays null when the attribute is missing.
        /// </summary>
        private string idField;
        
        /// <summary>
        /// Maps to a LabelRole attribute of the same name; stays null when the attribute is
        /// missing.
        /// </summary>
        private string labelRoleField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LabelRole {
            get {
                return this.labelRoleField;
            }
            set {
                this.labelRoleField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class MinimumTagSheetsMinimumTagSheetDimensionDefault {
        
        private List<MinimumTagSheetsMinimumTagSheetDimensionDefaultDimension> dimensionField;
        
        /// <summary>
        /// The HyperCube attribute, which identifies the hypercube whose Dimension children follow;
        /// null when the attribute is absent.
        /// </summary>
        private string hyperCubeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Dimension", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<MinimumTagSheetsMinimumTagSheetDimensionDefaultDimension> Dimension {
            get {
                return this.dimensionField;
            }
            set {
                this.dimensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HyperCube {
            get {
                return this.hyperCubeField;
            }
            set {
                this.hyperCubeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class MinimumTagSheetsMinimumTagSheetDimensionDefaultDimension {
        
        /// <summary>
        /// The Domain children of one Dimension, kept in file order.
        /// </summary>
        private List<MinimumTagSheetsMinimumTagSheetDimensionDefaultDimensionDomain> domainField;
        
        private string idField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Domain", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<MinimumTagSheetsMinimumTagSheetDimensionDefaultDimensionDomain> Domain {
            get {
                return this.domainField;
            }
            set {
                this.domainField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class MinimumTagSheetsMinimumTagSheetDimensionDefaultDimensionDomain {
        
        /// <summary>
        /// The Id attribute of a Domain element, that is, the member chosen for the enclosing
        /// dimension.
        /// </summary>
        private string idField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            // XmlSerializer reads only public read/write members like this one, so the setter must
            // stay public for the attribute to be loaded.
            set {
                this.idField = value;
            }
        }
    }
}
