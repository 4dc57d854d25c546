// Stand-in for the filing portal: its check of an uploaded filing. The zip must hold an XBRL instance (an xbrli:xbrl
// document) whose schemaRef names a file in the zip; every fact's contextRef and unitRef must name a context and a unit
// the instance defines, a fact with decimals must hold a number, and every context needs an entity identifier and a
// period. The answer gives the counts and each error; a clean instance is listed for its review copy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Portal
{
    internal sealed class InstanceCheck
    {
        private static readonly XNamespace Xbrli = "http://www.xbrl.org/2003/instance";
        private static readonly XNamespace Link = "http://www.xbrl.org/2003/linkbase";
        private static readonly XNamespace XLink = "http://www.w3.org/1999/xlink";

        private readonly List<XElement> facts = new List<XElement>();
        private readonly Dictionary<string, XElement> contexts = new Dictionary<string, XElement>();
        private readonly Dictionary<string, XElement> units = new Dictionary<string, XElement>();

        private InstanceCheck(string fileName)
        {
            FileName = fileName;
            Errors = new List<string>();
        }

        public string FileName { get; private set; }

        /// <summary>The instance's path in the zip; null when there is none</summary>
        public string InstanceName { get; private set; }

        public List<string> Errors { get; private set; }

        public static InstanceCheck Run(string fileName, byte[] zip)
        {
            InstanceCheck check = new InstanceCheck(fileName);
            try
            {
                using (ZipArchive archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
                    check.Check(archive);
            }
            catch (InvalidDataException)
            {
                check.Errors.Add("the file is not a zip");
            }
            return check;
        }

        private void Check(ZipArchive archive)
        {
            XElement root = null;
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                root = ReadXml(entry);
                if (root != null && root.Name == Xbrli + "xbrl")
                {
                    InstanceName = entry.FullName;
                    break;
                }
            }
            if (InstanceName == null)
            {
                Errors.Add("there is no XBRL instance (an xbrli:xbrl document) in the zip");
                return;
            }

            List<XElement> schemaRefs = root.Elements(Link + "schemaRef").ToList();
            if (schemaRefs.Count == 0)
                Errors.Add("the instance has no schemaRef");
            foreach (XElement schemaRef in schemaRefs)
            {
                string href = (string)schemaRef.Attribute(XLink + "href") ?? "";
                if (!NamesEntry(archive, href))
                    Errors.Add("the schemaRef '" + NoScheme(href) + "' names no file in the zip");
            }
            foreach (XElement context in root.Elements(Xbrli + "context"))
            {
                string id = (string)context.Attribute("id") ?? "";
                contexts[id] = context;
                XElement entity = context.Element(Xbrli + "entity");
                if (entity == null || string.IsNullOrWhiteSpace((string)entity.Element(Xbrli + "identifier")))
                    Errors.Add("context " + id + " has no entity identifier");
                if (Period(context) == null)
                    Errors.Add("context " + id + " has no period");
            }
            foreach (XElement unit in root.Elements(Xbrli + "unit"))
                units[(string)unit.Attribute("id") ?? ""] = unit;

            facts.AddRange(root.Descendants().Where(e => e.Attribute("contextRef") != null));
            foreach (XElement fact in facts)
            {
                string contextRef = (string)fact.Attribute("contextRef"), unitRef = (string)fact.Attribute("unitRef"), decimals = (string)fact.Attribute("decimals");
                decimal number;
                if (!contexts.ContainsKey(contextRef))
                    Errors.Add("the fact " + Name(fact) + " names context " + contextRef + ", which the instance does not define");
                if (unitRef != null && !units.ContainsKey(unitRef))
                    Errors.Add("the fact " + Name(fact) + " names unit " + unitRef + ", which the instance does not define");
                if (decimals != null && !decimal.TryParse(fact.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    Errors.Add("the fact " + Name(fact) + " (context " + contextRef + ") has decimals but its value '" + fact.Value.Trim() + "' is not a number");
            }
        }

        /// <summary>
        /// The answer to the upload: the file, the counts and each error, or that none was found
        /// </summary>
        public string Summary()
        {
            StringBuilder text = new StringBuilder();
            text.Append("Validation of ").Append(FileName).Append(InstanceName == null ? "" : ", instance " + InstanceName).Append("\r\n");
            text.Append("Facts: ").Append(facts.Count).Append(", contexts: ").Append(contexts.Count).Append(", units: ").Append(units.Count).Append("\r\n");
            if (Errors.Count == 0)
                text.Append("No error found.\r\n");
            else
                text.Append(Errors.Count).Append(Errors.Count == 1 ? " error" : " errors").Append(" found:\r\n");
            foreach (string error in Errors)
                text.Append("Error: ").Append(error).Append("\r\n");
            return text.ToString();
        }

        /// <summary>
        /// The review copy's lines: the entity, the periods and the facts (name, period and members, value and unit)
        /// </summary>
        public List<string> ReviewLines()
        {
            List<string> lines = new List<string> { "Review copy of " + FileName, "Instance: " + InstanceName };
            lines.Add("Entity: " + string.Join(", ", contexts.Values.Select(c => c.Element(Xbrli + "entity").Element(Xbrli + "identifier").Value.Trim()).Distinct()));
            lines.Add("Periods: " + string.Join("; ", contexts.Values.Select(Period).Distinct()));
            lines.Add("");
            lines.Add("Facts (" + facts.Count + "):");
            foreach (XElement fact in facts)
            {
                XElement context = contexts[(string)fact.Attribute("contextRef")];
                string members = string.Join(", ", context.Descendants().Where(e => e.Attribute("dimension") != null).Select(e => e.Attribute("dimension").Value + "=" + e.Value.Trim()));
                string unit = (string)fact.Attribute("unitRef") == null ? "" : " " + string.Join("/", units[(string)fact.Attribute("unitRef")].Descendants(Xbrli + "measure").Select(m => m.Value.Trim()));
                lines.Add(Name(fact) + "   " + Period(context) + (members == "" ? "" : " [" + members + "]") + "   " + fact.Value.Trim() + unit);
            }
            return lines;
        }

        private static XElement ReadXml(ZipArchiveEntry entry)
        {
            try
            {
                using (Stream stream = entry.Open())
                    return XDocument.Load(stream).Root;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>
        /// Whether the address, taken from the instance's folder, names a file of the zip
        /// </summary>
        private bool NamesEntry(ZipArchive archive, string href)
        {
            Uri target;
            if (!Uri.TryCreate(new Uri("http://zip/" + InstanceName), href, out target) || target.Host != "zip")
                return false;
            string path = Uri.UnescapeDataString(target.AbsolutePath).TrimStart('/');
            return archive.Entries.Any(e => e.FullName.Replace('\\', '/') == path);
        }

        private static string NoScheme(string href)
        {
            return href.Contains("://") ? href.Substring(href.IndexOf("://") + 3) : href;
        }

        /// <summary>
        /// "start to end", the instant, or "forever"; null for a context without a period
        /// </summary>
        private static string Period(XElement context)
        {
            XElement period = context.Element(Xbrli + "period");
            if (period == null)
                return null;
            if (period.Element(Xbrli + "instant") != null)
                return period.Element(Xbrli + "instant").Value.Trim();
            if (period.Element(Xbrli + "startDate") != null && period.Element(Xbrli + "endDate") != null)
                return period.Element(Xbrli + "startDate").Value.Trim() + " to " + period.Element(Xbrli + "endDate").Value.Trim();
            return period.Element(Xbrli + "forever") != null ? "forever" : null;
        }

        private static string Name(XElement fact)
        {
            string prefix = fact.GetPrefixOfNamespace(fact.Name.Namespace);
            return (string.IsNullOrEmpty(prefix) ? "" : prefix + ":") + fact.Name.LocalName;
        }
    }
}
