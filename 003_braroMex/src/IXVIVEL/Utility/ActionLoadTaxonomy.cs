/*
 * Joins the configured taxonomy and table XML paths to the application startup path, loads the
 * table XML into the shared DataStructure state, and turns that table's sheets into extended link
 * entries. GetAllExtendedLinks reads only DataStructure.TableXMLObject, so it returns an empty
 * list until the table XML has been loaded.
 */
using System.Collections.Generic;
using System.IO;
using braroMex.IXVIVEL.Classes;
using System.Xml.Serialization;

namespace braroMex.IXVIVEL.Utility
{
    public static class ActionLoadTaxonomy
    {
        public static void LoadTaxonomyAndTableXMLObject()
        {
            // When no path object is set, nothing is loaded and the earlier DataStructure values
            // stay as they were.
            if (DataStructure.TaxonomyTableXMLPathObject != null)
            {
                string tempFolderPathTaxonomy = Path.GetFullPath(DataStructure.TaxonomyTableXMLPathObject.TaxonomyPath);
                // The startup path and the stored path are joined by plain string concatenation,
                // so any separator between them must already be in one of the two strings.
                string taxonomyPath = CommonUtil.GetApplicationStartupPath() + DataStructure.TaxonomyTableXMLPathObject.TaxonomyPath;
                string tableXMLPath = CommonUtil.GetApplicationStartupPath() + DataStructure.TaxonomyTableXMLPathObject.TableXMLPath;

                DataStructure.TableXMLObject = ActionXMLSerializer<TableXML>.Load(tableXMLPath, null);
                DataStructure.TaxonomySelectedFilePath = taxonomyPath;
                DataStructure.TableXMLFilePath = tableXMLPath;
                tempFolderPathTaxonomy = null;
                taxonomyPath = null;
                tableXMLPath = null;
            }
        }

        public static List<ExtendedLinkSource> GetAllExtendedLinks()
        {
            List<ExtendedLinkSource> returnData = new List<ExtendedLinkSource>();
            if (DataStructure.TableXMLObject != null && DataStructure.TableXMLObject.Items != null && DataStructure.TableXMLObject.Items.Count > 0)
            {
                // The foreach casts each item to TablesSheet. Sheets without both a link name and
                // a sheet name are skipped, so the result keeps the table order of the sheets that
                // have both.
                foreach (TablesSheet obj in DataStructure.TableXMLObject.Items)
                {
                    if (!string.IsNullOrEmpty(obj.LinkName) && !string.IsNullOrEmpty(obj.SheetName))
                    {
                        ExtendedLinkSource linkObj = new ExtendedLinkSource();
                        linkObj.ExtendedLinkID = obj.LinkName;
                        linkObj.SheetName = obj.SheetName;
                        linkObj.SheetDetails = obj;
                        returnData.Add(linkObj);
                    }
                }
            }
            return returnData;
        }
    }
}
