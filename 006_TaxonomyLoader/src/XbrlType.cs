using System;
using System.Collections.Generic;

namespace TaxonomyLoader
{
    /// <summary>
    /// Decisions on element data types. A type is written as "namespace:localName"
    /// (e.g. "http://www.xbrl.org/2003/instance:monetaryItemType"), as XsdElement.Type gives it.
    /// </summary>
    public static class XbrlType
    {
        #region Namespaces

        /// <summary>
        /// Types are matched by exact namespace text, so a namespace written with a trailing slash
        /// or in another case is not recognised.
        /// </summary>
        public const string XbrliNamespace = "http://www.xbrl.org/2003/instance";
        public const string XmlSchemaNamespace = "http://www.w3.org/2001/XMLSchema";
        public const string DtrTypeNamespace = "http://www.xbrl.org/dtr/type/";

        /// <summary>
        /// The sets hold names with "ItemType" removed (see BaseName). The comparer ignores case,
        /// so "Monetary" also matches "monetary".
        /// </summary>
        private static readonly HashSet<string> numericTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "decimal", "float", "double", "integer", "nonPositiveInteger", "negativeInteger", "long", "int", "short", "byte",
            "nonNegativeInteger", "unsignedLong", "unsignedInt", "unsignedShort", "unsignedByte", "positiveInteger",
            "monetary", "shares", "pure", "fraction", "perShare", "percent"
        };

