/*
 * Round-trips the tiny taxonomy through the writers. After loading it into the static DTS, the
 * test takes a text snapshot of roles, arcs and labels. It then writes new presentation,
 * calculation, definition and label linkbases, plus a schema whose annotation is replaced by fresh
 * appinfo. It reloads from that folder and compares the snapshot. The second test writes a
 * one-label linkbase whose text has an ampersand and reads it back with LabelClasses.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TaxonomyLoader;
using Xunit;

namespace TaxonomyLoader.Tests
{
    [Collection("DTS")]
    public class WriterTests
    {
        /// <summary>
        /// One instance serves the snapshot before and after the reload; the comparison only means
        /// something if its queries read whichever DTS is loaded at the time.
        /// </summary>
        private readonly TaxonomyManaging tm = new TaxonomyManaging();

        [Fact]
        public void WrittenSchemaAndLinkbasesLoadBackAsTheSameTaxonomy()
        {
            TinyTaxonomy.Load();
            // Taken straight after Load, before any writer runs.
            List<string> before = Relationships();
            DTS dts = TaxonomyManaging._DTS;
            string folder = TinyTaxonomy.NewFolder();
            // roleTypes goes by ref through each writer and then into GetAppInfoString, so
            // whatever the writers leave in it is what the new schema declares.
            List<RoleType> roleTypes = tm.GetRoleTypesFromEntryPoint();

            // the writers take the arcs flat, as the add-in builds them
            File.WriteAllText(Path.Combine(folder, "tiny_pre.xml"), PresentationClasses.WritePresentationLinkbase(ref roleTypes, null,
                dts.PresentationLinkbases.Single().PresentationLinks.Select(l => new PresentationLink() { Role = l.Role, PresArcs = tm.GetFlatPresentationArcs(l.Role, false, false) }).ToList(),
                "tiny.xsd", new List<string>() { "Revenue" }, null)); // the sheets (ELR parts) that hold data
            // Flat calculation arcs with a null FromHref are left out of what is written; the
            // definition writer below filters the same way.
            File.WriteAllText(Path.Combine(folder, "tiny_cal.xml"), CalculationClasses.WriteCalculationLinkbase(ref roleTypes,
                dts.CalculationLinkbases.Single().CalculationLinks.Select(l => new CalculationLink() { Role = l.Role, CalcArcs = tm.GetFlatCalculationArcs(l.Role, false).Where(a => a.FromHref != null).ToList() }).ToList(),
                "tiny.xsd"));
            File.WriteAllText(Path.Combine(folder, "tiny_def.xml"), DefinitionClasses.WriteDefinitionLinkbase(ref roleTypes,
                dts.DefinitionLinkbases.Single().DefinitionLinks.Select(l => new DefinitionLink() { Role = l.Role, DefArcs = tm.GetFlatDefinitionArcs(l.Role, false).Where(a => a.FromHref != null).ToList() }).ToList(),
                "tiny.xsd"));
            // One locator per label arc, labelled by the part of FromHref after '#'; a FromHref
            // without '#' would throw at Split('#')[1].
            List<LabelArc> labels = dts.LabelLinkbases.Single().LabelLinks.Single().LabArcs;
            // Label ids are "label_" plus the arc's index, so they stay unique even when two arcs
            // share the same To.
            File.WriteAllText(Path.Combine(folder, "tiny_lab.xml"), LabelLinkbase.GetLabelLinkbaseString(
                labels.Select(a => new Locator() { Href = a.FromHref, Label = a.FromHref.Split('#')[1] }).ToList(),
                labels.Select(a => new LabelArc() { FromLabel = a.FromHref.Split('#')[1], To = a.To }).ToList(),
                labels.Select((a, i) => new LabelNode() { Label = a.To, Role = a.Role, Language = a.Language, LabelValue = a.LabelValue, Id = "label_" + i }).ToList(),
                null));
            // The appinfo references the four linkbase file names written above, so the reload
            // finds them in the new folder.
            string appInfo = RoleType.GetAppInfoString(roleTypes, null, "tiny_pre.xml", "tiny_cal.xml", "tiny_def.xml", "tiny_lab.xml");
            // With Singleline the greedy ".*" spans from the first opening annotation tag to the
            // last closing one, and the whole span becomes one block. The lambda replacement keeps
            // any '$' in appInfo from being read as a substitution.
            File.WriteAllText(Path.Combine(folder, "tiny.xsd"), Regex.Replace(File.ReadAllText(TinyTaxonomy.Entry), "<xsd:annotation>.*</xsd:annotation>", m => appInfo, RegexOptions.Singleline));

            // This overwrites the static DTS, so Relationships now reads the written taxonomy.
            new TaxonomyLoading(folder + Path.DirectorySeparatorChar, null, null).LoadEntireTaxonomy(Path.Combine(folder, "tiny.xsd"), true, true, false);

            // Order counts: role and arc lines come in loader order, and only the label lines are
            // sorted.
            Assert.Equal(before, Relationships());
            // FilledDataElrs must come back as the sheet list that was passed to the presentation
            // writer.
            Assert.Equal(new[] { "Revenue" }, TaxonomyManaging._DTS.PresentationLinkbases.Single().FilledDataElrs);
        }

        /// <summary>
        /// The value read back equals the original only if the '&amp;' is escaped on writing and
        /// unescaped on reading.
        /// </summary>
        [Fact]
        public void ALabelWithAnAmpersandIsWrittenAndReadBack()
        {
            string path = Path.Combine(TinyTaxonomy.NewFolder(), "ext_lab.xml");
            File.WriteAllText(path, LabelLinkbase.GetLabelLinkbaseString(
                new List<Locator>() { new Locator() { Href = "ext.xsd#ext_Ppe", Label = "Ppe" } },
                new List<LabelArc>() { new LabelArc() { FromLabel = "Ppe", To = "label_Ppe" } },
                new List<LabelNode>() { new LabelNode() { Label = "label_Ppe", Role = "http://www.xbrl.org/2003/role/label", Language = "en", Id = "label_Ppe", LabelValue = "Property, plant & equipment" } },
                null));

            Assert.Equal("Property, plant & equipment", new LabelClasses().ReadLabelLinkbase(path).LabelLinks.Single().LabArcs.Single().LabelValue);
        }

        /// <summary>What the loaded DTS says: roles, arcs of each kind and labels, one line each.</summary>
        private List<string> Relationships()
        {
            // Each role line carries its URI, its definition and its UsedOn list joined by commas.
            List<string> lines = tm.GetRoleTypesFromEntryPoint().Select(r => "role " + r.RoleUri + " " + r.Definition + " " + string.Join(",", r.UsedOn)).ToList();
            // Only roles reached through presentation links are walked, so calculation or
            // definition arcs of a role without a presentation link are not compared.
            foreach (TaxonomyManaging.ExtendedLink link in tm.GetExtendedLinks("http://www.xbrl.org/2003/role/presentationLinkbaseRef"))
            {
                lines.AddRange(tm.GetFlatPresentationArcs(link.RoleUri, false, false).Select(a => "pre " + a.FromHref + ">" + a.ToHref + " " + a.Order + " " + a.PreferredLabel));
                // A role with no calculation arcs adds no lines instead of asking for a flat list;
                // definitions below are handled the same way.
                lines.AddRange((tm.GetCalculationArcs(link.RoleUri) == null ? new List<CalculationArc>() : tm.GetFlatCalculationArcs(link.RoleUri, false)).Select(a => "cal " + a.FromHref + ">" + a.ToHref + " " + a.Order + " " + a.Weight));
                lines.AddRange((tm.GetDefinitionArcs(link.RoleUri) == null ? new List<DefinitionArc>() : tm.GetFlatDefinitionArcs(link.RoleUri, false)).Select(a => "def " + a.ArcRole + " " + a.FromHref + ">" + a.ToHref + " " + a.Order + " " + a.ContextElement + " " + a.Closed));
            }
            // Label lines are sorted, so the order in which the loader stores label linkbase data
            // does not matter.
            lines.AddRange(TaxonomyManaging._DTS.LabelLinkbaseData.SelectMany(d => d.LabelArcs).Select(a => "lab " + a.FromHref + " " + a.Role + " " + a.Language + " " + a.LabelValue).OrderBy(l => l));
            return lines;
        }
    }
}
