using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Object containing Roll forward rule
    /// </summary>
    public class RFRule
    {
        /// <summary>
        /// Roll forward rule id. D123
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Change Ids asscoicated with Roll forward rule
        /// </summary>
        public List<string> ChangeIds { get; set; }

        public RFRule() { ChangeIds = new List<string>(); }

        /// <summary>
        /// Reads the roll forward xml.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="busRuleEle">The bus rule ele.</param>
        /// <returns></returns>
        public static List<RFRule> ReadRollForwardXml(string path,BusinessRules busRuleEle)
        {
            List<RFRule> lstRf = new List<RFRule>();
            XDocument xDoc = XDocument.Load(path);

            foreach (XElement ele in xDoc.Root.Elements("RF"))
            {
                if (ele.Attribute("RFId").Value == busRuleEle.ruleId)
                {
                    RFRule rfRule = new RFRule();
                    rfRule.Id = ele.Attribute("Id").Value;

                    foreach (var change in ele.Elements("Change"))
                        rfRule.ChangeIds.Add(change.Attribute("Id").Value);

                    lstRf.Add(rfRule);
                    break;
                }
            }
            return lstRf;
        }
    }
}