        private static readonly HashSet<string> stringTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "string", "normalizedString", "token", "language", "Name", "NCName", "anyURI", "QName",
            "textBlock", "escaped", "domain"
        };

        private static readonly HashSet<string> otherXbrliTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "boolean", "hexBinary", "base64Binary", "duration", "dateTime", "time", "date", "gYearMonth", "gYear",
            "gMonthDay", "gDay", "gMonth"
        };

        #endregion

        #region Methods

        /// <summary>
        /// A type the tool formats by itself: an XBRL 2.1 item type, an XML Schema built-in type or a type of the XBRL Data Type Registry.
        /// Any other type is a taxonomy's own and is resolved through its restriction (GetSimpleRestrictionForType).
        /// </summary>
        public static bool IsKnownXbrlType(string type)
        {
            string ns, name;
            if (!Split(type, out ns, out name))
                return false;
            // Any XML Schema or registry type counts as known, whatever its local name.
            if (ns == XmlSchemaNamespace || ns.StartsWith(DtrTypeNamespace))
                return true;
            // In the xbrli namespace, only names ending in "ItemType" count. For example,
            // "monetaryItemType" reduces to "monetary", which is in numericTypes.
            if (ns != XbrliNamespace || !name.EndsWith("ItemType"))
                return false;
            string core = BaseName(name);
            return numericTypes.Contains(core) || stringTypes.Contains(core) || otherXbrliTypes.Contains(core);
        }

        /// <summary>
        /// A text-valued type (no unit, no scale, shown as text)
        /// </summary>
        public static bool IsStringType(string type)
        {
            string ns, name;
            if (!Split(type, out ns, out name))
                return false;
            // The namespace is not checked here, so a taxonomy's own type with a listed name such
            // as "stringItemType" also counts as text.
            return stringTypes.Contains(BaseName(name));
        }

        /// <summary>
        /// A number-valued type (takes a unit and decimals)
        /// </summary>
        public static bool IsNumericType(string type)
        {
            string ns, name;
            if (!Split(type, out ns, out name))
                return false;
            return numericTypes.Contains(BaseName(name));
        }

        /// <summary>
        /// The type itself when known, otherwise the first known type it is derived from in the loaded taxonomy
        /// </summary>
        public static string GetKnownBaseType(string type)
        {
            string ns, name;
            string current = type;
            // The cap of 20 steps ends the walk on a derivation chain that loops back on itself. A
            // null type returns null. A chain that never reaches a known type returns the last
            // type reached.
            for (int depth = 0; depth < 20 && current != null && !IsKnownXbrlType(current); depth++)
            {
                if (!Split(current, out ns, out name))
                    break;
                string baseType = current;
                // The walk stops once no restriction is found and the base type did not move.
                // Otherwise the same type would be tried again on every step.
                if (GetSimpleRestrictionForType(name, ns, ref baseType) == null && baseType == current)
                    break;
                current = baseType;
            }
            return current;
        }

        /// <summary>
        /// The restriction of the taxonomy type named typeName in the schema of namespace ns, or null (the workbook's
        /// taxonomy, else the one the filing-information screen loaded, _DTS2). type is set to the type it is derived from
        /// (followed up to a known type).
        /// </summary>
        public static SimpleRestriction GetSimpleRestrictionForType(string typeName, string ns, ref string type)
        {
            // The workbook's taxonomy (_DTS) takes priority. _DTS2 is used only while _DTS is
            // null.
            if ((TaxonomyManaging._DTS ?? TaxonomyManaging._DTS2) == null || (TaxonomyManaging._DTS ?? TaxonomyManaging._DTS2).XsdSchemas == null)
                return null;
            foreach (XsdSchema xsd in (TaxonomyManaging._DTS ?? TaxonomyManaging._DTS2).XsdSchemas)
            {
                if (xsd.TargetNamespace != ns)
                    continue;
                // Complex types are searched before simple types. The first name match in the
                // first schema with that namespace wins.
                foreach (ComplexTypeSimpleContent ct in xsd.ComplexTypes)
                {
                    if (ct.Name == typeName)
                        return Restricted(ct.Restriction, ct.BaseType, ref type);
                }
                foreach (SimpleType st in xsd.SimpleTypes)
                {
                    if (st.Name == typeName)
                        return Restricted(st.Restriction, st.BaseType, ref type);
                }
            }
            return null;
        }

        /// <summary>
        /// As GetSimpleRestrictionForType, for a type whose taxonomy is named by its namespace or by its schema's prefix
        /// </summary>
        public static SimpleRestriction GetSimpleRestrictionForType2(string typeName, string taxRef, ref string type)
        {
            if ((TaxonomyManaging._DTS ?? TaxonomyManaging._DTS2) == null || (TaxonomyManaging._DTS ?? TaxonomyManaging._DTS2).XsdSchemas == null)
                return null;
            string ns = taxRef;
            foreach (XsdSchema xsd in (TaxonomyManaging._DTS ?? TaxonomyManaging._DTS2).XsdSchemas)
            {
                // An exact namespace match takes priority over a prefix match. If several schemas
                // share the prefix, the last one's namespace is used. If nothing matches, taxRef
                // itself is used as the namespace.
                if (xsd.TargetNamespace == taxRef)
                    return GetSimpleRestrictionForType(typeName, taxRef, ref type);
                if (!string.IsNullOrEmpty(xsd.Prefix) && xsd.Prefix == taxRef)
                    ns = xsd.TargetNamespace;
            }
            return GetSimpleRestrictionForType(typeName, ns, ref type);
        }

        /// <summary>
        /// Whether a text is a valid value of the taxonomy type typeName (namespace ns): one of its enumerations, its pattern,
        /// its lengths; a type without a restriction takes any text
        /// </summary>
        public static bool ValidateStringData(string typeName, string ns, string value)
        {
            string type = string.Empty;
            SimpleRestriction res = GetSimpleRestrictionForType(typeName, ns, ref type);
            if (res == null)
                return true;
            // A null value is checked as "", so a MinLength above 0 rejects it.
            value = value ?? string.Empty;
            if (res.Enumerations != null && res.Enumerations.Count > 0 && !res.Enumerations.Contains(value))
                return false;
            // Regex.IsMatch finds a match anywhere in the text, while an XML Schema pattern must
            // match the whole value. The group keeps the anchors on every branch: pattern "a|b"
            // becomes "^(a|b)$" and rejects "ax", while "^a|b$" would accept it.
            if (!string.IsNullOrEmpty(res.Pattern) && !System.Text.RegularExpressions.Regex.IsMatch(value, "^(" + res.Pattern + ")$"))
                return false;
            // All three length facets are applied, and each one alone can reject the value.
            if ((res.Length.HasValue && value.Length != res.Length.Value) || (res.MinLength.HasValue && value.Length < res.MinLength.Value)
                || (res.MaxLength.HasValue && value.Length > res.MaxLength.Value))
                return false;
            return true;
        }

        /// <summary>
        /// The form "prefix:localName" of a type, with the prefixes the extension schema declares
        /// (those of the loaded taxonomy, then xbrli, xbrldt and xsd)
        /// </summary>
        public static string GetPrefixType(string type)
        {
            string ns, name;
            if (!Split(type, out ns, out name))
                return type;
            return PrefixFor(ns) + ":" + name;
        }

        internal static string PrefixFor(string ns)
        {
            // Only _DTS is consulted here, not _DTS2. The first non-empty prefix bound to the
            // namespace wins.
            if (TaxonomyManaging._DTS != null && TaxonomyManaging._DTS.XsdSchemas != null)
            {
                foreach (KeyValuePair<string, string> prefixNs in new TaxonomyManaging().GetAllPrefixNamespaces())
                {
                    if (prefixNs.Value == ns && !string.IsNullOrEmpty(prefixNs.Key))
                        return prefixNs.Key;
                }
            }
            switch (ns)
            {
                case XbrliNamespace:
                    return "xbrli";
                case "http://xbrl.org/2005/xbrldt":
                    return "xbrldt";
                case XmlSchemaNamespace:
                    return "xsd";
                case "http://www.xbrl.org/dtr/type/numeric":
                    return "num";
                case "http://www.xbrl.org/dtr/type/non-numeric":
                    return "nonnum";
            }
            // An unknown namespace comes back unchanged, so the result is the full
            // "namespace:name" again.
            return ns;
        }

        private static SimpleRestriction Restricted(SimpleRestriction restriction, string baseType, ref string type)
        {
            // type is moved to the base even when this type has its own restriction. An unknown
            // base is followed further, so type ends at the deepest base resolved. The type's own
            // restriction wins, and its facets are not merged with the base's.
            if (!string.IsNullOrEmpty(baseType))
            {
                type = baseType;
                string ns, name;
                if (!IsKnownXbrlType(baseType) && Split(baseType, out ns, out name))
                {
                    string inner = baseType;
                    SimpleRestriction baseRestriction = GetSimpleRestrictionForType(name, ns, ref inner);
                    type = inner;
                    if (restriction == null)
                        restriction = baseRestriction;
                }
            }
            return restriction;
        }

        /// <summary>
        /// "stringItemType" gives "string", "percentItemType" gives "percent"
        /// </summary>
        private static string BaseName(string name)
        {
            return name.EndsWith("ItemType") ? name.Substring(0, name.Length - "ItemType".Length) : name;
        }

        private static bool Split(string type, out string ns, out string name)
        {
            ns = null;
            name = null;
            if (string.IsNullOrEmpty(type))
                return false;
            int colon = type.LastIndexOf(':');
            if (colon <= 0 || colon == type.Length - 1)
                return false;
            ns = type.Substring(0, colon);
            name = type.Substring(colon + 1);
            return true;
        }

        #endregion
    }
}
