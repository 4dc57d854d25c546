/*
 * Checks how the tiny test taxonomy is rendered. The first test zips the test folder, which holds
 * the instance and its extension taxonomy, and passes the zip to FinalObjectCreation. It then
 * deserializes an EntireObject from the returned path with BinaryFormatter and checks the role
 * tables, the tuple table and the unit legend. The second test builds a TaxonomyHelper on the
 * folder and flattens its presentation, calculation and definition trees into bracketed strings.
 * The class is in the "DTS" collection, so xUnit does not run it alongside WriterTests.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using TaxonomyLoader;
using TaxonomyLoader.Render;
using Xunit;

namespace TaxonomyLoader.Tests
{
    [Collection("DTS")]
    public class RenderTests
    {
        /// <summary>
        /// Role of the balance sheet; both tests and the Table helper pick their PrimeObject or
        /// tree by this exact string.
        /// </summary>
        private const string BalanceSheet = "http://example.com/tiny/role/BalanceSheet";

        [Fact]
        public void AnInstanceZipIsRenderedIntoItsObjectFile()
        {
            // The zip goes into a fresh temp folder, so it is not itself inside the folder being
            // archived.
            string zip = Path.Combine(TinyTaxonomy.NewFolder(), "upload.zip");
            ZipFile.CreateFromDirectory(TinyTaxonomy.Folder, zip); // the instance with its extension taxonomy

            // The returned path must hold a BinaryFormatter stream of EntireObject, so every type
            // reachable from it must stay serializable.
            string objectFile = new FinalObjectCreation().CreatFinalObject_GetPath(zip);

            EntireObject rendered;
            using (FileStream fs = File.OpenRead(objectFile))
            {
                rendered = (EntireObject)new BinaryFormatter().Deserialize(fs);
            }
            Assert.Equal("tiny_instance.xml", rendered.Instancefilename);
            PrimeObject balanceSheet = rendered.Pobj.Single(p => p.RoleUri == BalanceSheet);
            Assert.Equal("10 - Balance sheet", balanceSheet.Title);
            Dictionary<string, string> rows = Table(rendered, BalanceSheet);
            // Rows are keyed by Particulars: "Date" holds the context's date as dd-MMM-yyyy, and
            // concept rows are keyed "label|href" with values "value|unit|".
            Assert.Equal("31-Dec-2024", rows["Date"]);
            Assert.Equal("1500|SGD|", rows["Cash and cash equivalents|tiny.xsd#tiny_Cash"]);
            Assert.Equal("2000|SGD|", rows["Total assets|tiny.xsd#tiny_Assets"]);
            // a dimensional role: one column per member context, the member under its axis, the line items below
            rows = Table(rendered, "http://example.com/tiny/role/Revenue");
            Assert.Equal("Retail|tiny.xsd#tiny_RetailMember", rows["Segments|tiny.xsd#tiny_SegmentsAxis"]);
            Assert.Equal("7300|SGD|", rows["Revenue|tiny.xsd#tiny_Revenue"]);
            // a role of tuples only keeps them: a row per tuple, its facts under their hrefs
            DataTable directors = rendered.Pobj.Single(p => p.RoleUri == "http://example.com/tiny/role/Directors").DsTuple.Tables["tiny.xsd#tiny_DirectorsTuple"];
            // A tuple table is named by the tuple's href and has a column per child href; a text
            // fact has its trailing separator and no unit.
            Assert.Equal("Tan Ah Kow|", directors.Rows.Cast<DataRow>().Single()["tiny.xsd#tiny_DirectorName"]);
            // the unit legend takes the colours of the SHARES/PERSHARE/PURE settings (App.config), black for the first other unit
            Assert.Equal(new[] { "Unit Color", "SGD #000000", "SHARES #0000FF" }, rendered.DtUnit.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]));
        }

        [Fact]
        public void TreesFollowTheArcsOfEachLinkbase()
        {
            // The folder is given with a trailing separator, as TinyTaxonomy.Load gives it.
            TaxonomyHelper helper = new TaxonomyHelper(TinyTaxonomy.Folder + Path.DirectorySeparatorChar, TinyTaxonomy.Entry);
            List<TupleChildData> tuples = new List<TupleChildData>();

            Assert.Equal("Balance sheet(Name of company,Cash and cash equivalents,Trade receivables,Total assets)",
                Shape(helper.GetPresentationTree(BalanceSheet, ref tuples).Nodes));
            Assert.Equal("Assets(Cash and cash equivalents,Trade receivables)", Shape(helper.GetCalculationTree(BalanceSheet).Nodes));
            // The expected shape lists "All segments" twice under Segments, each with both
            // members; a change that merged repeated nodes would fail here.
            Assert.Equal("Revenue(Revenue by segment(Segments(All segments(Retail,Wholesale),All segments(Retail,Wholesale))),Revenue)",
                Shape(helper.GetDefinitionTree("http://example.com/tiny/role/Revenue").Nodes));
        }

        /// <summary>
        /// Asserts exactly two columns first, so r[1] is the one context column. ToDictionary
        /// throws on a repeated Particulars text.
        /// </summary>
        private static Dictionary<string, string> Table(EntireObject rendered, string role)
        {
            DataTable table = rendered.Pobj.Single(p => p.RoleUri == role).DtText;
            Assert.Equal(2, table.Columns.Count); // the particulars and the one context with facts
            return table.Rows.Cast<DataRow>().ToDictionary(r => r["Particulars"].ToString(), r => r[1].ToString());
        }

        private static string Shape(TreeNodeCollection nodes)
        {
            // Recursive: each node's text, then its children in brackets, comma-joined; a root
            // with two leaves gives "Root(A,B)", and leaves get no brackets.
            return string.Join(",", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "(" + Shape(n.Nodes) + ")" : "")));
        }
    }
}
