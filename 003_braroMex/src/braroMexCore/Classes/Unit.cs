/*
 * Reads unit definitions from the "Units" XML document, filters them by currency type and converts
 * a chosen Unit into an InstanceUnit. GetUnits fills each Unit's numerator and denominator from
 * its UnitDetail child. GetInstanceUnit then maps a unit with no denominator to a single Measure,
 * and any other unit to a numerator/denominator pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    public class Unit
    {
       public string UnitID { get; set; }
       public string UnitLabel { get; set; }
       public string UnitNumerator { get; set; }
       public string UnitDenominator { get; set; }
       public int CurrencyType { get; set; }


        public static List<Unit> GetUnits(bool getPure,bool getCurrency,bool getShare,bool getPerShare)
        {
                XDocument xml;
                xml = CommonData.GetXml("Units");
                List<XElement> xelelist = (from xele in xml.Root.Elements("Unit") select xele).ToList();
                List<Unit> unlst = null;

                unlst = new List<Unit>();


                foreach (XElement xele in xelelist)
                {
                    // CurrencyType values 0 to 3 are each dropped when the matching flag is false.
                    // For example, GetUnits(false, true, false, false) keeps only type 1 units.
                    // Any other number is never filtered out, and a non-numeric value makes
                    // Convert.ToInt32 throw.
                    if (Convert.ToInt32(xele.Attribute("CurrencyType").Value) == 0 && getPure == false)
                        continue;
                    if (Convert.ToInt32(xele.Attribute("CurrencyType").Value) == 1 && getCurrency == false)
                        continue;
                    if (Convert.ToInt32(xele.Attribute("CurrencyType").Value) == 2 && getShare == false)
                        continue;
                    if (Convert.ToInt32(xele.Attribute("CurrencyType").Value) == 3 && getPerShare == false)
                        continue;

                    Unit un = new Unit();
                    un.UnitID = xele.Attribute("Id").Value;
                    un.UnitLabel = xele.Attribute("Label").Value;
                    un.CurrencyType = Convert.ToInt32(xele.Attribute("CurrencyType").Value);
                    // A UnitDetail without a Numerator child is a simple unit, so its whole text
                    // becomes the numerator and UnitDenominator stays null. Otherwise both the
                    // Numerator and Denominator children are read. A missing UnitDetail element
                    // throws here.
                    XElement t = xele.Element("UnitDetail").Element("Numerator");
                    if (t == null)
                        un.UnitNumerator = xele.Element("UnitDetail").Value;
                    else
                    {
                        un.UnitNumerator = xele.Element("UnitDetail").Element("Numerator").Value;
                        un.UnitDenominator = xele.Element("UnitDetail").Element("Denominator").Value;
                    }                   
                    unlst.Add(un);
                }

                return unlst;

        }

        public static InstanceUnit GetInstanceUnit(Unit un)
        {
            InstanceUnit il= new InstanceUnit();
            il.Id = un.UnitID;
            // A null or empty denominator, as the simple branch of GetUnits leaves it, sets only
            // Measure and leaves the numerator/denominator fields unset.
            if (un.UnitDenominator == null || un.UnitDenominator=="")
            {
                il.Measure = un.UnitNumerator;
            }
            else
            {
                il.UnitNumerator = un.UnitNumerator;
                il.UnitDenominator = un.UnitDenominator;
            }
            return il;
        }
    }
}
