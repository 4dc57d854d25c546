using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// One entry of the "Units" XML. Going by the inline comments, CurrencyType 0 is pure, 1
    /// currency, 2 shares and 3 per share.
    /// </summary>
    public class Unit
    {
        /// <summary>
        /// Structure of the Unit class 
        ///<Unit Id="iso4217_BGN" Label="Bulgarian lev" CurrencyType="1">
        ///    <UnitDetail>
        ///      <Unit>iso4217:BGN</Unit>
        ///    </UnitDetail>
        ///  </Unit>
        ///  <Unit Id="iso4217_CAD" Label="Canadian dollar" CurrencyType="1">
        ///    <UnitDetail>
        ///      <Numerator>iso4217:CAD</Numerator>
        ///      <Denominator>000000000</Denominator>
        ///    </UnitDetail>
        ///  </Unit>
        //To use these variable from anywhere....
        public string UnitID { get; set; }
        public string UnitLabel { get; set; }
        public string UnitNumerator { get; set; }
        public string UnitDenominator { get; set; }
        public int CurrencyType { get; set; }
        
        //Get list of all the units
        public static List<Unit> GetUnits(bool getPure, bool getCurrency, bool getShare, bool getPerShare)
        {
            //Step 1: fetch the Xml document containing Units
            XDocument xContexts = CommonData.GetXml("Units");

            //Get All the Unit from XMl which is returned
            var xUnits = from xele in xContexts.Root.Elements("Unit") select xele;
            List<XElement> allUnits = xUnits.ToList();
            //list is a collection of un type Unot.
            List<Unit> list = null; ;
            //Dynamically create list instance.
            list = new List<Unit>();
            //Looping through all the "Unit" element

            //Load the Ufor each unit
            foreach (XElement xU in allUnits)
            {
                //See the currency type
                if ((Convert.ToInt32(xU.Attribute("CurrencyType").Value) == 0) && (getPure == false))//Pure
                    continue;
                // A false flag drops units of that type. A CurrencyType outside 0 to 3 is never
                // filtered out. A missing or non-numeric CurrencyType attribute throws.
                if ((Convert.ToInt32(xU.Attribute("CurrencyType").Value) == 1) && (getCurrency == false))//Currency
                    continue;

                if ((Convert.ToInt32(xU.Attribute("CurrencyType").Value) == 2) && (getShare == false))//Shares
                    continue;
                if ((Convert.ToInt32(xU.Attribute("CurrencyType").Value) == 3) && (getPerShare == false))//Per share
                    continue;

                Unit un = new Unit();
                un.UnitID = (xU.Attribute("Id").Value);
                un.UnitLabel = xU.Attribute("Label").Value;
                un.CurrencyType = Convert.ToInt32(xU.Attribute("CurrencyType").Value);

                //If we have no <numarator> tag then Unit dis not havve detail elemtn so the unig value should be defined directly  <UnitDetail>
                var check = xU.Element("UnitDetail").Element("Numerator");
                // Without a Numerator, the whole text of UnitDetail becomes the numerator (for
                // example "iso4217:BGN" from the nested Unit element), and UnitDenominator stays
                // null.
                if (check == null)
                    un.UnitNumerator = xU.Element("UnitDetail").Value;
                else
                {
                    //if there is a Denominator then save that
                    un.UnitNumerator = xU.Element("UnitDetail").Element("Numerator").Value;
                    // Once a Numerator is present, a Denominator element is required. If it is
                    // missing, this line throws.
                    un.UnitDenominator = xU.Element("UnitDetail").Element("Denominator").Value;
                }

                list.Add(un);
            }//Foeach end

            return list;
        }//End function

        // Get an instance unit from the Unit    
        public static TaxonomyLoader.InstanceUnit GetInstanceUnit(Unit un)
        {
            TaxonomyLoader.InstanceUnit il = new TaxonomyLoader.InstanceUnit();
            il.Id = un.UnitID;

            // A null or empty denominator gives a single Measure. Otherwise the unit is written as
            // a numerator/denominator pair.
            if ((un.UnitDenominator != null) && (un.UnitDenominator != "")) //Share/perShares
            {
                il.UnitNumerator = un.UnitNumerator;
                il.UnitDenominator = un.UnitDenominator;
            }
            else
                il.Measure = un.UnitNumerator;

            return il;
        }//End function

    }
}
