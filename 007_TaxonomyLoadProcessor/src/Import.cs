/*
 * Builds the xsd:import elements of a schema as text, one per Import entry, then adds three
 * standard imports: the dimensions schema and the numeric and non-numeric type registries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TaxonomyLoaderProcessor
{
    public class Import
    {
        /// <summary>
        /// ImpNs becomes the namespace attribute, and ImpSchLoc supplies the schemaLocation.
        /// </summary>
        public string ImpNs { get; set; }
        public string ImpSchLoc { get; set; }
        public static string GetImportString(List<Import> imports)
        {
            StringBuilder importStr = new StringBuilder();
            foreach (Import imp in imports)
            {
                importStr.Append("<xsd:import namespace=\"");
                importStr.Append(imp.ImpNs);
                importStr.Append("\" schemaLocation=\"");
                // A location beginning with http is kept as it is. Otherwise the last
                // slash-separated segment is used as a key into
                // TaxonomyLoading.SchemaNameRelPaths: a location ending in /core/x.xsd looks up
                // x.xsd, and the mapped value is written when the key exists.
                if (imp.ImpSchLoc.StartsWith("http"))
                {
                    importStr.Append(imp.ImpSchLoc);
                }
                else
                {
                    string[] Splits = imp.ImpSchLoc.Split('/');
                    string fn = Splits[Splits.Length - 1];
                    if (TaxonomyLoading.SchemaNameRelPaths.ContainsKey(fn))
                        importStr.Append(TaxonomyLoading.SchemaNameRelPaths[fn]);
                    else
                        importStr.Append(imp.ImpSchLoc);
                }
                importStr.Append("\"/>");
                importStr.Append(System.Environment.NewLine);
               
            }
            string impStr = importStr.ToString();
            string impStr2 = "<xsd:import namespace=\"http://xbrl.org/2005/xbrldt\" schemaLocation=\"http://www.xbrl.org/2005/xbrldt-2005.xsd\"/>" + System.Environment.NewLine;
            string impNumStr = "<xsd:import namespace=\"http://www.xbrl.org/dtr/type/numeric\" schemaLocation=\"http://www.xbrl.org/dtr/type/numeric-2009-12-16.xsd\"/>" + System.Environment.NewLine;
            string impNonNumStr = "<xsd:import namespace=\"http://www.xbrl.org/dtr/type/non-numeric\" schemaLocation=\"http://www.xbrl.org/dtr/type/nonNumeric-2009-12-16.xsd\"/>" + System.Environment.NewLine;
            // Each standard import is skipped only if the identical line, trailing newline
            // included, was already produced above. The check compares text, not namespaces.
            if (!impStr.Contains(impStr2))
                impStr = impStr + impStr2;
            if (!impStr.Contains(impNumStr))
                impStr = impStr + impNumStr;
            if (!impStr.Contains(impNonNumStr))
                impStr = impStr + impNonNumStr;
            return impStr;
        }
    }
   
    
}
