/*
 * Writes an Excel input layout for an XBRL tuple: the tuple's label, its child labels across
 * columns, and the colon-joined href chains that tie each column to the taxonomy.
 * GenerateTupleChildLayout runs first and recurses through nested tuples. Its calls share the
 * current row and column fields and fill in the row and column bounds of the passed LayoutDetails
 * and its TablePlaceholder. GenerateIdsForLayout then uses those bounds to write marker strings
 * around the layout, format placeholders, draw borders and unlock the data table.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TaxonomyLoader;
using Excel = Microsoft.Office.Interop.Excel;


namespace braroMex.braroMexCore.Classes
{
    public class TupleLayout : LayoutDetails
    {
        /// <summary>
        /// Row of the current tuple's label; each nesting level moves one row down and steps back
        /// before returning.
        /// </summary>
        int tupRowNo = 0;
        /// <summary>
        /// Next free column; only grows, as each leaf child takes one column.
        /// </summary>
        int colNo = 0;
        int layoutStrRow = 0;
        int layoutstrcol = 0;
        /// <summary>
        /// Deepest child row reached so far, which decides where the data table goes.
        /// </summary>
        int layoutLastRow = 0;

        Excel.Worksheet ws = null;


       public TupleLayout(Excel.Worksheet wrkSheet,int strCol, int strRow)
       {
            layoutStrRow = strRow;
            layoutstrcol = strCol;
            tupRowNo = layoutStrRow;

            colNo = layoutstrcol;

            ws = wrkSheet;
        }


        /// <summary>
        /// Writes the tuple's label as a hyperlink in the current cell, then each child on the row
        /// below. A leaf child takes the current column and advances colNo, while a nested tuple is
        /// labelled and laid out by recursion from the same column. Example: a tuple at row 5,
        /// column 3 with two leaves, then a nested tuple of two leaves. The leaves go in row 6,
        /// columns 3 and 4, and the nested label in row 6, column 5. Its leaves go in row 7,
        /// columns 5 and 6, so the table row becomes 9.
        /// </summary>
        public void GenerateTupleChildLayout(XsdElement tuple,TupleRelation paraTupRel,ref LayoutDetails lyt)
        {
            TaxonomyManaging tm = new TaxonomyManaging();
            TupleRelation tr = new TupleRelation();

            tr.elementDetails = tuple;
            tr.hasChild = true;

            // A nested call reuses the parent's chain, which already ends with this tuple's href.
            // Only the top tuple writes its own href into the tuple href and relation rows.
            if (paraTupRel != null)
            {
                tr.tupleRelation = paraTupRel.tupleRelation; 
                
            }
            else
            {
                tr.tupleRelation = tm.GetHrefById(tuple.Id);
                ws.Range[ExtensionMethods.Chr(colNo) + lyt.GetTupleHrefRow()].Value2 = tr.tupleRelation; 
                ws.Range[ExtensionMethods.Chr(colNo) + lyt.GetTupleRelationRow()].Value2 = tr.tupleRelation;

            }

            // Holds only while no leaf has moved colNo past the start column.
            if (layoutstrcol >= colNo)
            {
                lyt.TablePlaceholder.StartCol = ExtensionMethods.Chr(colNo + 1);
            }



            string editTupleLbl = "Edit " + tm.GetLabelValue(tm.GetHrefById(tuple.Id), "http://www.xbrl.org/2003/role/label");
            ws.Hyperlinks.Add(ws.Range[ExtensionMethods.Chr(colNo) + tupRowNo], string.Empty, string.Empty, editTupleLbl, editTupleLbl);

            ws.Range[ExtensionMethods.Chr(colNo) + tupRowNo].Columns.AutoFit();
            ws.Range[ExtensionMethods.Chr(colNo) + tupRowNo].EntireRow.AutoFit();

            // Children go on the row below this tuple's label.
            tupRowNo = tupRowNo + 1;


            if (tuple.TupleChildren != null)
            {
                foreach (TupleChild tp in tuple.TupleChildren)
                {
                    TupleRelation tr1 = new TupleRelation();

                    // ElementRef needs at least three colon-separated parts: the first two form
                    // the prefix key and the third the element name.
                    string[] tHref = tp.ElementRef.Split(':');
                    string hrefPres = tHref[0] + ':' + tHref[1];
                    string hrefElem = tHref[2];
                                        
                    
                    XsdElement tpElem = tm.GetHrefByPrefixNameForTuple(hrefPres, hrefElem);

                    if (tpElem.TupleChildren != null)
                    {
                        ws.Range[ExtensionMethods.Chr(colNo) + tupRowNo].Value2 = tm.GetLabelValue(tm.GetHrefById(tpElem.Id), "http://www.xbrl.org/2003/role/label");
                        ws.Range[ExtensionMethods.Chr(colNo) + tupRowNo].Font.Bold = true;
                        ws.Range[ExtensionMethods.Chr(colNo) + tupRowNo].WrapText = true;

                        tr1.elementDetails = tpElem;
                        tr1.hasChild = true;
                        // Chains grow one href per level, so a grandchild of the top tuple gets
                        // three hrefs joined by colons.
                        if (paraTupRel != null)
                        {
                            tr1.tupleRelation = paraTupRel.tupleRelation + ':' + tm.GetHrefById(tpElem.Id); 
                            
                        }
                        else
                        {
                            tr1.tupleRelation = tm.GetHrefById(tuple.Id) + ':' + tm.GetHrefById(tpElem.Id); 
                            
                        }

                        // The nested tuple's chain goes in the href row of the column where its
                        // own children begin.
                        ws.Range[ExtensionMethods.Chr(colNo) + lyt.GetTupleHrefRow()].Value2 = tr1.tupleRelation; 
                        // The recursive call writes its hyperlink over the label just placed in
                        // this cell.
                        GenerateTupleChildLayout(tpElem, tr1,ref lyt);
                        ws.Range[ExtensionMethods.Chr(colNo) + tupRowNo].EntireRow.AutoFit();
                    }
                    else
                    {
                        ws.Range[ExtensionMethods.Chr(colNo) + tupRowNo].Value2 = tm.GetLabelValue(tm.GetHrefById(tpElem.Id), "http://www.xbrl.org/2003/role/label");
                        ws.Range[ExtensionMethods.Chr(colNo) + tupRowNo].Columns.AutoFit();
                        ws.Range[ExtensionMethods.Chr(colNo) + tupRowNo].WrapText = true;
                        tr1.elementDetails = tpElem;
                        tr1.hasChild = false;
                        
                        if (paraTupRel != null)
                        {
                            tr1.tupleRelation = paraTupRel.tupleRelation + ':' + tm.GetHrefById(tpElem.Id);

                        }
                        else
                        {
                            tr1.tupleRelation = tm.GetHrefById(tuple.Id) + ':' + tm.GetHrefById(tpElem.Id);

                        }

                        ws.Range[ExtensionMethods.Chr(colNo) + lyt.GetTupleRelationRow()].Value2 = tr1.tupleRelation;

                        // Each leaf moves the layout end one column beyond it and the table end
                        // column onto it.
                        lyt.EndCol = ExtensionMethods.Chr(colNo + 1);
                        lyt.TablePlaceholder.EndCol = ExtensionMethods.Chr(colNo);

                        colNo = colNo + 1;
                    }
                }
               
                // Only the deepest level moves the table, which sits two rows below it, with the
                // layout ending one row after the table.
                if (layoutLastRow <= tupRowNo)
                {
                    layoutLastRow = tupRowNo;

                    lyt.TablePlaceholder.StartRow = layoutLastRow + 2;
                    lyt.TablePlaceholder.EndRow = layoutLastRow + 2;
                    lyt.EndRow = lyt.TablePlaceholder.EndRow + 1;

                    
                }


                // Undoes the earlier increment so the caller goes on at its own row; a tuple
                // without children keeps the increment.
                tupRowNo = tupRowNo - 1;



            }
        }


        /// <summary>
        /// Writes marker strings in the columns just left and right of the layout and in the rows
        /// just above and below it. It needs the bounds set by GenerateTupleChildLayout; with a
        /// start column of 3, the left markers go in column 2.
        /// </summary>
        public void GenerateIdsForLayout(LayoutDetails lyt)
        {
            int layoutStart = lyt.StartRow - 1;
            int layoutEnd = lyt.EndRow + 1;
            string layoutStartCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lyt.StartCol) - 1);
            string layoutEndCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lyt.EndCol) + 1);

            int tableStartCol = ExtensionMethods.Asc(lyt.GetActualStartCol());
            int tableEndCol = ExtensionMethods.Asc(lyt.GetActualEndCol());
            int tableStartRow = lyt.GetActualStartRow();
            int tableEndRow = lyt.GetActualEndRow();

            // The tuple label block runs from the start row to two rows above the table, the gap
            // GenerateTupleChildLayout leaves.
            Placeholder typeintuple = new Placeholder();

            typeintuple.PlaceholderId = "#TUPLE#";
            typeintuple.StartRow = layoutStrRow;
            typeintuple.EndRow = lyt.TablePlaceholder.StartRow-2;
            typeintuple.StartCol = lyt.StartCol;
            typeintuple.EndCol = lyt.TablePlaceholder.EndCol;

            lyt.Placeholders.Add(typeintuple);

            // Each placeholder's id goes in the left marker column at its first row, and
            // FormatRange formats its rectangle.
            foreach (Placeholder ph in lyt.Placeholders)
            {
                ws.Range[layoutStartCol + ph.StartRow].Value2 = ph.PlaceholderId;
                Excel.Range shadeCells = ws.get_Range(ph.StartCol + ph.StartRow, ph.EndCol + ph.EndRow);
                lyt.FormatRange(ph, ref shadeCells);

            }





            // Border the tuple block, which ends two rows above the table's end row.
            ws.get_Range(lyt.StartCol + layoutStrRow, lyt.TablePlaceholder.EndCol + (lyt.TablePlaceholder.EndRow - 2)).Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
           



            // Four corner markers sit diagonally outside the layout.
            ws.Range[layoutStartCol + layoutStart].Value2 = "#LAYOUTSCSR#";
            ws.Range[layoutEndCol + layoutStart].Value2 = "#LAYOUTECSR#";

            ws.Range[layoutStartCol + layoutEnd].Value2 = "#LAYOUTSCER#";
            ws.Range[layoutEndCol + layoutEnd].Value2 = "#LAYOUTECER#";


            ws.Range[layoutStartCol + layoutStrRow].Value2 = "#TUPLE#";

           
            ws.Range[layoutStartCol + (lyt.TablePlaceholder.StartRow - 2)].Value2 = "#TUPLE#";

            // #TABLE# markers go left of the layout one row above its lower edge, left of the
            // table one row above it, and right of the table on the top marker row.
            ws.Range[ExtensionMethods.Chr(ExtensionMethods.Asc(lyt.StartCol) - 1) + (layoutEnd - 1)].Value2 = "#TABLE#";
            ws.Range[ExtensionMethods.Chr(ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol) - 1) + (lyt.TablePlaceholder.StartRow-1)].Value2 = "#TABLE#";

            ws.Range[ExtensionMethods.Chr(ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol) + 1) + layoutStart].Value2 = "#TABLE#";

            ws.get_Range(lyt.TablePlaceholder.StartCol + lyt.TablePlaceholder.StartRow, lyt.TablePlaceholder.EndCol + lyt.TablePlaceholder.EndRow).Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
            // Unlocked cells stay editable when the worksheet is protected.
            ws.get_Range(lyt.TablePlaceholder.StartCol + lyt.TablePlaceholder.StartRow, lyt.TablePlaceholder.EndCol + lyt.TablePlaceholder.EndRow).Locked = false;

            
        }
    }
}
