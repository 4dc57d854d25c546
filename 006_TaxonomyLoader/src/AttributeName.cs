using System;

namespace TaxonomyLoader
{
    /// <summary>
    /// Class XML Attribute Name to Hold XML Attribute Name with Namespace
    /// </summary>
    public static class AttributeName
    {
    
        /// <summary>
        /// HREF Attribute NS
        /// </summary>
        public const string hrefNs = "http://www.w3.org/1999/xlink";

        /// <summary>
        /// HREF Attribute 
        /// </summary>
        public const string href = "href";

        /// <summary>
        /// label Attribute NS
        /// </summary>
        public const string labelNs = "http://www.w3.org/1999/xlink";

        /// <summary>
        /// label Attribute 
        /// </summary>
        public const string label = "label";

        /// <summary>
        /// period type attribute NS
        /// </summary>
        public const string periodTypeNs = "http://www.xbrl.org/2003/instance";

        /// <summary>
        /// period type attribute
        /// </summary>
        public const string periodType = "periodType";


        /// <summary>
        /// balance type attribute NS
        /// </summary>
        public const string balanceNs = "http://www.xbrl.org/2003/instance";

        /// <summary>
        /// balance type attribute
        /// </summary>
        public const string balance = "balance";

        /// <summary>
        /// typedDomainRef attribute NS
        /// </summary>
        public const string typedDomainRefNs = "http://xbrl.org/2005/xbrldt";

        /// <summary>
        /// typedDomainRef attribute
        /// </summary>
        public const string typedDomainRef = "typedDomainRef";


        /// <summary>
        /// arcrole attribute NS
        /// </summary>
        public const string arcroleNs = "http://www.w3.org/1999/xlink";

        /// <summary>
        /// arcrole attribute
        /// </summary>
        public const string arcrole = "arcrole";

        /// <summary>
        /// from Attribute NS
        /// </summary>
        public const string fromNs = "http://www.w3.org/1999/xlink";

        /// <summary>
        /// from attribute
        /// </summary>
        public const string from = "from";

        /// <summary>
        /// to attribute NS
        /// </summary>
        public const string toNs = "http://www.w3.org/1999/xlink";

        /// <summary>
        ///  to attribute
        /// </summary>
        public const string to = "to";

        /// <summary>
        /// title attribute NS
        /// </summary>
        public const string titleNs = "http://www.w3.org/1999/xlink";

        /// <summary>
        /// title
        /// </summary>
        public const string title = "title";

        /// <summary>
        /// show attribute NS
        /// </summary>
        public const string showNs = "http://www.w3.org/1999/xlink";

        /// <summary>
        /// show
        /// </summary>
        public const string show = "show";


        /// <summary>
        /// context Element attrib NS
        /// </summary>
        public const string contextElementNs = "http://xbrl.org/2005/xbrldt";

        /// <summary>
        /// context Element attrib
        /// </summary>
        public const string contextElement = "contextElement";

        /// <summary>
        /// closed attrib NS
        /// </summary>
        public const string closedNs = "http://xbrl.org/2005/xbrldt";

        /// <summary>
        /// closed attrib
        /// </summary>
        public const string closed = "closed";



        /// <summary>
        /// role attribute NS
        /// </summary>
        public const string roleNs = "http://www.w3.org/1999/xlink";

        /// <summary>
        /// role attribute
        /// </summary>
        public const string role = "role";

        /// <summary>
        /// context id attribute
        /// </summary>
        public const string contextId = "id";

        /// <summary>
        /// identifier scheme attribute
        /// </summary>
        public const string identifierschema = "scheme";

        /// <summary>
        /// explicit member dimension attribute
        /// </summary>
        public const string expdimension = "dimension";


        /// <summary>
        /// attribute href of linkbase reference 
        /// </summary>
        public const string schemahref = "xlink:href";

    }

}
