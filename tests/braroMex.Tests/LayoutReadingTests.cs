/*
 * Builds layouts and sheet information on fresh worksheets and checks that LayoutEditorBL,
 * LayoutDetails, LayoutTaxonomy and SheetDetails read back what was written. LayoutSheet writes
 * one fixed layout, and each layout test puts it on its own sheet name, because reading goes
 * through GetLayoutDetailsFromSheet by sheet name and the sheet must already hold its tags. The
 * write test reads the layout, changes it in memory, writes it back and reads it again to check
 * the round trip.
 */
using System.Collections.Generic;
using System.Linq;
using braroMex.braroMexCore.Classes;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// A layout as the template generation leaves it on a sheet: the four corner tags (white), the placeholder tags in the
    /// reference column and row, the primary element tags, the layout information cell; and the sheet information cell.
    /// </summary>
    [Collection("AddIn")]
    public class LayoutReadingTests
    {
        /// <summary>
        /// Primary element tags as they go into reference column B. The second carries a label role
        /// after '@', and both must come back unchanged and in row order.
        /// </summary>
        private const string Revenue = "tiny.xsd#tiny_Revenue";
        private const string Costs = "tiny.xsd#tiny_Costs@http://www.xbrl.org/2003/role/terseLabel";

        /// <summary>
        /// Each corner tag sits one cell diagonally outside the area it encloses, so D7 and I14
        /// give E8:H13. Placeholder tags go in row 7 and column D, and primary tags go in column B
        /// beside the rows they name.
        /// </summary>
        private static Excel.Worksheet LayoutSheet(string name)
        {
            StandInWorkbook.Get();
            Excel.Worksheet ws = StandInWorkbook.NewSheet(name);
            // layout E8:H13, table F11:G12
            Tag(ws, "D7", "#LAYOUTSCSR#");
            Tag(ws, "I7", "#LAYOUTECSR#");
            Tag(ws, "D14", "#LAYOUTSCER#");
            Tag(ws, "I14", "#LAYOUTECER#");
            // #PRIM# in the reference row marks column E as the vertical placeholder that holds
            // the line item labels, where the child test writes them.
            ws.get_Range("E7").Value2 = "#PRIM#";
            ws.get_Range("H7").Value2 = "#TABLE#";
            // #STDT# in the reference column marks row 8 as a horizontal placeholder in the Top
            // region.
            ws.get_Range("D8").Value2 = "#STDT#";
            ws.get_Range("D9").Value2 = "#ENDT#";
            // The two #TABLE# tags in column D bound the table rows, so rows 11 and 12 lie between
            // them. With the #TABLE# tag at H7, the expected table is F11:G12.
            ws.get_Range("D10").Value2 = "#TABLE#";
            ws.get_Range("D13").Value2 = "#TABLE#";
            ws.get_Range("B11").Value2 = Revenue;
            ws.get_Range("B12").Value2 = Costs;
            // The layout information cell. The tests expect to read back ID L1, the name Income
            // statement, index 7, not root, type Lyt and company customization switched on.
            ws.get_Range("D4").Value2 = "L1:~:Income statement:~:NotMandatory:~:True:~::~::~:7:~:False:~:Lyt:~:True,False,False";
            return ws;
        }

        /// <summary>
        /// Only the four corner tags go through here. ColorIndex 2 is white in Excel's default
        /// palette, matching the white corner tags that generation leaves.
        /// </summary>
        private static void Tag(Excel.Worksheet ws, string cell, string tag)
        {
            ws.get_Range(cell).Value2 = tag;
            ws.get_Range(cell).Font.ColorIndex = 2;
        }

        [Fact]
        public void ALayoutIsReadFromItsTagsWithItsTableAndPlaceholders()
        {
            LayoutSheet("Layouts1");

            List<LayoutDetails> layouts = new LayoutEditorBL().GetLayoutDetailsFromSheet("Layouts1", true);

            LayoutDetails lyt = Assert.Single(layouts);
            Assert.Equal("E", lyt.StartCol);
            Assert.Equal(8, lyt.StartRow);
            Assert.Equal("H", lyt.EndCol);
            Assert.Equal(13, lyt.EndRow);
            Assert.Equal("F", lyt.TablePlaceholder.StartCol);
            Assert.Equal("G", lyt.TablePlaceholder.EndCol);
            Assert.Equal(11, lyt.TablePlaceholder.StartRow);
            Assert.Equal(12, lyt.TablePlaceholder.EndRow);

            Placeholder primary = lyt.Placeholders.Single(p => p.PlaceholderId == "#PRIM#");
            Assert.True(lyt.IsPlaceholderVertical(primary));
            Assert.Equal("E", primary.StartCol);
            Placeholder start = lyt.Placeholders.Single(p => p.PlaceholderId == "#STDT#");
            Assert.True(lyt.IsPlaceholderHorizontal(start));
            Assert.Equal(8, start.StartRow);
            Assert.Equal(PlaceholderType.Top, lyt.GetPlaceholderRegion(start));
        }

        [Fact]
        public void TheLayoutInformationAndPrimaryTagsAreReadBack()
        {
            Excel.Worksheet ws = LayoutSheet("Layouts2");

            LayoutDetails lyt = new LayoutEditorBL().GetLayoutDetailsFromSheet("Layouts2", true).Single();

            Assert.Equal("L1", lyt.LayoutID);
            Assert.Equal("Income statement", lyt.LayoutName);
            Assert.Equal(7, lyt.LayoutIndex);
            Assert.False(lyt.IsRoot);
            Assert.Equal("Lyt", lyt.LayoutType);
            Assert.True(System.Convert.ToBoolean(lyt.LytCustomization.LayoutByCompany));
            // The primary tags come back from column B of the table rows in row order, with the
            // role suffix kept.
            Assert.Equal(new List<string> { Revenue, Costs }, lyt.ReadLayoutPrimaryElements(ws, lyt));
        }

        [Fact]
        public void ALayoutWrittenAgainKeepsItsIndexAndRoot()
        {
            Excel.Worksheet ws = LayoutSheet("Layouts3");
            // IsRoot and LayoutIndex change only in memory here. WriteLayoutInformation must store
            // them on the sheet for the second read to see 3 and true, while L1 carries over from
            // the first read.
            LayoutDetails lyt = new LayoutEditorBL().GetLayoutDetailsFromSheet("Layouts3", false).Single();
            lyt.IsRoot = true;
            lyt.LayoutIndex = 3;

            lyt.WriteLayoutInformation(ref ws);
            LayoutDetails again = new LayoutEditorBL().GetLayoutDetailsFromSheet("Layouts3", false).Single();

            Assert.Equal(3, again.LayoutIndex);
            Assert.True(again.IsRoot);
            Assert.Equal("L1", again.LayoutID);
        }

        [Fact]
        public void AnAsteriskLineItemIndentedUnderAnotherIsKeptAsItsChild()
        {
            Excel.Worksheet ws = LayoutSheet("Layouts4");
            LayoutDetails lyt = new LayoutEditorBL().GetLayoutDetailsFromSheet("Layouts4", true).Single();
            ws.get_Range("E11").Value2 = "Revenue";
            ws.get_Range("E12").Value2 = "* Costs";
            // Indent level 2 on E12, under the unindented E11, is what nests Costs under Revenue.
            // The leading asterisk must not stop that nesting.
            ws.get_Range("E12").IndentLevel = 2;

            List<PrimaryElement> tree = new LayoutTaxonomy(lyt).GetLeftPrimaryElements(ref ws, lyt.Placeholders.Single(p => p.PlaceholderId == "#PRIM#"));

            Assert.Equal("* Costs", Assert.Single(Assert.Single(tree).Children).LabelValue);
        }

        [Fact]
        public void ASheetKeepsItsIdentityAndExtendedLinkInItsInformationCell()
        {
            StandInWorkbook.Get();
            Excel.Worksheet ws = StandInWorkbook.NewSheet("Statement1");
            SheetDetails sheet = new SheetDetails { SheetName = "Statement1", SheetID = "S-1", ExtendedLink = "http://example.com/role/Income", MandatoryOption = SheetMandatoryOptions.NotMandatory, IsActive = true };

            sheet.WriteSheetInformation(ref ws, false);
            // The sheet's details are read back by name from the information cell.
            // MinimumTagStatus was never set, yet it reads back as "None".
            SheetDetails read = new SheetDetails("Statement1");

            Assert.Equal("S-1", read.SheetID);
            Assert.Equal("http://example.com/role/Income", read.ExtendedLink);
            Assert.True(read.IsActive);
            Assert.Equal("None", read.MinimumTagStatus);
            Assert.True(SheetEditorBL.IsiFileSheet("Statement1"));
            // A freshly added sheet with no written information cell is not reported as such a
            // sheet.
            Assert.False(SheetEditorBL.IsiFileSheet(StandInWorkbook.NewSheet("Notes").Name));
        }
    }
}
