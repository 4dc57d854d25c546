namespace braroMex.IXVIVEL.Classes
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The sheet catalogue of the selected taxonomy (the Tablexml file, root element TableXml),
    /// read with the sheets only: each Sheet entry is a <see cref="TablesSheet"/>.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("TableXml", Namespace = "", IsNullable = false)]
    public class TableXML
    {
        private List<TablesSheet> itemsField;

        /// <summary>
        /// Each Sheet child of the TableXml root becomes one entry, in file order. There is no
        /// wrapping element around them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Sheet", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<TablesSheet> Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }

    /// <summary>
    /// One Sheet entry of the sheet catalogue: the same entry as braroMexCore's SheetTablesSheet, under the name the IXVIVEL code uses.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class TablesSheet : braroMex.braroMexCore.Classes.SheetTablesSheet
    {
    }
}
