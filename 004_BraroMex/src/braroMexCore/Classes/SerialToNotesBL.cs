using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The serial-to-notes links of an imported workbook (its SerialNote xml: &lt;Sheet ELR&gt;&lt;Element Id LabelRole&gt;text),
    /// by ELR; the #SERIAL# column of a sheet's layouts shown again with the texts kept for them
    /// </summary>
    internal class SerialToNotesBL
    {
        #region Methods

        /// <summary>
        /// The primary elements of an extended link that carry a serial-to-note text (SerialNote)
        /// </summary>
        public List<PrimaryElement> ReadSerialToNote(XDocument serialXmlDoc, string extendedLink)
        {
            List<PrimaryElement> eles = new List<PrimaryElement>();
            if (serialXmlDoc == null || serialXmlDoc.Root == null || string.IsNullOrEmpty(extendedLink))
                return eles;
            // A sheet element matches on either the full extended link or its ElrPart form.
            foreach (XElement sheet in serialXmlDoc.Root.Elements().Where(s => (string)s.Attribute("ELR") == extendedLink || (string)s.Attribute("ELR") == extendedLink.ElrPart()))
            {
                foreach (XElement el in sheet.Elements())
                {
                    PrimaryElement pri = new PrimaryElement();
                    // Missing attributes become empty strings, never null.
                    pri.ElHref = (string)el.Attribute("Id") ?? string.Empty;
                    pri.LabelRole = (string)el.Attribute("LabelRole") ?? string.Empty;
                    // Value joins the text of all descendants of the element.
                    pri.SerialNote = el.Value;
                    eles.Add(pri);
                }
            }
            return eles;
        }

        /// <summary>
        /// Adds the #SERIAL# placeholder to the layouts of the sheet that show line items without it and puts back the texts
        /// kept in MAINSHEET (as the task pane's Show Serial does); onEdit: only the layouts that have texts kept. True when a
        /// layout got the column (the caller reads the layouts again)
        /// </summary>
        public bool ShowSerialToNote(Worksheet ws, bool onEdit)
        {
            // The returned flag tells the caller to read the layouts again.
            return PlaceholderColumns.Show(ws, PlaceholderIdentifier.Serial, onEdit);
        }

        #endregion
    }
}
