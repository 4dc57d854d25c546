#pragma warning disable 1591

namespace braroMex.braroMexCore.Classes {
    using System.Xml.Serialization;
    
    // The entries of the Tablexml file (see TableXml.cs). A Sheet entry is the SheetTablesSheet of 003
    // (LinkName, SheetName, IsMandatory, SheetTitle, Group, Layout), under the name the TableXml code uses.
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TableXmlSheet : SheetTablesSheet {
    }
    
    /// <summary>DefaultCustomization entry: no member of it is read.</summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TableXmlDefaultCustomization {
    }
    
    /// <summary>Customization entry: no member of it is read.</summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class Customization {
    }
}
