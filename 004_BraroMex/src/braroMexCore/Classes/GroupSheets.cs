#pragma warning disable 1591

namespace braroMex.braroMexCore.Classes {
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class GroupSheets {
        
        private GroupSheetsSheet[] itemsField;

        public static List<string> GetDependantSheets(string selExtLink, List<GroupSheetsSheet> grpDetLst)
        {
            List<GroupSheetsSheet> tempgrpLst = new List<GroupSheetsSheet>();
            if (selExtLink != "")
            {
                var selSheetGroups = grpDetLst.Find(p => p.Name == selExtLink);
                tempgrpLst.Add(selSheetGroups);
            }
            else
            {
                tempgrpLst = grpDetLst;
            }
           
            var retList = new List<string>();
            
            foreach (var selSheetGroups in tempgrpLst)
            {
                if (selSheetGroups != null && selSheetGroups.DependantSelection != "" )
                {
                    string[] dependantSheetArr = Regex.Split(selSheetGroups.DependantSelection, "::");
                    retList.AddRange(dependantSheetArr.ToList());
                }
                
            }       
            return retList;
        }

        public static List<GroupSheetsSheet> GetGroupSheetDetails()
        {
            string path = AppCommon.CommonData.GetPath("GroupSheet");
            System.Xml.Serialization.XmlSerializer xmlSerializeragt = new System.Xml.Serialization.XmlSerializer(typeof(GroupSheets));
            System.IO.TextReader reader = null;

            try
            {
                reader = new System.IO.StreamReader(path);
                var grpSheetObj = xmlSerializeragt.Deserialize(reader) as GroupSheets;
                return grpSheetObj.Items.ToList();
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

        public static List<string> SheetsToUnchecked(string selExtLink, List<GroupSheetsSheet> grpDetLst)
        {
            var selSheetGroups = grpDetLst.Find(p => p.Name == selExtLink);
            List<string> retList = new List<string>();
            foreach (var list in grpDetLst)
            {
                if (selSheetGroups != null)
                {
                    if (list.GroupName == selSheetGroups.GroupName)
                    {
                        if (list.Name != selExtLink)
                        {
                        retList.Add(list.Name);
                        }
                    }
                }
                
            }
            return retList;
        }

        public static System.Drawing.Color GetColorForGroup(string sheetName, List<GroupSheetsSheet> grpDetLst)
        {
            System.Drawing.Color retColor = new System.Drawing.Color();
            List<string> grpList = new List<string>();
            foreach (var groupName in grpDetLst)
            {
                if(!grpList.Contains(groupName.GroupName))
                {
                    grpList.Add(groupName.GroupName);
                }
                
            }
            foreach (var grp in grpList)
            {
                foreach (var list in grpDetLst)
                {
                    if (list.GroupName == grp && list.Name == sheetName)
                    {
                        if (list.color == "1")
                        {
                            retColor = System.Drawing.Color.MistyRose;
                        }

                        if (list.color == "2")
                        {
                            retColor = System.Drawing.Color.Bisque;
                        }
                        if (list.color == "3")
                        {
                            retColor = System.Drawing.Color.Beige;
                        }
                        if (list.color == "4")
                        {
                            retColor = System.Drawing.Color.Honeydew;
                        }
                        if (list.color == "5")
                        {
                            retColor = System.Drawing.Color.Lavender;
                        }
                        if (list.color == "6")
                        {
                            retColor = System.Drawing.Color.AliceBlue;
                        }
                    }

                }
            }
            return retColor;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Sheet", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GroupSheetsSheet[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
}
