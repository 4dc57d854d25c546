/*
 * A dialog that lists tuple labels and, on Add, inserts a new row into a tuple table on the active
 * Excel worksheet. The constructor maps each label to its element id and fills the combo box.
 * btnAdd_Click turns the chosen label back into an id and builds a colon-joined relation path with
 * GetTupleRelationOfClickedItem. It then finds the insertion row with GetStartRowForSelectedTuple
 * and calls AddNewTupleRow. That method unlocks the sheets, inserts and clears the row, unlocks
 * either the tuple's column span or the whole row, and locks the sheets again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;

namespace braroMex.braroMexCore.UI.Forms
{
    public partial class AddTupleChild : Form
    {
        private readonly TaxonomyManaging txm = new TaxonomyManaging();

        private TupleRelation tpRel = new TupleRelation();
        private List<string> _nameList = new List<string>();
        private List<string> _idLst = new List<string>();
        /// <summary>
        /// Snapshot of the active cell when the dialog opens; later layout lookups use this
        /// position, not the selection at click time.
        /// </summary>
        private int _curRow = 0;
        private int _curCol = 0;
        /// <summary>
        /// Maps label text back to element id, because the combo box holds only labels.
        /// </summary>
        private Dictionary<string, string> dic = new Dictionary<string, string>();
        private Worksheet _ws = null;
        public AddTupleChild(List<string> lst, Worksheet ws)
        {
            InitializeComponent();
            _curRow = ws.Application.ActiveCell.Row;
            _curCol = ws.Application.ActiveCell.Column;
            
            _idLst = lst;
            _ws = ws;

            for (int index = 0; index < _idLst.Count; index++)
            {
                // Every id gets a dictionary entry, but the first id is left out of the combo
                // list. Two ids with the same label text make Add throw here.
                dic.Add(txm.GetLabelValue(_idLst[index], "http://www.xbrl.org/2003/role/label"), _idLst[index]);
                if(index>0)
                _nameList.Add(txm.GetLabelValue(_idLst[index], "http://www.xbrl.org/2003/role/label"));
            }

            cmbxTuple.DataSource = _nameList;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string tag = "", tupRel = "";
            bool isParent = false;
            int nwRo = 0;

            // SelectedValue is label text from _nameList, so the dictionary turns it back into the
            // element id.
            if (dic.ContainsKey(cmbxTuple.SelectedValue.ToString()))
            {
                tag = dic[cmbxTuple.SelectedValue.ToString()];
            }
            else
            {
                return;
            }

            if (tag != "")
            {
                // Reverses the caller's list in place, so every later method sees the reversed
                // order. After reversal, index 0 holds the element that was last, and the parent
                // test below compares against it.
                _idLst.Reverse();

                tupRel = GetTupleRelationOfClickedItem(tag, _idLst);
                nwRo = GetStartRowForSelectedTuple(tupRel, _curCol, _curRow);

                if (_idLst[0] == tag)
                    isParent = true;
            }

            AddNewTupleRow(tupRel, nwRo, isParent);

            this.Close();
        }


        public int GetStartRowForSelectedTuple(string tupleName, int curCol, int curRow)
        {
            // The search starts one row below the active cell.
            curRow = curRow + 1;
            try
            {
                LayoutDetails lytRol = tpRel.GetLayoutFromSheet(curCol, curRow, _ws);
                int rwTup = lytRol.GetTupleRelationRow();
                // Moves left while the tuple-relation header contains tupleName, stopping at the
                // layout's start column. Example: headers in columns 3–5 match and curCol is 5.
                // The loop stops at 2, so tupCol becomes column 3.
                while (_ws.get_Range(curCol.Chr() + "" + rwTup.ToString()).Value2.ToString().Contains(tupleName))
                {
                    curCol--;

                    if (curCol <= lytRol.StartCol.Asc())
                    {
                        curCol--;
                        break;
                    }

                }

                string tupCol = (curCol + 1).Chr();
                // Moves down past locked cells in the tuple's first column, but not beyond the
                // table's end row.
                while (Convert.ToBoolean(_ws.get_Range(tupCol + "" + curRow.ToString()).Locked) && curRow <= lytRol.TablePlaceholder.EndRow)
                {
                    curRow++;
                }
            }
            catch (Exception ex)
            {
                // Any Excel or null-value failure is only logged, and the row reached so far is
                // still used.
                Console.WriteLine(ex.ToString());
            }


            // Returns the last row passed over, one above the first unlocked cell found.
            return curRow - 1;
        }

        public void  AddNewTupleRow(string tupRel, int newRow,bool isParent)
        {
            LayoutDetails lytDets = tpRel.GetLayoutFromSheet(_curCol, _curRow, _ws);

            Startup clsStrt = new Startup();

            // Limits user selection to unlocked cells, so the rows locked below cannot be
            // selected.
            _ws.EnableSelection = XlEnableSelection.xlUnlockedCells;
            
            try
            {
                Startup.UnlockAllSheets(_ws.Name);

                //add 1 row to the insert range
                Range newRng = _ws.get_Range(lytDets.StartCol + "" + newRow, (lytDets.EndCol.Asc() - 1).Chr() + "" + newRow).EntireRow;

                //insert row and copy format from row below
                Range insRng = _ws.get_Range(lytDets.GetActualStartCol() + "" + newRow);

                // Inserts at newRow and shifts cells down. Every step after this treats row newRow
                // + 1 as the added row.
                insRng.Insert(XlInsertShiftDirection.xlShiftDown, newRng.Copy(Type.Missing));


                //clear table contents in insert row
                int stCol = lytDets.TablePlaceholder.StartCol.Asc();
                int edCol = lytDets.TablePlaceholder.EndCol.Asc();
                for (int indx = stCol; indx <= edCol; indx++)
                {
                    Range tmp = _ws.get_Range(indx.Chr() + "" + (newRow + 1));
                    if (tmp.Value2 != null)
                    {
                        // Cells holding the "Add Text Box" marker keep their value; every other
                        // non-empty cell in the table columns is cleared.
                        if (tmp.Value2.ToNullString() != "Add Text Box")
                        {
                            tmp.Value2 = null;
                        }
                    }
                }

                //lock the complete row
                _ws.get_Range(lytDets.StartCol + "" + (newRow + 1), (lytDets.EndCol.Asc() - 1).Chr() + "" + (newRow + 1)).Locked = true;

                //get selected tuples range, unlock it and change colour
                if (!isParent)
                {
                    // For a child tuple, only the columns whose relation header matches tupRel
                    // become editable, and their fill pattern is removed.
                    Range tupLckRng = GetSelectedTupleRangeFromStartForNewRow(tupRel, lytDets, newRow);
                    tupLckRng.Locked = false;
                    tupLckRng.Interior.Pattern = XlPattern.xlPatternNone;

                }
                else
                {
                    // For the parent tuple, the whole row from the start column to the column
                    // before EndCol becomes editable.
                    _ws.get_Range(lytDets.StartCol + "" + (newRow + 1), (lytDets.EndCol.Asc() - 1).Chr() + "" + (newRow + 1)).Locked = false;
                    _ws.get_Range(lytDets.StartCol + "" + (newRow + 1), (lytDets.EndCol.Asc() - 1).Chr() + "" + (newRow + 1)).Borders.LineStyle = XlLineStyle.xlDot;
                }


                _ws.get_Range(lytDets.StartCol + "" + (newRow + 1), (lytDets.EndCol.Asc() - 1).Chr() + "" + (newRow + 1)).Borders.LineStyle = XlLineStyle.xlDot;

                Startup.LockAllSheets(_ws.Name);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        public Range GetSelectedTupleRangeFromStartForNewRow(string tupleRel,LayoutDetails lyt, int newRow)
        {
            TupleRelation tpRel = new TupleRelation();
            int curRow = newRow;
            int curCol = ((lyt.StartCol.ToString()).Asc());

            string strStCol = ""; string strEnCol = "";int rwTup = lyt.GetTupleRelationRow();
            // Convert.ToString turns an empty header cell into an empty string, so Contains
            // returns false there. Contains is a substring test, so a header "A:B:C" also matches
            // tupleRel "A:B".
            while (!Convert.ToString(_ws.get_Range(curCol.Chr() + "" + rwTup.ToString()).Value2).Contains(tupleRel))
            {

                curCol++;
                // Both scans stop one column before EndCol, then step one more column before
                // leaving the loop.
                if (curCol >= lyt.EndCol.Asc() - 1)
                {
                    curCol++;
                    break;
                }
            }

            strStCol = curCol.Chr();
            while (Convert.ToString(_ws.get_Range(curCol.Chr() + "" + rwTup.ToString()).Value2).Contains(tupleRel))
            {

                curCol++;
                if (curCol >= lyt.EndCol.Asc() - 1)
                {
                    curCol++;
                    break;
                }
            }

            // The second scan stops on the first column that does not match, so the span ends one
            // column to its left.
            strEnCol = (curCol - 1).Chr();



            // The returned range lies on newRow + 1, matching the row that AddNewTupleRow treats
            // as added.
            if ((strStCol) != "" && (strEnCol) !="")
                return _ws.get_Range(strStCol + "" + (curRow + 1), strEnCol + "" + (curRow + 1));
            else return null;

        }


        public string GetTupleRelationOfClickedItem(string tag, List<string> tupEle)
        {
            string strTupArr = "";

            try
            {
                List<string> tmpLst = tupEle;
                
                // Collects ids up to and including tag. Example: ["A","B","C"] with tag "B" gives
                // "A:B:", and the last colon is then removed, leaving "A:B".
                for (int index = 0; index < tmpLst.Count(); index++)
                {
                    if (tmpLst[index] != tag)
                    {
                       
                        strTupArr = strTupArr + tmpLst[index] + ":";

                    }
                    else
                    {
                      
                        strTupArr = strTupArr + tmpLst[index] + ":";
                        break;
                    }
                }

                // With an empty list, LastIndexOf returns -1 and Remove throws. The catch shows
                // the exception and returns an empty string.
                strTupArr = strTupArr.Remove(strTupArr.LastIndexOf(':'), 1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return strTupArr;
        }
    }
}
