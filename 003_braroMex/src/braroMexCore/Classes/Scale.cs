/*
 * Loads the scale list from the XML document that CommonData.GetXml returns for "Scale". Each
 * Scale element under the root becomes a ScaleDetails holding its Id, Label and Multiplier
 * attributes as plain strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace braroMex.braroMexCore.Classes
{
   public class ScaleDetails
    {
       public string ScaleID { get; set; }
       public string ScaleLabel { get; set; }
       public string ScaleMultiplier { get; set; }

       public static List<ScaleDetails> GetScales()
       {
           XDocument xml;
           xml = CommonData.GetXml("Scale");
           List<XElement> xelelist = (from xele in xml.Root.Elements("Scale") select xele).ToList();
           List<ScaleDetails> sdlst = null;

           sdlst = new List<ScaleDetails>();


           foreach (XElement xele in xelelist)
           {
               ScaleDetails sd = new ScaleDetails();
               // Every Scale element needs all three attributes, because a missing one makes
               // Attribute return null and reading Value then throws.
               sd.ScaleID = xele.Attribute("Id").Value;
               sd.ScaleLabel = xele.Attribute("Label").Value;
               sd.ScaleMultiplier = xele.Attribute("Multiplier").Value;
               sdlst.Add(sd);
           }

           return sdlst;
       }
    }
}
