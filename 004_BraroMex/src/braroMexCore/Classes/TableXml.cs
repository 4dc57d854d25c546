#pragma warning disable 1591

namespace braroMex.braroMexCore.Classes {
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class TableXml {
        
        private object[] itemsField;
        
        public static TableXml GetTableXml(string path)
        {
            System.Xml.Serialization.XmlSerializer xmlSerializeragt = new System.Xml.Serialization.XmlSerializer(typeof(TableXml));
            System.IO.TextReader reader = null;
            try
            {
                reader = new System.IO.StreamReader(path);
                var tableXml = xmlSerializeragt.Deserialize(reader) as TableXml;

                for (int i = 0; i < tableXml.Items.Length; i++)
                {
                    if (tableXml.Items[i].GetType() == typeof(TableXmlSheet))
                    {
                        TableXmlSheet sheetXml = tableXml.Items[i] as TableXmlSheet;
                        if (sheetXml.SheetTitle.StartsWith("[520000] Notes CpInfo"))
                        {
                            sheetXml.SheetTitle = sheetXml.SheetTitle + " " + i;
                        }
                    }
                }
                return tableXml;
            }
            catch (System.Exception ex)
            {
                IXVIVEL.Utility.ApplicationLog.WriteLog(ex);
                throw;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
            }
        }

        public static List<TableXmlSheet> GetSheetXmlForSheets(List<string> selSheets)
        {
            var tableXmlSheetForsel = new List<TableXmlSheet>();
            var tableXmlSheets=braroMexCore.Utility.UtilSheetXml.GetTableXmlSheets(TableXml.GetTableXml(CommonData.GetPath("Tablexml")));
            foreach (var sheetName in tableXmlSheets)
            {
                if (selSheets.Contains(sheetName.SheetName))
                {
                    tableXmlSheetForsel.Add(sheetName);
                }
            }
            return tableXmlSheetForsel;
        }

        public static TableXmlSheet GetSheetXmlForSheet(string sheetName)
        {
            var tableXmlObj = TableXml.GetTableXml(CommonData.GetPath("Tablexml"));
            foreach (var obj in tableXmlObj.Items)
            {
                if (obj.GetType() == typeof(TableXmlSheet))
                {
                    TableXmlSheet sheetXml = obj as TableXmlSheet;
                    if (sheetXml.SheetName == sheetName)
                    {
                        return sheetXml;
                    }
                }
            }
            return null;
        }

        public static string GetSheetNameFromExtLink(string extLink)
        {
            var tableXmlObj = TableXml.GetTableXml(CommonData.GetPath("Tablexml"));
            foreach (var obj in tableXmlObj.Items)
            {
                if (obj.GetType() == typeof(TableXmlSheet))
                {
                    TableXmlSheet sheetXml = obj as TableXmlSheet;
                    if (sheetXml.LinkName == extLink)
                    {
                        return sheetXml.SheetName;
                    }
                }
            }
            return "";
        }

        public static string GetSheeTitleFromExtLink(string extLink)
        {
            var tableXmlObj = TableXml.GetTableXml(CommonData.GetPath("Tablexml"));
            foreach (var obj in tableXmlObj.Items)
            {
                if (obj.GetType() == typeof(TableXmlSheet))
                {
                    TableXmlSheet sheetXml = obj as TableXmlSheet;
                    if (sheetXml.LinkName == extLink)
                    {
                        return sheetXml.SheetTitle;
                    }
                }
            }
            return "";
        }

        public static string GetExtLinkFromSheetTile(string title)
        {
            var tableXmlObj = TableXml.GetTableXml(CommonData.GetPath("Tablexml"));
            foreach (var obj in tableXmlObj.Items)
            {
                if (obj.GetType() == typeof(TableXmlSheet))
                {
                    TableXmlSheet sheetXml = obj as TableXmlSheet;
                    if (sheetXml.SheetTitle.ToLower().Contains(title.ToLower()))
                    {
                        return sheetXml.LinkName;
                    }
                }
            }
            return "";
        }

        public static string GetExtLinkFromSheetName(string sheetName)
        {
            var tableXmlObj = TableXml.GetTableXml(CommonData.GetPath("Tablexml"));
            foreach (var obj in tableXmlObj.Items)
            {
                if (obj.GetType() == typeof(TableXmlSheet))
                {
                    TableXmlSheet sheetXml = obj as TableXmlSheet;
                    if (sheetXml.SheetName == sheetName)
                    {
                        return sheetXml.LinkName;
                    }
                }
            }
            return "";
        }

        
        [System.Xml.Serialization.XmlElementAttribute("DefaultCustomization", typeof(TableXmlDefaultCustomization), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("Customization", typeof(Customization))]
        [System.Xml.Serialization.XmlElementAttribute("Sheet", typeof(TableXmlSheet), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
}
