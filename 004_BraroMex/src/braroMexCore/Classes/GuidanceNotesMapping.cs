/*
 * Reads guidance-note mappings from the GuidanceNotesMapping XML and looks up the file name of a
 * note. getMappingDetails turns each GuidanceNote element under the root into an instance of this
 * class. GetFileName searches that list for a given element id, ELR code and label role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
namespace braroMex.braroMexCore.Classes
{
    public class GuidanceNotesMapping
    {
        string _ElementId;
        string _ELRCode;
        string _FileName;
        string _LabelRole;
        /// <summary>
        /// EntryPoint is not filled by getMappingDetails and stays null on loaded entries.
        /// </summary>
        string _EntryPoint;

        
        public string ElementId
        {
            get { return _ElementId; }
            set { _ElementId = value; }
        }
        public string ELRCode
        {
            get { return _ELRCode; }
            set { _ELRCode = value; }
        }
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        public string LabelRole
        {
            get { return _LabelRole; }
            set { _LabelRole = value; }
        }
        public string EntryPoint
        {
            get { return _EntryPoint; }
            set { _EntryPoint = value; }
        }
        /// <summary>
        /// Only direct GuidanceNote children of the root are read; a missing ElementID, ELRCode,
        /// FileName or LabelRole attribute makes .Value throw a NullReferenceException.
        /// </summary>
        public List<GuidanceNotesMapping> getMappingDetails()
        {
            var docs = CommonData.GetXml("GuidanceNotesMapping");


            List<XElement> eles = (from xele in docs.Root.Elements("GuidanceNote")
                                  select xele).ToList();
            List<GuidanceNotesMapping> ga = new List<GuidanceNotesMapping>();

            foreach (var xele in eles)
            {
                ga.Add(new GuidanceNotesMapping { ElementId = xele.Attribute("ElementID").Value,
                                                    ELRCode = xele.Attribute("ELRCode").Value,
                                                    FileName = xele.Attribute("FileName").Value,
                                                    LabelRole = xele.Attribute("LabelRole").Value 
                    });
            }
            return ga;
        }
        public string GetFileName(string ElementId, string ELRCode, string LabelRole)
        {
            // getMappingDetails is called again on every lookup, so each call rebuilds the whole
            // list.
            GuidanceNotesMapping gnotes = new GuidanceNotesMapping();
            List<GuidanceNotesMapping> gnotelist = gnotes.getMappingDetails();
            foreach (GuidanceNotesMapping gnote in gnotelist)
            {
                // The element id must match exactly, while the stored ELR code and label role only
                // need to contain the given values; e.g. a stored role "standard label" matches a
                // query of "label". The first match in document order wins.
                if (string.Equals(gnote.ElementId, ElementId) &&
                    gnote.ELRCode.Contains(ELRCode) &&
                    gnote.LabelRole.Contains(LabelRole))
                {
                    return gnote.FileName;
                }
            }
            // Null means no mapping matched all three values.
            return null;
        }
    }
}
