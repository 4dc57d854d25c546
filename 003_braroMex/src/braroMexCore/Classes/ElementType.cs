/*
 * Names the five element kinds that are stored as ElType values and returns them as a list in a
 * fixed order. GetElementTypes builds a new list on every call, so callers may change the list
 * freely.
 */
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    public static class ElementType 
    {
        public const string PrimaryElement = "PrimaryElement";
        public const string AbstractPrimaryElement = "AbstractPrimaryElement";
        public const string HypercubeElement = "HypercubeElement";
        public const string DimensionElement = "DimensionElement";
        public const string DomainElement = "DomainElement";

        public static List<string> GetElementTypes()
        {
            List<string> elTypes = new List<string>() { PrimaryElement, AbstractPrimaryElement, HypercubeElement, DimensionElement, DomainElement };
            return elTypes;
        }
    }
}
