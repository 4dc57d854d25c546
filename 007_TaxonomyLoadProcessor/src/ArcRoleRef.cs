/*
 * Describes an arcroleRef by its arcrole URI and href. It also supplies a fixed block of
 * arcroleRef elements for the five dimension arcroles (all, dimension-default, dimension-domain,
 * domain-member and hypercube-dimension), each pointing into the xbrldt-2005 schema.
 */
using System;

namespace TaxonomyLoaderProcessor
{
    public class ArcRoleRef
    {
        public string ArcroleURI { get; set; }
        public string Href { get; set; }

        public static string GetDefinitionArcRoleString()
        {
            // Returns the five elements as plain text, each followed by Environment.NewLine, with
            // no enclosing element. The xlink prefix must therefore be declared by whatever
            // element the text is placed in.
            return "<arcroleRef arcroleURI=\"http://xbrl.org/int/dim/arcrole/all\" xlink:type=\"simple\" xlink:href=\"http://www.xbrl.org/2005/xbrldt-2005.xsd#all\"/>" + Environment.NewLine +
                    "<arcroleRef arcroleURI=\"http://xbrl.org/int/dim/arcrole/dimension-default\" xlink:type=\"simple\" xlink:href=\"http://www.xbrl.org/2005/xbrldt-2005.xsd#dimension-default\"/>" + Environment.NewLine +
                    "<arcroleRef arcroleURI=\"http://xbrl.org/int/dim/arcrole/dimension-domain\" xlink:type=\"simple\" xlink:href=\"http://www.xbrl.org/2005/xbrldt-2005.xsd#dimension-domain\"/>" + Environment.NewLine +
                    "<arcroleRef arcroleURI=\"http://xbrl.org/int/dim/arcrole/domain-member\" xlink:type=\"simple\" xlink:href=\"http://www.xbrl.org/2005/xbrldt-2005.xsd#domain-member\"/>" + Environment.NewLine +
                    "<arcroleRef arcroleURI=\"http://xbrl.org/int/dim/arcrole/hypercube-dimension\" xlink:type=\"simple\" xlink:href=\"http://www.xbrl.org/2005/xbrldt-2005.xsd#hypercube-dimension\"/>" + Environment.NewLine;
        }
    }
}
