/*
 * Data holder that pairs a dimension name and a list of primary ids with a check-kind string,
 * alongside five string constants that name kinds of check.
 */
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    public class CheckTyped
    {
        public const string TotalForTyped = "TotalForTyped";
        public const string TypedForTotal = "TypedForTotal";
        public const string TypedAlternate = "TypedAlternate";
        public const string CalculateTypedTotal = "CalculateTypedTotal";
        public const string CheckAtleastOneTyped = "CheckAtleastOneTyped";
        public List<string> PrimaryIds { get; set; }
        public string DimensionName { get; set; }
        public string TypeOfCheckTyped { get; set; }
        /// <summary>
        /// PrimaryIds starts empty so ids can be added straight away; the setter can still replace
        /// it.
        /// </summary>
        public CheckTyped()
        { PrimaryIds = new List<string>(); }
    }
}
