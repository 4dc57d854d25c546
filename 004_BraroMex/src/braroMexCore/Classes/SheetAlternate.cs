using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// One Sheet entry from SheetAlternate.xml, holding an optional skip condition and its ElrPart
    /// values in document order.
    /// </summary>
    internal class SheetAlternate : IDisposable
    {
        #region Variables
        /// <summary>
        /// skipCondition attribute value of the Element
        /// </summary>
        string skipcondition;

        /// <summary>
        /// Alternate Sheets of the element
        /// </summary>
        List<string> alternateSheets;
        #endregion

        #region Properties
        /// <summary>
        /// skipCondition attribute value of the Element
        /// </summary>
        public string SkipCondition
        {
            get { return skipcondition; }
            set { skipcondition = value; }
        }
        /// <summary>
        /// Alternate Sheets of the element
        /// </summary>
        public List<string> AlternateSheets
        {
            get { return alternateSheets; }
            set { alternateSheets = value; }
        }
        #endregion

        #region Methods

        #region Functional Methods
        /// <summary>
        /// Method to get the list of Alternate sheets from SheetAlternate.xml file
        /// </summary>
        /// <returns>List of Alternate sheets</returns>
        public static List<SheetAlternate> GetAlternateSheets()
        {
            List<SheetAlternate> sheetAlternates = new List<SheetAlternate>();
            // Load throws if the file is missing or is not well-formed XML. Nothing is caught, so
            // the caller gets the exception and no partial list.
            XDocument filtXDoc = XDocument.Load
                                    ((CommonData.FolderSettingsPath + @"\SheetAlternate.xml"));
            foreach (XElement sheetelm in filtXDoc.Root.Elements("Sheet"))
            {
                SheetAlternate sheetAlternate = new SheetAlternate();

                // SkipCondition is optional. When it is absent the property stays null.
                if (sheetelm.Attribute("SkipCondition") != null)
                {
                    sheetAlternate.SkipCondition = sheetelm.Attribute("SkipCondition").Value;
                }

                foreach (XElement alterelm in sheetelm.Elements("Alternate"))
                {
                    // Each Alternate needs an ElrPart attribute. Without one, Attribute returns
                    // null and reading Value throws, which ends the whole load.
                    sheetAlternate.AlternateSheets.Add(
                        alterelm.Attribute("ElrPart").Value
                        );
                }

                // A Sheet with no Alternate children is still added, with an empty list.
                sheetAlternates.Add(sheetAlternate);
            }
            return sheetAlternates;
        }
        #endregion

        #region Utility Methods
        public SheetAlternate()
        {
            AlternateSheets = new List<string>();
        }

        /// <summary>
        /// Only drops the list reference. Afterwards AlternateSheets is null, so calling Add on it
        /// throws.
        /// </summary>
        public void Dispose()
        {
            AlternateSheets = null;
        }
        #endregion
        #endregion
    }
}
