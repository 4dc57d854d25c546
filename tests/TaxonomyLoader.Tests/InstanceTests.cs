/*
 * Tests reading, resolving and writing XBRL instance documents against a small test taxonomy, plus
 * the sort that orders contexts. The round-trip test reads tiny_instance.xml, fills its hrefs,
 * generates the XML again and checks contexts, dimensions, periods, the unit and a fact in the
 * output. Another loads the instance through TaxonomyLoading and checks that its taxonomy came
 * with it. Two tests edit a copy of the instance in a fresh folder to check tuples and indented
 * typed members, and the last sorts hand-built contexts; the class shares the DTS collection with
 * LoadTaxonomyTests, so their tests never run at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TaxonomyLoader;
using Xunit;

namespace TaxonomyLoader.Tests
{
    [Collection("DTS")]
    public class InstanceTests
    {
        /// <summary>
        /// Namespaces for querying the generated XML; tiny must match the namespace mapped to the
        /// tiny prefix and passed to GenerateInstance below.
        /// </summary>
        private static readonly XNamespace xbrli = "http://www.xbrl.org/2003/instance";
        private static readonly XNamespace xbrldi = "http://xbrl.org/2006/xbrldi";
        private static readonly XNamespace tiny = "http://example.com/tiny";

        [Fact]
        public void AnInstanceReadIsGeneratedAgainWithItsContextsUnitsAndFacts()
        {
            TinyTaxonomy.Load();
            // NamespacesPrefix is static, so this mapping stays set for later tests; the output is
            // expected to use this tiny prefix for dimensions and members.
            InstanceClass.NamespacesPrefix = new Dictionary<string, string>() { { "http://example.com/tiny", "tiny" } };
            InstanceClass ic = new InstanceClass();
            InstanceData data = ic.ReadInstance(Path.Combine(TinyTaxonomy.Folder, "tiny_instance.xml"));
            // Hrefs take the form schema file, '#', prefix, '_', name, as in
            // tiny.xsd#tiny_RetailMember checked below; data is passed by ref.
            ic.SetElementHrefs(ref data);

            Assert.Equal(4, data.insEls.Count);
            InstanceContext retail = data.insCtxs.Single(c => c.Id == "D2024_Retail");
            Assert.Equal("tiny.xsd#tiny_RetailMember", retail.explicitMembers.Single().DomainHref);
            // D2024_Retail is a duration context starting 2024-01-01; its end date, 2024-12-31, is
            // checked in the generated output.
            Assert.Equal(new DateTime(2024, 1, 1), retail.PeriodStartDate);

            // The arguments are the data read above, the schemaRef file name, every
            // prefix-namespace pair of the loaded taxonomy and a list holding the tiny namespace.
            string xml = ic.GenerateInstance(data, "tiny.xsd", new TaxonomyManaging().GetAllPrefixNamespaces(), new List<string>() { "http://example.com/tiny" });
            XDocument doc = XDocument.Parse(xml);

            XElement context = doc.Root.Elements(xbrli + "context").Single(c => (string)c.Attribute("id") == "D2024_Retail");
            XElement member = context.Descendants(xbrldi + "explicitMember").Single();
            Assert.Equal("tiny:SegmentsAxis", (string)member.Attribute("dimension"));
            Assert.Equal("tiny:RetailMember", member.Value);
            Assert.Equal("2024-12-31", context.Descendants(xbrli + "endDate").Single().Value);
            // I2024 is an instant context, so it is written with an instant element rather than a
            // start and end date.
            Assert.Equal("2024-12-31", doc.Root.Elements(xbrli + "context").Single(c => (string)c.Attribute("id") == "I2024").Descendants(xbrli + "instant").Single().Value);
            Assert.Equal("iso4217:SGD", doc.Root.Element(xbrli + "unit").Element(xbrli + "measure").Value);
            XElement revenue = doc.Root.Element(tiny + "Revenue");
            // The fact keeps both its value and its link to the dimensional context after the
            // round trip.
            Assert.Equal("7300", revenue.Value);
            Assert.Equal("D2024_Retail", (string)revenue.Attribute("contextRef"));
        }

        [Fact]
        public void InstanceDocumentsLoadWithTheirTaxonomies()
        {
            // The download folder is given with a trailing separator, as in the other tests that
            // build a TaxonomyLoading.
            new TaxonomyLoading(TinyTaxonomy.NewFolder() + Path.DirectorySeparatorChar, null, null)
                .LoadInstanceDocuments(new List<string>() { Path.Combine(TinyTaxonomy.Folder, "tiny_instance.xml") }, false, true);

            // Single asserts that the load left exactly one instance in the static list.
            InstanceData instance = TaxonomyManaging._Instances.Single();
            TaxonomyManaging tm = new TaxonomyManaging();
            Assert.Equal(new[] { "tiny.xsd" }, tm.GetSchemaFileNames(true)); // its schemaRef, found beside the instance
            Assert.Equal(3, tm.GetExtendedLinks("http://www.xbrl.org/2003/role/presentationLinkbaseRef").Count); // with the entry's linkbases
            // No SetElementHrefs call is made here: loading through TaxonomyLoading resolves fact
            // and member hrefs itself.
            Assert.Equal("tiny.xsd#tiny_Cash", instance.insEls.Single(e => e.value == "1500").ElementHref);
            Assert.Equal("tiny.xsd#tiny_RetailMember", instance.insCtxs.Single(c => c.Id == "D2024_Retail").explicitMembers.Single().DomainHref);
        }

        [Fact]
        public void AFactRightAfterATupleIsRead()
        {
            TinyTaxonomy.Load();
            string path = Path.Combine(TinyTaxonomy.NewFolder(), "instance.xml");
            // The replacement inserts a tuple holding one fact right before the Cash fact's
            // opening tag, so the reader must close the tuple and still read the next fact.
            File.WriteAllText(path, File.ReadAllText(Path.Combine(TinyTaxonomy.Folder, "tiny_instance.xml"))
                .Replace("<tiny:Cash ", "<tiny:DirectorsTuple><tiny:DirectorName contextRef=\"I2024\">Lim</tiny:DirectorName></tiny:DirectorsTuple><tiny:Cash "));

            InstanceData data = new InstanceClass().ReadInstance(path);

            Assert.Equal("1500", data.insEls.Single(e => e.Element == "Cash").value);
        }

        [Fact]
        public void AnIndentedTypedMemberKeepsItsElementName()
        {
            TinyTaxonomy.Load();
            string path = Path.Combine(TinyTaxonomy.NewFolder(), "instance.xml");
            // The explicit member becomes a typed member whose child sits on its own indented
            // line, so whitespace text comes before the child element.
            File.WriteAllText(path, File.ReadAllText(Path.Combine(TinyTaxonomy.Folder, "tiny_instance.xml"))
                .Replace("<xbrldi:explicitMember dimension=\"tiny:SegmentsAxis\">tiny:RetailMember</xbrldi:explicitMember>",
                    "<xbrldi:typedMember dimension=\"tiny:BranchAxis\">\n        <tiny:BranchName>North</tiny:BranchName>\n      </xbrldi:typedMember>"));

            InstanceData data = new InstanceClass().ReadInstance(path);

            ExplicitMember branch = data.insCtxs.Single(c => c.Id == "D2024_Retail").explicitMembers.Single();
            Assert.Equal("BranchName", branch.TypedDtName);
            // TypedDtName holds the child's local name without its prefix, and TypedDomian holds
            // its text.
            Assert.Equal("North", branch.TypedDomian);
        }

        [Fact]
        public void ContextsSortByMemberOrderThenLatestPeriodFirst()
        {
            // The member order list puts retail before wholesale; the contexts below carry members
            // with the same Dimension, Domain and DomainHref values.
            ExplicitMember wholesale = new ExplicitMember() { Dimension = "SegmentsAxis", Domain = "WholesaleMember", DimensionHref = "d", DomainHref = "w" };
            ExplicitMember retail = new ExplicitMember() { Dimension = "SegmentsAxis", Domain = "RetailMember", DimensionHref = "d", DomainHref = "r" };
            List<InstanceContext> contexts = new List<InstanceContext>()
            {
                new InstanceContext() { Id = "W", PeriodEndDate = new DateTime(2024, 12, 31), explicitMembers = { new ExplicitMember() { Dimension = "SegmentsAxis", Domain = "WholesaleMember", prefixDimension = "d", DomainHref = "w" } } },
                new InstanceContext() { Id = "R2023", PeriodEndDate = new DateTime(2023, 12, 31), explicitMembers = { new ExplicitMember() { Dimension = "SegmentsAxis", Domain = "RetailMember", prefixDimension = "d", DomainHref = "r" } } },
                new InstanceContext() { Id = "R2024", PeriodEndDate = new DateTime(2024, 12, 31), explicitMembers = { new ExplicitMember() { Dimension = "SegmentsAxis", Domain = "RetailMember", prefixDimension = "d", DomainHref = "r" } } },
                new InstanceContext() { Id = "Total", PeriodEndDate = new DateTime(2024, 12, 31) },
            };

            new InstanceClass().SortContextsAccordingToPresentation(new List<ExplicitMember>() { retail, wholesale }, ref contexts);

            // Traced: Total has no members and comes first; R2024 and R2023 follow because retail
            // leads the member list, 2024 ahead of 2023 as the later end date; W, the wholesale
            // context, comes last.
            Assert.Equal(new[] { "Total", "R2024", "R2023", "W" }, contexts.Select(c => c.Id));
        }
    }
}
