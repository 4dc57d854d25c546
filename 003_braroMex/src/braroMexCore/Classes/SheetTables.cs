namespace braroMex.braroMexCore.Classes
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class SheetTables
    {

        private SheetTablesSheet[] itemsField;

        public static SheetTables GetTableXml(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(braroMex.braroMexCore.Classes.SheetTables), new XmlRootAttribute("TableXml"));
            System.IO.TextReader reader = new System.IO.StreamReader(path);
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
              SheetTables t = (SheetTables)serializer.Deserialize(XmlReader.Create(reader, settings));

            for (int i = 0; i < t.Items.Length; i++)
            {
                if (t.Items[i].SheetTitle.StartsWith("[520000] Notes CpInfo"))
                {
                    t.Items[i].SheetTitle = t.Items[i].SheetTitle + " " + i;
                }
            }

            return t;
        }
        public static List<SheetTablesSheet> GetSheetXmlForSheets(List<string> selSheets)
        {
            List<SheetTablesSheet> ss = new List<SheetTablesSheet>();
            braroMex.braroMexCore.Classes.SheetTables sheetTables = braroMex.braroMexCore.Classes.SheetTables.GetTableXml(CommonData.GetPath("Tablexml"));
            foreach (braroMex.braroMexCore.Classes.SheetTablesSheet s in sheetTables.Items)
            {
                if (selSheets.Contains(s.SheetName))
                {
                    ss.Add(s);
                }
            }
            return ss;
        }
        public static SheetTablesSheet GetSheetXmlForSheet(string sheetName)
        {
            braroMex.braroMexCore.Classes.SheetTables sheetTables = braroMex.braroMexCore.Classes.SheetTables.GetTableXml(CommonData.GetPath("Tablexml"));
            foreach (braroMex.braroMexCore.Classes.SheetTablesSheet s in sheetTables.Items)
            {
                if (s.SheetName == sheetName )
                {
                    return s;
                }
            }
            return null;
        }
        public static string GetSheetNameFromExtLink(string extLink)
        {
            braroMex.braroMexCore.Classes.SheetTables sheetTables = braroMex.braroMexCore.Classes.SheetTables.GetTableXml(CommonData.GetPath("Tablexml"));
            foreach (braroMex.braroMexCore.Classes.SheetTablesSheet s in sheetTables.Items)
            {
                if (s.LinkName == extLink)
                {
                    return s.SheetName;
                }
            }
            return "";
        }
        public static string GetExtLinkFromSheetName(string sheetName)
        {
            braroMex.braroMexCore.Classes.SheetTables sheetTables = braroMex.braroMexCore.Classes.SheetTables.GetTableXml(CommonData.GetPath("Tablexml"));
            foreach (braroMex.braroMexCore.Classes.SheetTablesSheet s in sheetTables.Items)
            {
                if (s.SheetName == sheetName)
                {
                    return s.LinkName;
                }
            }
            return "";
        }
        [System.Xml.Serialization.XmlElementAttribute("Sheet", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SheetTablesSheet[] Items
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
   
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class GroupSheets
    {

        private GroupSheetsSheet[] itemsField;
        public static List<string> GetDependantSheets(string selExtLink, List<GroupSheetsSheet> grpDetLst)
        {
            List<GroupSheetsSheet> overall = new List<GroupSheetsSheet>();
            if (selExtLink != "")
            {
                GroupSheetsSheet selGrpSheet = grpDetLst.Find(p => p.Name == selExtLink);
                overall.Add(selGrpSheet);
            }
            else
            {
                overall = grpDetLst;
            }

            List<string> UlockList = new List<string>();

            foreach (GroupSheetsSheet gs in overall)
            {
                if (gs != null && gs.DependantSelection != "")
                {
                    string[] dependantSheetList = Regex.Split(gs.DependantSelection, "::");
                    UlockList.AddRange(dependantSheetList.AsEnumerable().ToList());
                }
            }
         
            return UlockList;
        }
        public static List<GroupSheetsSheet> GetGroupSheetDetails()
        {
            string path = CommonData.GetPath("GroupSheet");
            XmlSerializer serializer = new XmlSerializer(typeof(braroMex.braroMexCore.Classes.GroupSheets));
            System.IO.TextReader reader = new System.IO.StreamReader(path);
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            GroupSheets t = (GroupSheets)serializer.Deserialize(XmlReader.Create(reader, settings));

            return t.Items.ToList();
        }

        public static List<string> SheetsToUnchecked(string selExtLink, List<GroupSheetsSheet> grpDetLst)
        {
            GroupSheetsSheet selGrpSheet = grpDetLst.Find(p => p.Name == selExtLink);
            List<string> unchkList = new List<string>();
            foreach (GroupSheetsSheet gs in grpDetLst)
            {
                if (selGrpSheet != null && gs.GroupName == selGrpSheet.GroupName)
                {if (gs.Name != selExtLink)
                        unchkList.Add(gs.Name);
                }
            }
            return unchkList;

        }
        public static Color GetColorForGroup(string sheetName, List<GroupSheetsSheet> grpDetLst)
        {
            Color clr = new Color() ;
            List<string> sheetList = new List<string>();
            foreach (GroupSheetsSheet gs in grpDetLst)
            {
                if (!sheetList.Contains(gs.GroupName))
                    sheetList.Add(gs.GroupName);
            }
            
            foreach (string grpName in sheetList)
            {
                foreach (GroupSheetsSheet gs in grpDetLst)
                {
                    if (gs.GroupName == grpName && gs.Name == sheetName )
                    {   if(gs.color=="1")
                            clr = Color.MistyRose;
                        if  (gs.color=="2")
                            clr = Color.Bisque;
                        if(gs.color=="3")
                            clr = Color.Beige;
                        if(gs.color=="4")
                            clr =Color.Honeydew;
                        if(gs.color=="5")
                            clr = Color.Lavender;
                        if(gs.color=="6")
                            clr = Color.AliceBlue ;
                    }
                }
            }
            return clr;
        }
        [System.Xml.Serialization.XmlElementAttribute("Sheet", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GroupSheetsSheet[] Items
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
}
