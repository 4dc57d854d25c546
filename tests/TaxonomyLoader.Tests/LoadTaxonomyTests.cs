/*
 * Tests what loading the small test taxonomy yields through TaxonomyManaging: labels, extended
 * link roles, presentation, calculation and definition arcs, references, custom item types, search
 * and the FNV parse cache. xUnit builds a new instance for every test, so the constructor's
 * TinyTaxonomy.Load runs before each one and tm reads what it left in the shared statics. Tests
 * that need changed files write them into a folder from TinyTaxonomy.NewFolder, leaving the shared
 * files as they are.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TaxonomyLoader;
using Xunit;

namespace TaxonomyLoader.Tests
{
    [Collection("DTS")]
    public class LoadTaxonomyTests
    {
        /// <summary>
        /// TaxonomyManaging reads the loaded DTS from statics, so this per-test instance sees
        /// whatever the last load left.
        /// </summary>
        private readonly TaxonomyManaging tm = new TaxonomyManaging();

        public LoadTaxonomyTests()
        {
            TinyTaxonomy.Load();
        }

        [Fact]
        public void LabelsComeWithTheirRolesAndTrimmedSuffixes()
        {
            // Labels are looked up by concept href and label role; Assets is checked under the
            // totalLabel role, not the plain label role.
            Assert.Equal("Cash and cash equivalents", tm.GetLabelValue("tiny.xsd#tiny_Cash", "http://www.xbrl.org/2003/role/label"));
            Assert.Equal("Total assets", tm.GetLabelValue("tiny.xsd#tiny_Assets", "http://www.xbrl.org/2003/role/totalLabel"));
            Assert.Equal("Segments", tm.GetLabelValue("tiny.xsd#tiny_SegmentsAxis", "http://www.xbrl.org/2003/role/label"));
        }

        [Fact]
        public void ExtendedLinksListTheRolesWithTheirTitles()
        {
            List<TaxonomyManaging.ExtendedLink> links = tm.GetExtendedLinks("http://www.xbrl.org/2003/role/presentationLinkbaseRef");
            // Role URIs are sorted before comparing, so only the set of three is checked, not the
            // order the method returns them in.
            Assert.Equal(new[] { "http://example.com/tiny/role/BalanceSheet", "http://example.com/tiny/role/Directors", "http://example.com/tiny/role/Revenue" }, links.Select(l => l.RoleUri).OrderBy(r => r));
            Assert.Contains(links, l => l.Title == "10 - Balance sheet");
        }

        [Fact]
        public void PresentationAndCalculationArcsKeepOrderAndWeight()
        {
            List<PresentationArc> pres = tm.GetFlatPresentationArcs("http://example.com/tiny/role/BalanceSheet", false, false);
            // The children of the balance sheet abstract come back in arc order: company name,
            // cash, receivables, then total assets.
            Assert.Equal(new[] { "tiny.xsd#tiny_CompanyName", "tiny.xsd#tiny_Cash", "tiny.xsd#tiny_Receivables", "tiny.xsd#tiny_Assets" },
                pres.Where(a => a.FromHref == "tiny.xsd#tiny_BalanceSheetAbstract").Select(a => a.ToHref));

            List<CalculationArc> calc = tm.GetFlatCalculationArcs("http://example.com/tiny/role/BalanceSheet", false);
            // Exactly two calculation arcs from Assets carry weight 1.
            Assert.Equal(2, calc.Count(a => a.FromHref == "tiny.xsd#tiny_Assets" && a.Weight == 1));
        }

        [Fact]
        public void CalculationArcsWithEndTagsAreRead()
        {
            string path = Path.Combine(TinyTaxonomy.NewFolder(), "tiny_cal.xml");
            // Each self-closing arc ending in weight="1"/> is rewritten with an explicit end tag,
            // and the copy is read alone from a new folder.
            File.WriteAllText(path, File.ReadAllText(Path.Combine(TinyTaxonomy.Folder, "tiny_cal.xml")).Replace("weight=\"1\"/>", "weight=\"1\"></link:calculationArc>"));

            CalculationLinkbase linkbase = new CalculationClasses().ReadCalculationLinkbase(path);

            // Both arcs must still land as two children under the one parent arc of the single
            // calculation link.
            Assert.Equal(2, linkbase.CalculationLinks.Single().CalcArcs.Single().Children.Count);
        }

        [Fact]
        public void DimensionsAndDomainsComeFromTheDefinitionLinkbase()
        {
            // The taxonomy defines exactly one dimension.
            Assert.Equal(new[] { "tiny.xsd#tiny_SegmentsAxis" }, tm.GetAllDimensionElements());
            Dictionary<string, List<string>> domains = tm.GetDimensionDomainList("tiny.xsd#tiny_RevenueTable", "http://example.com/tiny/role/Revenue");
            // Domains are keyed by dimension href for the RevenueTable in the Revenue role.
            Assert.Contains("tiny.xsd#tiny_RetailMember", domains["tiny.xsd#tiny_SegmentsAxis"]);
            List<DefinitionArc> def = tm.GetFlatDefinitionArcs("http://example.com/tiny/role/Revenue", false);
            // WholesaleMember sits under AllSegmentsMember, so members nest below a domain member
            // in the definition arcs.
            Assert.Contains(def, a => a.ToHref == "tiny.xsd#tiny_WholesaleMember" && a.FromHref == "tiny.xsd#tiny_AllSegmentsMember");
        }

        [Fact]
        public void ReferencesAreReadFromTheReferenceLinkbase()
        {
            ReferenceNode reference = tm.GetReferenceDetailByHref("tiny.xsd#tiny_Cash");
            Assert.Equal("IAS", reference.Name);
            Assert.Equal("7", reference.Number);
            Assert.Equal("45", reference.Paragraph);
            Assert.Equal(2020, reference.URIDate.Year);
            // A concept with no reference gives null.
            Assert.Null(tm.GetReferenceDetailByHref("tiny.xsd#tiny_Assets"));
        }

        [Fact]
        public void NewTypesInTheDownloadFolderKeepTheirMinAndMaxLength()
        {
            string folder = TinyTaxonomy.NewFolder();
            // NewTypes.xml in the download folder declares codeItemType with an empty length,
            // minlength 2 and maxlength 8, and the full entry load below reads it along with the
            // taxonomy.
            File.WriteAllText(Path.Combine(folder, "NewTypes.xml"), "<types><type name=\"codeItemType\" base=\"xbrli:stringItemType\" length=\"\" minlength=\"2\" maxlength=\"8\" pattern=\"[A-Z]+\"/></types>");

            new TaxonomyLoading(folder + Path.DirectorySeparatorChar, null, null).LoadEntireTaxonomy(TinyTaxonomy.Entry, true, true, false);

            CustomItemType code = TaxonomyManaging._DTS.CustType.Single(t => t.ItemTye == "codeItemType");
            Assert.Equal(2, code.MinLength);
            // The empty length attribute does not stop the minimum and maximum being read as 2 and
            // 8.
            Assert.Equal(8, code.MaxLength);
        }

        [Fact]
        public void SearchFindsTheRolesWhoseLinksHoldTheMatchingConcepts()
        {
            const string BalanceSheet = "http://example.com/tiny/role/BalanceSheet", Revenue = "http://example.com/tiny/role/Revenue";
            TaxonomySearch total = new TaxonomySearch();
            total.SearchPresentation("total assets"); // every word, in any label of the concept
            // Keys join a role URI with " :Calculation", " :Presentation" or " :Defination",
            // spelled as the code builds them; "total assets" matches only Assets, found in the
            // balance sheet's calculation and presentation links.
            Assert.Equal(new[] { BalanceSheet + " :Calculation", BalanceSheet + " :Presentation" }, total.hs.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "tiny.xsd#tiny_Assets" }, total.hs[BalanceSheet + " :Calculation"]);

            TaxonomySearch revenue = new TaxonomySearch();
            revenue.SearchPresentation("revenue");
            // Revenue is matched in the Revenue role's definition and presentation links, and no
            // calculation key appears.
            Assert.Equal(new[] { Revenue + " :Defination", Revenue + " :Presentation" }, revenue.hs.Keys.OrderBy(k => k));
        }

        [Fact]
        public void ParsedFilesAreCachedUntilTheFileChanges()
        {
            string folder = TinyTaxonomy.NewFolder();
            string path = Path.Combine(folder, "tiny_lab.xml");
            File.Copy(Path.Combine(TinyTaxonomy.Folder, "tiny_lab.xml"), path);
            new TaxonomyLoading(folder + Path.DirectorySeparatorChar, null, null); // the cache lives in the download folder
            // ToUseFNV is static, so the finally block resets it and later tests run without the
            // cache.
            TaxonomyLoading.ToUseFNV = true;
            try
            {
                long hash = 0;
                // The first lookup misses; hash is passed by ref to it and then stored with the
                // parsed label linkbase by the add that follows.
                Assert.Null(ManageFnv.GetFileFromFnvCache(path, path, ref hash));
                ManageFnv.AddFileToFnvCache(path, hash, new LabelClasses().ReadLabelLinkbase(path));
                new ManageFnv(folder).WriteFNVEntiresToFile();
                Assert.StartsWith(path + "|", File.ReadAllText(Path.Combine(folder, "Fnv", "Entries.txt"))); // in the cache's Fnv folder

                // With the file unchanged, the lookup returns the parsed LabelLinkbase with the
                // Cash label intact.
                LabelLinkbase cached = (LabelLinkbase)ManageFnv.GetFileFromFnvCache(path, path, ref hash);
                Assert.Equal("Cash and cash equivalents", cached.LabelLinks.Single().LabArcs.Single(a => a.FromHref == "tiny.xsd#tiny_Cash").LabelValue);

                // Appending a comment changes the file, so the same path now misses the cache.
                File.AppendAllText(path, "<!-- changed -->");
                Assert.Null(ManageFnv.GetFileFromFnvCache(path, path, ref hash));
            }
            finally
            {
                TaxonomyLoading.ToUseFNV = false;
            }
        }
    }
}
