using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace braroMex.braroMexCore.Classes
{
    public class ScaleDetails
    {
        public string ScaleID { get; set; }
        public string ScaleLabel { get; set; }
        public string ScaleMultiplier { get; set; }

        //Get list of Scales from the static scale file
        public static List<ScaleDetails> GetScales()
        {
            //Step 1: fetch the Xml document containing Scales
            XDocument xScale = CommonData.GetXml("Scale");

            //Get All the Scale from XMl which is returned
            var xUnits = from xele in xScale.Root.Elements("Scale") select xele;
            List<XElement> allUnits = xUnits.ToList();
            //list is a collection of type ScaleDetails.
            List<ScaleDetails> list = null; ;
            //Dynamically create list instance.
            list = new List<ScaleDetails>();
            //Looping through all the "Scale" element

            //Load each scale
            foreach (XElement xU in allUnits)
            {
                ScaleDetails sc = new ScaleDetails();

                // A Scale element missing Id, Label or Multiplier makes Attribute return null and
                // Value throw, so one bad entry stops the whole load.
                sc.ScaleID = xU.Attribute("Id").Value;

                sc.ScaleLabel = xU.Attribute("Label").Value;
                // Multiplier stays as raw attribute text and is not parsed here.
                sc.ScaleMultiplier = xU.Attribute("Multiplier").Value;
                list.Add(sc);
            }//Foeach end

            // Order follows the file, and a file with no Scale elements gives an empty list, not
            // null.
            return list;
        }//End function
    }
}
