/*
 * Keeps a set of bracketed tags (precedence, footnote, date format, subtracted value, unit, scale,
 * user-added date) in the Excel cell comments of a range, and offers add, remove, test and read
 * operations on each tag. Each operation reads the comment text of the range's first cell through
 * the private GetCommentString and parses it into a CommentObject. For a write, it then changes
 * one flag or value, clears the range's comments, rebuilds the text from the object and writes it
 * back to every cell through AddCommentForRange. Reading, clearing and writing must happen in that
 * order, because the text is rebuilt from what was read before the clear.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Holds the tag strings that make up the comment format and the static helpers that read and
    /// rewrite those tags on a Range; all helpers take the range by ref.
    /// </summary>
    class CommentData
    {
        static string HighPrecedence = "[High Precedence]";
        static string FootnoteComment = "[This value has footnote]";
        /// <summary>
        /// The tag includes the dateFormat app setting as it was when the type was first used. A
        /// comment written under a different setting does not match and is not seen as a date tag.
        /// If the key is missing, the tag becomes "[Date Format: ]".
        /// </summary>
        public static string DateFormatComment = "[Date Format: " + System.Configuration.ConfigurationSettings.AppSettings["dateFormat"] + "]";
        /// <summary>
        /// Unit and scale tags wrap a value between a start marker and a closing bracket, so unlike
        /// the fixed flag tags they can carry any text.
        /// </summary>
        static string UnitStart = "[Unit: ";
        static string UnitEnd = "]";

        static string ScaleStart = "[Scale: ";
        static string ScaleEnd = "]";

        static string NegativeComment = "[This value is subtracted from Total]";

        static string CustomDate = "[User-Added Date]";

        /// <summary>
        /// Parsed form of one comment: a flag for each fixed tag plus the unit and scale values.
        /// Only these recognised tags survive a round trip through this object; any other text in
        /// the comment is not rebuilt by GetCommentString.
        /// </summary>
        private class CommentObject
        {
             public bool IsPrecedence;
             public bool IsFootnote;
             public bool IsDate;
             public bool IsNegComm;
             public bool IsCustomDate;

             public string Unit;
             public string Scale;
            
             /// <summary>
             /// Each flag is set by a plain substring search, so tag order and the separators
             /// between tags do not matter when reading.
             /// </summary>
             public CommentObject(string cmtStr)
            {
                if (cmtStr.Contains(HighPrecedence)) IsPrecedence = true;
                else IsPrecedence = false;

                if (cmtStr.Contains(NegativeComment)) IsNegComm = true;
                else IsNegComm = false;

                if (cmtStr.Contains(DateFormatComment)) IsDate=true;
                else IsDate=false;

                if (cmtStr.Contains(FootnoteComment)) IsFootnote=true;
                else IsFootnote =false;

                if (cmtStr.Contains(CustomDate)) IsCustomDate = true;
                else IsCustomDate = false;

                // Worked example: for "[High Precedence][Unit: kg][Scale: 1000]", iStart is the
                // index of "[Unit: " plus its 7 characters, iEnd is the first "]" after that, and
                // Unit becomes "kg". Scale is parsed the same way and becomes "1000".
                if (cmtStr.Contains(UnitStart))
                {
                    int iStart = cmtStr.IndexOf(UnitStart) + UnitStart.Length;
                    int iEnd = cmtStr.IndexOf(UnitEnd, iStart);
                    Unit = cmtStr.Substring(iStart, iEnd - iStart);
                }
                if (cmtStr.Contains(ScaleStart))
                {
                    int iStart = cmtStr.IndexOf(ScaleStart) + ScaleStart.Length;
                    int iEnd = cmtStr.IndexOf(ScaleEnd, iStart);
                    Scale = cmtStr.Substring(iStart, iEnd - iStart);
                }
            }

            /// <summary>
            /// Writes the tags in a fixed order, each followed by "\n": precedence, footnote, date,
            /// negative, unit, scale, custom date. Rewriting a comment therefore puts its tags in
            /// this order, and all flags false with no unit or scale gives "".
            /// </summary>
            public string GetCommentString()
            {
                string cmt="";
                if (IsPrecedence)
                {
                    cmt = cmt + HighPrecedence + "\n";
                }
                if (IsFootnote)
                {
                    cmt = cmt + FootnoteComment + "\n";
                }
                if (IsDate)
                {
                    cmt = cmt + DateFormatComment + "\n";
                }
                if (IsNegComm)
                {
                    cmt = cmt + NegativeComment + "\n";
                }
                
                // A null or empty unit or scale produces no tag, which is how SetUnit or SetScale
                // with an empty value removes the tag.
                if (Unit != null && Unit != "")
                {
                    cmt = cmt + UnitStart + Unit + UnitEnd + "\n";
                }
                if (Scale != null && Scale != "")
                {
                    cmt = cmt + ScaleStart + Scale + ScaleEnd + "\n";
                }
                if (IsCustomDate)
                {
                    cmt = cmt + CustomDate + "\n";
                }
                return cmt;
            }
        }

        /// <summary>
        /// Every Add/Delete tag method follows the same pattern: parse the current comment, return
        /// without touching the cells if the flag already has the wanted value, otherwise flip it
        /// and rewrite the whole comment.
        /// </summary>
        public static void AddFootnoteComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsFootnote == false)
            {
                cmtObj.IsFootnote = true;
                // Existing comments are cleared before writing because Excel's AddComment fails on
                // a cell that already has a comment.
                rng.ClearComments();
                cmtStr = cmtObj.GetCommentString();
                // When no tags remain, the cells are left with no comment at all instead of an
                // empty one.
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        public static void DeleteFootnoteComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsFootnote == true)
            {
                cmtObj.IsFootnote = false;
                rng.ClearComments();
                cmtStr = cmtObj.GetCommentString();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        /// <summary>
        /// Looks only at the comment of the range's first cell, as GetCommentString returns that
        /// text.
        /// </summary>
        public static bool HasFootnoteComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsFootnote) return true;
            else return false;
        }

        public static void AddCustomDateFormatComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsCustomDate == false)
            {
                cmtObj.IsCustomDate = true;
                rng.ClearComments();
                cmtStr = cmtObj.GetCommentString();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        public static bool HasCustomDateComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsCustomDate) return true;
            else return false;
        }

        public static void DeleteCustomDateFormatComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsCustomDate == true)
            {
                cmtObj.IsCustomDate = false;
                rng.ClearComments();
                cmtStr = cmtObj.GetCommentString();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        public static void AddDateFormatComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsDate == false)
            {
                cmtObj.IsDate = true;
                rng.ClearComments();
                cmtStr = cmtObj.GetCommentString();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }


        /// <summary>
        /// Writes the same comment text to each cell of the range, picking a path by shape. A
        /// single cell is written directly. For a single row or a single column, each cell address
        /// is built from ExtensionMethods.Chr of the column and the row number. Other shapes
        /// iterate over Cells.
        /// </summary>
        internal static void AddCommentForRange(ref Microsoft.Office.Interop.Excel.Range oRng, string cmt)
        {
            int i;
            Microsoft.Office.Interop.Excel.Range rngLoop;
            if (oRng.Rows.Count == 1)
            {
                if (oRng.Columns.Count == 1)
                {
                    oRng.AddComment(cmt);
                }
                else
                {
                    // Example: for B2:D2, Column is 2 and Columns.Count is 3, so i runs over 2, 3
                    // and 4 on row 2.
                    i = oRng.Column;
                    while (i < (oRng.Column + oRng.Columns.Count))
                    {
                        // An error on one cell is swallowed so the remaining cells in the row
                        // still get the comment.
                        try
                        {
                            rngLoop = oRng.Worksheet.Range[ExtensionMethods.Chr(i) + oRng.Row, ExtensionMethods.Chr(i) + oRng.Row];
                            rngLoop.AddComment(cmt);
                        }
                        catch 
                        {
                        }
                        i = i + 1;
                    }
                }
            }
            else
            {
                if (oRng.Columns.Count == 1)
                {
                    i = oRng.Row;
                    while (i < (oRng.Row + oRng.Rows.Count))
                    {
                        try
                        {
                            rngLoop = oRng.Worksheet.Range[ExtensionMethods.Chr(oRng.Column) + i, ExtensionMethods.Chr(oRng.Column) + i];
                            rngLoop.AddComment(cmt);
                        }
                        catch 
                        {
                        }
                        i = i + 1;
                    }
                }
                else
                {
                    // This path has no try/catch, so an AddComment failure on any cell propagates
                    // to the caller.
                    foreach (Microsoft.Office.Interop.Excel.Range cell in oRng.Cells)
                    {
                        cell.AddComment(cmt);
                    }
                }
            }

        }

        /// <summary>
        /// Returns the comment text of the range's first cell, meaning the top-left cell of a row,
        /// column or block. A cell with no comment, or any other failure, ends in the empty catch
        /// and yields "", which CommentObject parses as no tags.
        /// </summary>
        private static string GetCommentString(ref Microsoft.Office.Interop.Excel.Range oRng)
        {
            string cmtStr="";
            try
            {
                Microsoft.Office.Interop.Excel.Range rngLoop;
                if (oRng.Rows.Count == 1)
                {
                    if (oRng.Columns.Count == 1)
                    {
                        // The text passes through the worksheet Clean function, which removes
                        // non-printable characters such as the "\n" separators. Tags are therefore
                        // read back run together, and matching relies only on Contains.
                        cmtStr = CommonData._WORKBOOK.Application.WorksheetFunction.Clean(oRng.Comment.Text());
                    }
                    else
                    {
                        // Both single-row and multi-cell shapes read the cell at the range's own
                        // Row and Column, so only the first cell's comment is used.
                        rngLoop = oRng.Worksheet.Range[ExtensionMethods.Chr(oRng.Column) + oRng.Row, ExtensionMethods.Chr(oRng.Column) + oRng.Row];
                        cmtStr = CommonData._WORKBOOK.Application.WorksheetFunction.Clean(rngLoop.Comment.Text());
                    }
                }
                else
                {
                    if (oRng.Columns.Count == 1)
                    {
                        rngLoop = oRng.Worksheet.Range[ExtensionMethods.Chr(oRng.Column) + oRng.Row, ExtensionMethods.Chr(oRng.Column) + oRng.Row];
                        cmtStr = CommonData._WORKBOOK.Application.WorksheetFunction.Clean(rngLoop.Comment.Text());
                    }
                    else
                    {
                        rngLoop = oRng.Worksheet.Range[ExtensionMethods.Chr(oRng.Column) + oRng.Row, ExtensionMethods.Chr(oRng.Column) + oRng.Row];
                        cmtStr = CommonData._WORKBOOK.Application.WorksheetFunction.Clean(rngLoop.Comment.Text());
                    }
                }
                
            }
            catch
            {
            }
            return cmtStr;
        }

        public static void DeleteDateFormatComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsDate == true)
            {
                cmtObj.IsDate = false;
                rng.ClearComments();
                cmtStr = cmtObj.GetCommentString();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        public static void AddNegativeValueComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsNegComm == false)
            {
                cmtObj.IsNegComm = true;
                rng.ClearComments();
                cmtStr = cmtObj.GetCommentString();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        public static void DeleteNegativeValueComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsNegComm == true)
            {
                cmtObj.IsNegComm = false;
                rng.ClearComments();
                cmtStr = cmtObj.GetCommentString();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        /// <summary>
        /// Returns "" when no unit tag is present, so callers never get null.
        /// </summary>
        public static string GetUnitFromComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.Unit != null)
            {
                return cmtObj.Unit;
            }
            else return "";
        }

        public static string GetScaleFromComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.Scale != null)
            {
                return cmtObj.Scale;
            }
            else return "";
        }

        public static bool HasPriorityComment(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsPrecedence) return true;
            else return false;
        }

        /// <summary>
        /// Same pattern as the other setters, except the new text is built before ClearComments;
        /// nothing in between depends on the cells, so the result is the same.
        /// </summary>
        public static void SetPriority(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsPrecedence == false)
            {
                cmtObj.IsPrecedence = true;
                cmtStr = cmtObj.GetCommentString();
                rng.ClearComments();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        public static void RemovePriority(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.IsPrecedence == true)
            {
                cmtObj.IsPrecedence = false;
                cmtStr = cmtObj.GetCommentString();
                rng.ClearComments();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        /// <summary>
        /// Replaces any existing unit without checking the old one. Passing null or "" drops the
        /// unit tag, because GetCommentString skips empty values.
        /// </summary>
        public static void SetUnit(ref Microsoft.Office.Interop.Excel.Range rng, string unit)
        {

            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            cmtObj.Unit = unit;
            cmtStr = cmtObj.GetCommentString();
            rng.ClearComments();
            if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
        }

        public static void SetScale(ref Microsoft.Office.Interop.Excel.Range rng, string scale)
        {

            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            cmtObj.Scale = scale;
            cmtStr = cmtObj.GetCommentString();
            rng.ClearComments();
            if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
        }

        /// <summary>
        /// Does nothing when no unit is stored, so an untagged range keeps its comments untouched.
        /// </summary>
        public static void RemoveUnit(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.Unit != null && cmtObj.Unit != "")
            {
                cmtObj.Unit = null;
                cmtStr = cmtObj.GetCommentString();
                rng.ClearComments();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        public static void RemoveScale(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            CommentObject cmtObj = new CommentObject(cmtStr);
            if (cmtObj.Scale != null && cmtObj.Scale != "")
            {
                cmtObj.Scale = null;
                cmtStr = cmtObj.GetCommentString();
                rng.ClearComments();
                if (cmtStr != "") AddCommentForRange(ref rng, cmtStr);
            }
        }

        /// <summary>
        /// Returns the Clean-processed text of the first cell's comment, with its line breaks
        /// removed, not the raw comment.
        /// </summary>
        public static string GetAllCommentText(ref Microsoft.Office.Interop.Excel.Range rng)
        {
            string cmtStr = GetCommentString(ref rng);
            return cmtStr;
        }

        /// <summary>
        /// Appends free text after the existing comment on a new line. Unlike the tag methods, it
        /// does not go through CommentObject, so the existing tags and text are kept as read.
        /// </summary>
        public static void AddCustomComment(ref Microsoft.Office.Interop.Excel.Range rng, string cmt)
        {
            // Removing any earlier copy of the same text first keeps repeated calls from stacking
            // duplicates.
            RemoveCustomComment(ref rng, cmt);
            string cmtStr = GetCommentString(ref rng);
            rng.ClearComments();
            if (cmt !="" || cmt != null)
                cmtStr = cmtStr + Environment.NewLine + cmt;
            else 
                cmtStr =  cmt;

            if (cmtStr != "")
            {
                AddCommentForRange(ref rng, cmtStr);
            }
        }

        /// <summary>
        /// Clears the range's comments and writes back the first cell's text with the given text
        /// removed; if nothing is left, the cells stay without a comment.
        /// </summary>
        public static void RemoveCustomComment(ref Microsoft.Office.Interop.Excel.Range rng, string cmt)
        {
            string cmtStr = GetCommentString(ref rng);
            rng.ClearComments();
            // Replace removes every occurrence, so text that also appears inside a tag would cut
            // that tag as well.
            cmtStr = cmtStr.Replace(cmt, "");
            if (cmtStr != "")
            {
                AddCommentForRange(ref rng, cmtStr);
            }
        }
    }
}
