/*
 * Names one rule and holds two ELR_Part strings, ELR_Part and ELR_Part_ToCmp, as plain properties
 * that store whatever they are given, null included.
 */
namespace braroMex.braroMexCore.Classes
{
    public class CustomRule
    {
        string ruleName;

        public string RuleName
        {
            get { return ruleName; }
            set { ruleName = value; }
        }
        string elrPart;

        public string ELR_Part
        {
            get { return elrPart; }
            set { elrPart = value; }
        }
        string elrPartToCmp;

        public string ELR_Part_ToCmp
        {
            get { return elrPartToCmp; }
            set { elrPartToCmp = value; }
        }
       
    }
}
