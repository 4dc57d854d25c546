using System;

namespace TaxonomyLoader
{
    /// <summary>
    /// Class Arc Role Type to Hold Arcrole Type XBRL elements with Namespace
    /// </summary>
    public static class ArcRoleType
    {

        /// <summary>
        /// domain-member
        /// </summary>
        public const string Dom_Mem = "http://xbrl.org/int/dim/arcrole/domain-member";

        /// <summary>
        /// hypercube-all
        /// </summary>
        public const string Hyc_All = "http://xbrl.org/int/dim/arcrole/all";

        /// <summary>
        /// hypercube-dimension
        /// </summary>
        public const string Hyc_Dim = "http://xbrl.org/int/dim/arcrole/hypercube-dimension";

        /// <summary>
        /// dimension-default
        /// </summary>
        public const string Dim_Def = "http://xbrl.org/int/dim/arcrole/dimension-default";

        /// <summary>
        /// dimension-domain
        /// </summary>
        public const string Dim_Dom = "http://xbrl.org/int/dim/arcrole/dimension-domain";

        /// <summary>
        /// parent-child
        /// </summary>
        public const string Par_Ch = "http://www.xbrl.org/2003/arcrole/parent-child";

        /// <summary>
        /// summation-item
        /// </summary>
        public const string Summ_It = "http://www.xbrl.org/2003/arcrole/summation-item";

        /// <summary>
        /// concept-label
        /// </summary>
        public const string Cnc_Lbl = "http://www.xbrl.org/2003/arcrole/concept-label";

    }

}
