/*
 * Converts Excel worksheets embedded in a Word document into pasted content through Office COM
 * automation, then saves the result under a new name. ProcessWordConversion registers the form's
 * completion callback and runs ReadAndProcessDocument. That method prepares a one-sheet temporary
 * workbook, opens the document hidden, deletes comments and accepts revisions, and replaces each
 * embedded Excel object with a paste of its used range. It can also delete table columns whose
 * cells are blank in every row, then saves. Progress goes to the static
 * FrmWordConversion.frmMainObject form, and that form's disposal is treated throughout as a
 * request to stop. Process snapshots taken before and after conversion let new windowless Excel
 * instances be killed, and releaseObjects quits Word and releases the COM references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WordDocXTool
{
    public class ConversionToolHelper
    {
        #region Properties

        public static int _progressCount = 0;
        public static bool _deleteEmptyColumns = false;
        /// <summary>
        /// Target path chosen by the caller; saveFileAndDispose keeps everything up to its last '.'
        /// and swaps in the source file's extension.
        /// </summary>
        public string _savedFileName = null;

        #endregion
        #region Word Conversion Process
        /// <summary>
        /// Runs the whole conversion synchronously and returns true, also when fileNameToProcess is
        /// null, in which case nothing is done and the callback is not stored. The file and flag
        /// are packed in the order ReadAndProcessDocument unpacks them: path at index 0, flag at
        /// index 1. If an exception escapes to here, the callback is called with false.
        /// </summary>
        public bool ProcessWordConversion(string fileNameToProcess, string savedFileName, bool deleteEmptyCol, WordDocXTool.FrmWordConversion.ActionCompletedEvent functCompleted)
        {
            try
            {
                // These lists are recreated on each run, so process snapshots and the count of
                // failed edits from an earlier conversion on this instance do not carry over.
                procListBefore = new List<Process>();
                procListAfter = new List<Process>();
                _savedFileName = savedFileName;
                rngListTem = new List<Microsoft.Office.Interop.Word.Range>();
                if (fileNameToProcess != null)
                {
                    FrmWordConversion.frmMainObject.ConversionCompleted = new FrmWordConversion.ActionCompletedEvent(functCompleted);
                    List<object> objList = new List<object>();
                    objList.Add(fileNameToProcess);
                    objList.Add(deleteEmptyCol);
                    ReadAndProcessDocument(objList);
                }
            }
            catch
            {
                FrmWordConversion.frmMainObject.ConversionCompleted(false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Running fractional progress percentage that CalcProgressValue adds to; reset to zero at
        /// the start of each document and shared by both phases.
        /// </summary>
        public double _actualCount = 0;
        /// <summary>
        /// Set by ConvertInlineShapes when the document has one inline shape left; both
        /// ConvertSheet methods then skip the column break after the pasted content.
        /// </summary>
        public bool _isLastInlineShape = false;
        /// <summary>
        /// Excel process started by OpenExcelApplication; releaseObjects kills it if it is still
        /// running.
        /// </summary>
        Process procOpenExcel = null;
        /// <summary>
        /// Ranges of shapes whose in-place edit failed; its count selects the sheet of the
        /// temporary workbook read by the two-argument ConvertSheet.
        /// </summary>
        List<Microsoft.Office.Interop.Word.Range> rngListTem = null;
        /// <summary>
        /// Snapshots taken around the conversion; DeleteExcelAdditionalProcess compares them by
        /// process Id.
        /// </summary>
        List<Process> procListBefore = null;
        List<Process> procListAfter = null;
        public void ReadAndProcessDocument(object objListTemp)
        {

            // Expects the List<object> built by ProcessWordConversion; any other argument makes
            // the cast yield null and the indexing throw here, before the try, so the finally
            // block does not run.
            string file = (objListTemp as List<object>)[0].ToString();
            bool deleteEmptycol = Convert.ToBoolean((objListTemp as List<object>)[1]);
          
            _actualCount = 0;
            int ProgressBarCount = 0;
            int totalInlineShapes = 0;
            object missing = System.Type.Missing;
            object objFile = file;
            Document docs = null;
            StartProgressBar();
            // Taken before CreateExcelFile and before Word starts, so the Excel instances started
            // by CreateExcelFile and by editing embedded objects count as new when
            // DeleteExcelAdditionalProcess runs.
            procListBefore = Process.GetProcesses().ToList();
            // Rebuilds the temporary one-sheet workbook that the two-argument ConvertSheet opens
            // when an embedded object cannot be edited in place.
            CreateExcelFile();
            ApplicationClass wordObject = new ApplicationClass();
            try
            {
                try
                {
                    docs = wordObject.Documents.Open(ref objFile, ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing);

                    wordObject.Visible = false;
                    // Comments are deleted one by one with a closed-form check between them;
                    // returning here skips saving and goes straight to the finally block, which
                    // reports false because the form is disposed.
                    foreach (Comment item in docs.Comments)
                    {
                        if (CheckIfFormClosed())
                            return;
                        else
                            item.Delete();
                    }

                    // A failure to accept revisions or turn tracking off is ignored, and
                    // conversion continues with revisions left as they are.
                    try
                    {
                        docs.AcceptAllRevisions();
                        docs.TrackRevisions = false;
                    }
                    catch { }

                    // ProgressBarCount is the number of phases sharing the bar, so each phase can
                    // add at most 100 / ProgressBarCount percent; with 2 phases and 5 shapes each
                    // shape adds 10, bringing the shape phase to 50.
                    if (deleteEmptycol)
                        ProgressBarCount = 2;
                    else
                        ProgressBarCount = 1;
                    totalInlineShapes = docs.InlineShapes.Count;
                    // The count taken before conversion is passed so the per-shape step stays
                    // fixed while converted shapes disappear from the document.
                    ConvertInlineShapes(totalInlineShapes, ProgressBarCount, docs, file);

                    // Taken after the embedded workbooks have been edited and closed, so Excel
                    // instances they left running appear only in this list.
                    procListAfter = Process.GetProcesses().ToList();

                    DeleteExcelAdditionalProcess();

                    if (deleteEmptycol)
                    {
                        DeleteEmptyColumnsInTable(docs, ProgressBarCount);
                        deleteEmptycol = false;
                    }
                    // With (1, 1) CalcProgressValue computes a step of 100, which together with
                    // any current value reaches 100, so the bar is set to 98 rather than full.
                    CallProgressBarIncrement(1, 1);
                    // The form is hidden through Invoke so the change runs on the thread that owns
                    // it; this is skipped once the form is disposed.
                    if (!FrmWordConversion.frmMainObject.IsDisposed)
                    {
                        FrmWordConversion.frmMainObject.Invoke((MethodInvoker)(() =>
                        {
                            FrmWordConversion.frmMainObject.Hide();
                        }));
                    }


                    // Saves under the derived name unless the form has been closed, then quits
                    // Word; an exception it rethrows lands in the catch below.
                    saveFileAndDispose(file, docs, wordObject);

                }
                catch (Exception ex)
                {
                    // Any failure above hides the form, shows the exception text and quits Word
                    // without saving through releaseObjects.
                    if (!FrmWordConversion.frmMainObject.IsDisposed)
                    {
                        FrmWordConversion.frmMainObject.Invoke((MethodInvoker)(() =>
                        {
                            FrmWordConversion.frmMainObject.Visible = false;
                        }
                        ));
                    }

                    string msg = "Error occur while processing";
                    FrmExceptionWindow.ShowDialog(msg, ex.Message + System.Environment.NewLine + ex.StackTrace, "Error");
                    releaseObjects(docs, wordObject, file, missing);
                }
            }
            finally
            {
                // Once this try is entered the callback always runs: false when the form is
                // disposed, otherwise true, including after an error was shown by the catch block.
                if (FrmWordConversion.frmMainObject.IsDisposed)
                {
                    FrmWordConversion.frmMainObject.ConversionCompleted(false);
                }
                else if (!FrmWordConversion.frmMainObject.IsDisposed)
                {
                    FrmWordConversion.frmMainObject.ConversionCompleted(true);
                }
            }
        }

        /// <summary>
        /// Kills processes that appeared between the two snapshots, matched by Id, whose name
        /// contains "excel" in any letter case and that have no main window, so new Excel instances
        /// with a window are left alone. Example: with Ids 10, 20 and 31 after and 10 and 20
        /// before, only 31 is examined. Processes that have exited or cannot be killed are skipped.
        /// </summary>
        private void DeleteExcelAdditionalProcess()
        {
            List<Process> procList=new List<Process>();
            bool found;
            foreach (Process p in procListAfter)
            {
                found = false;
                foreach (Process p2 in procListBefore)
                {
                    if (p2.Id == p.Id)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    procList.Add(p);
                }

            }

            foreach (Process p in procList.Where((item)=>item.ProcessName.ToLower().IndexOf("excel")>=0 && item.MainWindowHandle == IntPtr.Zero))
            {
                try
                {
                    if (!p.HasExited)
                        p.Kill();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the fixed temp-folder path shared with the two-argument ConvertSheet, first
        /// deleting any file already there so CreateExcelFile writes a fresh one.
        /// </summary>
        private string DeleteTempExcelFile()
        {
            string tempExcelfileName = System.IO.Path.GetTempPath() + "abc.xls";
            if (File.Exists(tempExcelfileName))
            {
                File.Delete(tempExcelfileName);
            }
            return tempExcelfileName;
        }

        /// <summary>
        /// Writes an empty workbook with exactly one sheet to the temporary path. A new
        /// single-sheet workbook is saved in xlWorkbookNormal format; otherwise the first sheet is
        /// deleted until one remains and Close(true, path) saves it there. Errors are swallowed, so
        /// the file may be absent afterwards, in which case the two-argument ConvertSheet does
        /// nothing. Excel is released without Quit, so its process is among those
        /// DeleteExcelAdditionalProcess may kill.
        /// </summary>
        private void CreateExcelFile()
        {
            string tempExcelfileName = DeleteTempExcelFile();
            Excel.Application excApp = null;
            try
            {
                object m1 = System.Type.Missing;
                object m0 = System.Reflection.Missing.Value;
                excApp = new Excel.ApplicationClass();
                excApp.UserControl = false;
                excApp.DisplayAlerts = false;

                Excel.Workbook excWkBk = excApp.Workbooks.Add(Type.Missing);
                if (excWkBk.Sheets.Count == 1)
                {
                    excWkBk.SaveAs(tempExcelfileName, Excel.XlFileFormat.xlWorkbookNormal, m0, m0, m0,
                        m0, Excel.XlSaveAsAccessMode.xlExclusive, m0, m0, m0, m0, m0);
                    excWkBk.Close(true, tempExcelfileName, m0);
                }
                else
                {
                    // Sheet 1 is always deleted and i is reset to 0, so after i++ the loop
                    // rechecks the shrinking count; with three sheets, two deletions leave one and
                    // the loop ends.
                    for (int i = 0; i < excWkBk.Sheets.Count; i++)
                    {
                        if (excWkBk.Sheets.Count == 1)
                            break;
                        Excel.Worksheet m5 = (Excel.Worksheet)excWkBk.Sheets[1];
                        m5.Delete();
                        i = 0;
                    }
                    excWkBk.Close(true, tempExcelfileName, m0);
                }
                Marshal.ReleaseComObject(excWkBk);
            }
            catch
            { }
            finally
            {
                if (excApp != null)
                {
                    Marshal.ReleaseComObject(excApp);
                    // Collecting and waiting for finalizers lets the runtime drop any remaining
                    // wrappers around the Excel COM objects.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    excApp = null;
                }
            }
        }
        #region functions

        /// <summary>
        /// Walks the document's inline shapes and hands each one with ProgID Excel.Sheet.8 or
        /// Excel.Sheet.12 to EditEmbeddedObject; other shapes only advance progress. Each shape
        /// adds 100 / ProgressBarCount / inlineShapesCount percent. Any exception, including the
        /// one EditEmbeddedObject rethrows, ends the loop without a message from here.
        /// </summary>
        private void ConvertInlineShapes(int inlineShapesCount,int ProgressBarCount, Document docs, object file)
        {
            int totalInlineShapes = 0;
            try
            {
                if (CheckIfFormClosed())
                    return;

                totalInlineShapes = docs.InlineShapes.Count;
                if (docs.InlineShapes != null && docs.InlineShapes.Count > 0)
                {
                    object missing = System.Reflection.Missing.Value;
                    foreach (InlineShape inlineShape in docs.InlineShapes)
                    {
                        if (CheckIfFormClosed())
                            return;
                        // Counted live: as pasted content replaces converted shapes, the
                        // document's count falls and reaches 1 when one inline shape remains, or
                        // from the start if there is only one.
                        if(docs.InlineShapes.Count==1)
                        {
                            _isLastInlineShape = true;
                        }
                        // Progress advances before the shape is handled, so a shape that fails
                        // still counts toward the total.
                        CallProgressBarIncrement(ProgressBarCount, inlineShapesCount);
                        if (inlineShape.OLEFormat != null )
                        {
                            if (inlineShape.OLEFormat.ProgID != null)
                            {
                                string strProgID = inlineShape.OLEFormat.ProgID;
                                switch (strProgID)
                                {
                                    case "Excel.Sheet.8": EditEmbeddedObject(docs, inlineShape, file); break;
                                    case "Excel.Sheet.12": EditEmbeddedObject(docs, inlineShape, file); break;
                                }
                            }
                        }
                    }
                }
            }

            catch
            { }
        }

        /// <summary>
        /// Deletes paragraphs of the active document whose text equals the literal string "^12",
        /// re-reading Paragraphs.Count on every pass because deletions shorten the collection;
        /// errors are swallowed.
        /// </summary>
        private void DeleteBlankPages(int ProgressBarCount, ApplicationClass wordObject)
        {
            try
            {
                if (CheckIfFormClosed())
                    return;
                object no = System.Reflection.Missing.Value;
                for (int i = 1; i <=wordObject.ActiveDocument.Paragraphs.Count; i++)
                {
                    //check the form closing by the user
                    if (CheckIfFormClosed())
                        return;
                    //end - checking code

                    CallProgressBarIncrement(ProgressBarCount, wordObject.ActiveDocument.Paragraphs.Count);//updates the progress bar
                    if (wordObject.ActiveDocument.Paragraphs[i].Range.Text == "^12")
                    {
                        wordObject.ActiveDocument.Paragraphs[i].Range.Select();
                        wordObject.ActiveDocument.Paragraphs[i].Range.Delete(ref no, ref no);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Resets the bar and label to 1% and pumps messages with DoEvents so the change is drawn
        /// before the long COM work begins; errors are ignored.
        /// </summary>
        private void StartProgressBar()
        {
            try
            {
                FrmWordConversion.frmMainObject.progressBar.Value = 1;
                FrmWordConversion.frmMainObject.progressBar.Refresh();
                FrmWordConversion.frmMainObject.lblPercentage.Text = "1%";
                FrmWordConversion.frmMainObject.lblPercentage.Refresh();
                Application.DoEvents();
            }
            catch { }
        }

        /// <summary>
        /// For each table, getEmptyColumns returns the indices of columns blank in every row,
        /// highest first, and each is deleted; working from the right keeps the lower indices valid
        /// after a deletion. A column Word refuses to delete is skipped. Each table adds 100 /
        /// ProgressBarCount / table-count percent to the total the shape phase reached.
        /// </summary>
        private void DeleteEmptyColumnsInTable(Document docs, int ProgressBarCount)
        {
            if (CheckIfFormClosed())
                return;
            try
            {
                List<int> lstOfEmptyCol = new List<int>();
                foreach (Table _nowTable in docs.Tables)
                {
                    //check the form closing by the user
                    if (CheckIfFormClosed())
                        return;
                    //end - checking code

                    CallProgressBarIncrement(ProgressBarCount, docs.Tables.Count);//updates the progress bar
                    lstOfEmptyCol = getEmptyColumns(_nowTable);
                    if (lstOfEmptyCol != null)
                    {
                        foreach (int i in lstOfEmptyCol)
                        {
                            if (CheckIfFormClosed())
                                return;
                            try
                            {
                                _nowTable.Columns[i].Delete();
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// DoEvents first processes pending window messages so a close requested by the user takes
        /// effect before IsDisposed is read; true tells the caller to stop.
        /// </summary>
        private bool CheckIfFormClosed()
        {
            Application.DoEvents();
            if (FrmWordConversion.frmMainObject.IsDisposed)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Sets the bar to 100 when totalNumberProcess is 0, otherwise to the cumulative value from
        /// CalcProgressValue, then repaints the bar and label. Nothing is drawn once the form is
        /// disposed, but DoEvents still runs.
        /// </summary>
        private void CallProgressBarIncrement(int totalNumberProcess, int numberOfProcess)
        {
            if (!FrmWordConversion.frmMainObject.IsDisposed)
            {
                // Raises the value by one and restores it, leaving it unchanged; the check keeps
                // the temporary raise from going past 100.
                if (FrmWordConversion.frmMainObject.progressBar.Value < 100)
                {
                    FrmWordConversion.frmMainObject.progressBar.Value = FrmWordConversion.frmMainObject.progressBar.Value + 1;
                    FrmWordConversion.frmMainObject.progressBar.Value = FrmWordConversion.frmMainObject.progressBar.Value - 1;
                }
                if (totalNumberProcess == 0)
                    FrmWordConversion.frmMainObject.progressBar.Value = 100;
                else
                    FrmWordConversion.frmMainObject.progressBar.Value = CalcProgressValue(totalNumberProcess, numberOfProcess);
                FrmWordConversion.frmMainObject.progressBar.Refresh();
                FrmWordConversion.frmMainObject.progressBar.Update();
                FrmWordConversion.frmMainObject.lblPercentage.Text = FrmWordConversion.frmMainObject.progressBar.Value.ToString() + "%";
                FrmWordConversion.frmMainObject.lblPercentage.Refresh();
            }
            Application.DoEvents();
        }

        private List<int> getEmptyColumns(Table nowTable)
        {
            try
            {
                if (CheckIfFormClosed())
                    return null;
                List<int> emptyCols = new List<int>();
                for (int i = 1; i <= nowTable.Rows.Count; i++)
                {
                    if (CheckIfFormClosed())
                        return null;
                    if (i == 1)
                    {
                        for (int j = 1; j <= nowTable.Columns.Count; j++)
                        {
                            //check the form closing by the user
                            CheckIfFormClosed();
                            //end - checking code

                            try
                            {
                                // A cell that cannot be fetched at (i, j) throws, and the empty
                                // catch leaves that column out of the candidates.
                                Cell _cell = nowTable.Cell(i, j);
                                if (_cell != null && _cell.Range != null && _cell.Range.Text != null)
                                {
                                    string strText = _cell.Range.Text.Trim().Replace(" ", "");
                                    if (
                                        (strText.ToLower().Equals("\r\u0007")) ||  
                                        (strText.ToLower().Equals("\u0007")) ||    
                                        (string.IsNullOrEmpty(strText))
                                        )
                                    {
                                        // The cell's own ColumnIndex is stored, and that index is
                                        // later passed to Columns[i].Delete().
                                        emptyCols.Add(_cell.ColumnIndex);

                                    }
                                }
                            }
                            catch {
                                   }
                        }
                        // With no blank cell in row 1 no column can qualify, so the remaining rows
                        // are not read.
                        if (emptyCols.Count == 0)
                            break;
                    }
                    else
                    {
                        // Iterates a copy because candidates are removed from emptyCols inside the
                        // loop; if fetching a cell fails, that candidate is kept.
                        foreach (int j in emptyCols.ToArray())
                        {
                            if (CheckIfFormClosed())
                                return null;
                            try
                            {
                                Cell _cell = nowTable.Cell(i, j);
                                if (_cell != null && _cell.Range != null && _cell.Range.Text != null)
                                {
                                    string strText = _cell.Range.Text.Trim().Replace(" ", "");
                                    if (
                                        (!strText.ToLower().Equals("\r\u0007")) &&
                                        (!strText.ToLower().Equals("\u0007")) &&
                                        (!string.IsNullOrEmpty(strText))
                                        )
                                    {
                                        emptyCols.Remove(j);
                                    }
                                }

                                if (emptyCols.Count == 0)
                                {
                                    break;
                                }
                            }
                            catch{ }
                        }
                        if (emptyCols.Count == 0)
                            break;
                    }
                }
                // Candidates were added in ascending column order, so reversing yields highest
                // first for deletion.
                emptyCols.Reverse();
                return emptyCols;

            }
            catch (Exception ex)
            {
                string msg = "Error occur while processing";
                return null;
            }
        }

        /// <summary>
        /// Builds the output path from _savedFileName by replacing the text from its last '.' with
        /// the source's extension: source "C:\in\a.doc" and saved "C:\out\b.docx" give
        /// "C:\out\b.doc". A name without '.' makes Substring throw and takes the error path. If
        /// the form was closed the document is only marked as saved. On an error, Word is quit
        /// without saving and the exception is rethrown to ReadAndProcessDocument.
        /// </summary>
        private void saveFileAndDispose(object file, Document docs, Microsoft.Office.Interop.Word.Application wordObject)
        {
            object saveOption = WdSaveOptions.wdSaveChanges;
            object doNotSaveOption = WdSaveOptions.wdDoNotSaveChanges;
            object format = WdOriginalFormat.wdOriginalDocumentFormat;
            object nullobject = System.Reflection.Missing.Value;
            try
            {
                string strFile = file.ToString();
                string strExt = strFile.Substring(strFile.LastIndexOf("."));
                string strFileSaved = _savedFileName;
                strFileSaved = strFileSaved.Replace(strFileSaved.Substring(strFileSaved.LastIndexOf(".")).ToString(), strExt);
                object fileName = strFileSaved;
                if(!FrmWordConversion.frmMainObject.IsDisposed)
                    docs.SaveAs(ref fileName, ref nullobject, ref nullobject, ref nullobject, ref nullobject, ref nullobject, ref nullobject,
                ref nullobject, ref nullobject, ref nullobject, ref nullobject, ref nullobject, ref nullobject, ref nullobject,
                ref nullobject, ref nullobject);
               else
                    docs.Saved=true;
                fileName = null;
                releaseObjects(docs, wordObject, file, nullobject);

            }
            catch (Exception ex)
            {
                FrmWordConversion.frmMainObject.Visible = false;
                wordObject.Quit(ref doNotSaveOption, ref format, ref nullobject);
                string msg = "Error occur while processing";
                throw;
            }
        }

        /// <summary>
        /// Returns the cumulative percentage after one more step. The step is 100 /
        /// totalNumberProcess / numberOfProcess; it is added to _actualCount, and the sum is
        /// truncated by cutting its text form at the first '.' and capped at 98. A step that would
        /// bring the current bar value to 100 or more returns 98 without accumulating. Example: 1
        /// phase, 4 shapes gives steps of 25: 25, 50, 75, then 25 + 75 &gt;= 100 returns 98.
        /// </summary>
        public int CalcProgressValue(int totalNumberProcess, int numberOfProcess)
        {
            /**Calcuate the progress value for the progrss bar**/
            double total = 100d / totalNumberProcess;
            total = total / numberOfProcess;
            if (total + FrmWordConversion.frmMainObject.progressBar.Value >= 100)
                return 98;
            else
                _actualCount += (total);

            string a = _actualCount.ToString();
            if (a.IndexOf(".") > 0)
                a = a.Substring(0, a.IndexOf("."));

            if (Convert.ToInt32(a) >= 98)
                return 98;
            else
                return Convert.ToInt32(a);
        }
        #endregion
        /// <summary>
        /// Quits Word through the document's Application without saving, which discards unsaved
        /// edits, then releases the Word and document COM references; clearing the parameters only
        /// affects local copies. It then kills the Excel process started by OpenExcelApplication if
        /// it is still running, and when procOpenExcel is null the resulting exception is
        /// swallowed. If anything else fails, the error is shown and only the document reference is
        /// released.
        /// </summary>
        private void releaseObjects(Document docs, Microsoft.Office.Interop.Word.Application wordObject, object file, object nullobject)
        {
            object saveOption;
            object format;
            try
            {
                saveOption = WdSaveOptions.wdDoNotSaveChanges;
                format = WdOriginalFormat.wdOriginalDocumentFormat;
                try
                {
                    docs.Application.Quit(ref saveOption, ref format, ref nullobject);
                }
                catch { }
                object miss = System.Type.Missing;
                Marshal.ReleaseComObject(wordObject);
                Marshal.ReleaseComObject(docs);
                nullobject = null;
                docs = null;
                file = null;
                wordObject = null;

                try
                {
                    if (!procOpenExcel.HasExited)
                    {
                        procOpenExcel.Kill();
                    }
                }
                catch { }
            }
            catch (Exception ex)
            {
                string msg = "Error occur while processing";
                FrmWordConversion.frmMainObject.Visible = false;
                FrmExceptionWindow.ShowDialog(msg, ex.Message+System.Environment.NewLine+ex.StackTrace, "Error Message");
                saveOption = WdSaveOptions.wdDoNotSaveChanges;
                format = WdOriginalFormat.wdOriginalDocumentFormat;
                Marshal.ReleaseComObject(docs);
                nullobject = null;
                docs = null;
                file = null;
                wordObject = null;
            }
        }

        /// <summary>
        /// Opens the embedded workbook with OLEFormat.Edit and passes its active sheet to the
        /// three-argument ConvertSheet, which pastes over the shape's range. If Edit throws, the
        /// two-argument ConvertSheet pastes from the temporary workbook instead. Afterwards Excel
        /// is quit when this is its only workbook; otherwise only this workbook is closed without
        /// saving. Other errors are shown and rethrown to ConvertInlineShapes.
        /// </summary>
        private void EditEmbeddedObject(Document docs, InlineShape inlineShape, object file)
        {
            if (CheckIfFormClosed())
                return;
            Excel.Workbook xlWorkBook = null;
            try
            {
                // OLEFormat.Application is the Word application holding the shape, so this
                // silences Word's alerts during the edit.
                inlineShape.OLEFormat.Application.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                Microsoft.Office.Interop.Word.Range rng = inlineShape.Range;
                try
                {
                    inlineShape.OLEFormat.Edit();
                }
                catch
                {
                    rngListTem.Add(rng);
                    // The range is added first so the count equals this shape's position among
                    // failed edits: the first failure reads sheet 1, the second sheet 2.
                    ConvertSheet(rng,rngListTem.Count);
                    return;
                }
                inlineShape.OLEFormat.Application.Visible = false;

                // The cast throws if the embedded object is not an Excel workbook, and the catch
                // below reports it.
                xlWorkBook = (Excel.Workbook)inlineShape.OLEFormat.Object;
                if (xlWorkBook != null && xlWorkBook.Application.Workbooks.Count == 1)
                    xlWorkBook.Application.Visible=false;
                if (xlWorkBook != null)
                {
                        Excel.Worksheet xlWorkSheet = (Excel.Worksheet)xlWorkBook.ActiveSheet;
                        if (xlWorkSheet != null)
                        {
                          
                            ConvertSheet(xlWorkSheet, xlWorkBook, rng);
                        }
                    if (xlWorkBook != null && xlWorkBook.Application.Workbooks.Count == 1)
                        xlWorkBook.Application.Quit();
                    else
                    {

                        xlWorkBook.Close(false,System.Type.Missing,System.Type.Missing);
                    }
                }
            }
            catch (Exception ex)
            {
                FrmWordConversion.frmMainObject.Visible = false;
                string msg = "Error occur while processing";
                FrmExceptionWindow.ShowDialog(msg, ex.Message+System.Environment.NewLine+ex.StackTrace, "Error");
                throw ex;
            }
        }
        /// <summary>
        /// Copies originalFile over fileName, then starts Excel.exe hidden through the shell with
        /// "/x /high" and the quoted copy as arguments, adding "/t" for .xlt or .xltx files, and
        /// raises its priority to High. The Process is kept in procOpenExcel so releaseObjects can
        /// kill it. Nothing happens if originalFile is missing; copy and start failures are
        /// ignored, and a failed copy still opens whatever is at fileName.
        /// </summary>
        void OpenExcelApplication(string fileName, string originalFile)
        {
            if (System.IO.File.Exists(originalFile))
            {
                try
                {
                    File.Copy(originalFile, fileName, true);
                }
                catch
                {
                }
                try
                {
                    System.IO.FileInfo fi = new FileInfo(fileName);
                    // Quoting keeps a path containing spaces as a single argument.
                    fileName = "\"" + fileName + "\"";
                    if (fi.Extension.ToLower() == ".xltx" || fi.Extension.ToLower() == ".xlt")
                    {
                        fileName = " /t " + fileName;
                    }
                    string executable = "Excel.exe";
                    procOpenExcel = new Process();
                    procOpenExcel.StartInfo = new ProcessStartInfo();
                    procOpenExcel.StartInfo.FileName = executable;
                    procOpenExcel.StartInfo.UseShellExecute = true;
                    procOpenExcel.StartInfo.CreateNoWindow = true;
                    procOpenExcel.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    string parameters = "/x /high " + fileName;
                    procOpenExcel.StartInfo.Arguments = parameters;
                    procOpenExcel.Start();
                    // Priority can only be set once the process has started, so this follows
                    // Start.
                    procOpenExcel.PriorityClass = ProcessPriorityClass.High;
                }
                catch { }
            }
        }

        /// <summary>
        /// Replaces the shape's range with the used range of the given worksheet. The address comes
        /// from the used range: Chr() of the first and last used column numbers plus the first and
        /// last used rows; a used range starting at column 2, row 3 with 4 columns and 5 rows spans
        /// columns 2 to 5 and rows 3 to 7. That range is copied and pasted over rng, then column
        /// breaks are inserted. On failure the error is shown and the workbook is closed without
        /// saving.
        /// </summary>
        private void ConvertSheet(Excel.Worksheet xlWorkSheet, Excel.Workbook xlWorkBook, Microsoft.Office.Interop.Word.Range rng)
        {
            try
            {

                // The start is saved before pasting because the paste and the first break move
                // rng; restoring it puts the second break where the shape began.
                int rngStart = rng.Start;
                xlWorkSheet.UsedRange.Copy(Type.Missing);
                string dstSheetName = xlWorkSheet.Name;

                string n1 = xlWorkSheet.UsedRange.Column.Chr();
                string n2 = (xlWorkSheet.UsedRange.Column + xlWorkSheet.UsedRange.Columns.Count - 1).Chr();

                int n3 = xlWorkSheet.UsedRange.Row;
                int n4 = n3 + xlWorkSheet.UsedRange.Rows.Count - 1;

                Excel.Range m3 = xlWorkSheet.get_Range(n1 + n3, n2 + n4);
                m3.Copy(Type.Missing);

                object oEndOfDoc = WdBreakType.wdLineBreak;
                Object oBreak = WdBreakType.wdColumnBreak;

                try
                {
                    if (rng != null)
                    {
                        rng.Paste();
                        // Collapses the range to just after the pasted content so the first break
                        // goes after it.
                        rng.Start = rng.End;
                        if (!_isLastInlineShape)
                            rng.InsertBreak(ref oBreak);
                        rng.Start = rngStart;
                        rng.InsertBreak(ref oBreak);
                       
                    }
                }
                catch
                {
                }
                if (xlWorkBook != null && xlWorkBook.Application.Workbooks.Count==1)
                    xlWorkBook.Application.Visible=false;
            }
            catch (Exception ex)
            {
                FrmWordConversion.frmMainObject.Visible = false;
                string msg = "Error occur while processing";
                FrmExceptionWindow.ShowDialog(msg, ex.Message+System.Environment.NewLine +ex.StackTrace, "Error");
                xlWorkBook.Close(false, Type.Missing, Type.Missing);
                    xlWorkBook = null;
                
            }
        }

        /// <summary>
        /// Opens the temporary workbook in a new hidden Excel instance and pastes the used range of
        /// sheet number count over rng, with the address built as in the other overload. A sheet
        /// whose used range is a single cell is skipped, so a blank sheet pastes nothing. The
        /// workbook is closed without saving and Excel is quit in the finally block. Nothing
        /// happens when the temporary file is missing.
        /// </summary>
        private void ConvertSheet(Microsoft.Office.Interop.Word.Range rng, int count)
        {
            string tempExcelLocation = System.IO.Path.GetTempPath() + "abc.xls";
            if (System.IO.File.Exists(tempExcelLocation))
            {
                Excel.Workbook xlWorkBook = null;
                Excel.Application excApp = null;
                try
                {
                    object m = System.Type.Missing;
                    object m0 = System.Reflection.Missing.Value;
                    excApp = new Excel.ApplicationClass();
                    excApp.UserControl = false;
                    excApp.DisplayAlerts = false;
                    xlWorkBook = excApp.Workbooks.Open(tempExcelLocation, m, m, m, m, m, m, m, m, m, m, m, m, m, m);
                    xlWorkBook.Application.Visible = false;

                    Excel.Worksheet xlWorkSheet = (Excel.Worksheet)xlWorkBook.Sheets[count];
                    int rngStart = rng.Start;
                    if (xlWorkSheet.UsedRange != null && xlWorkSheet.UsedRange.Count > 1)
                    {
                        xlWorkSheet.UsedRange.Copy(Type.Missing);
                        string dstSheetName = xlWorkSheet.Name;

                        string n1 = xlWorkSheet.UsedRange.Column.Chr();
                        string n2 = (xlWorkSheet.UsedRange.Column + xlWorkSheet.UsedRange.Columns.Count - 1).Chr();

                        int n3 = xlWorkSheet.UsedRange.Row;
                        int n4 = n3 + xlWorkSheet.UsedRange.Rows.Count - 1;

                        Excel.Range m3 = xlWorkSheet.get_Range(n1 + n3, n2 + n4);
                        m3.Copy(Type.Missing);

                        object oEndOfDoc = WdBreakType.wdLineBreak;
                        Object oBreak = WdBreakType.wdColumnBreak;

                        try
                        {
                            if (rng != null)
                            {
                                rng.Paste();
                                rng.Start = rng.End;
                                if (!_isLastInlineShape)
                                    rng.InsertBreak(ref oBreak);
                                rng.Start = rngStart;
                                rng.InsertBreak(ref oBreak);
                            }
                        }
                        catch
                        {
                        }
                    }
                    xlWorkBook.Close(false, Type.Missing, Type.Missing);
                    Marshal.ReleaseComObject(xlWorkBook);
                }

                catch (Exception ex)
                {
                    FrmWordConversion.frmMainObject.Visible = false;
                    string msg = "Error occur while processing";
                    FrmExceptionWindow.ShowDialog(msg, ex.Message + System.Environment.NewLine + ex.StackTrace, "Error");
                    xlWorkBook.Close(false, Type.Missing, Type.Missing);
                    Marshal.ReleaseComObject(xlWorkBook);
                    xlWorkBook = null;

                }
                finally
                {
                    if (excApp != null)
                    {
                        excApp.Quit();
                        excApp.Application.Quit();
                        Marshal.ReleaseComObject(excApp);
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        excApp = null;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Opens the file in a new hidden Word instance and returns true when it has at least one
        /// table or inline shape. Comments are deleted and revisions accepted first, but
        /// releaseObjects quits Word without saving, so the file on disk stays unchanged. Any
        /// exception yields false.
        /// </summary>
        internal bool IsTableExist(string _fileNameToProcess)
        {
            try
            {
                Document docs = null;
                object missing = System.Reflection.Missing.Value;
                object objFile = _fileNameToProcess;
                ApplicationClass wordObject = new ApplicationClass();
                docs = wordObject.Documents.Open(ref objFile, ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing);
                wordObject.Visible = false;
                foreach (Comment item in docs.Comments)
                {
                    item.Delete();
                }
                docs.AcceptAllRevisions();
                docs.TrackRevisions = false;

                if (docs.Tables.Count > 0 || docs.InlineShapes.Count > 0)
                {
                    releaseObjects(docs, wordObject, objFile, missing);
                    return true;
                }
                releaseObjects(docs, wordObject, objFile, missing);
                return false;

            }
            catch { return false; }
        }
        #endregion
    }
}
