/*
 * Holds the application's fixed strings and numbers in one place. They include HTML fragments for
 * reports and previews, file-dialog filters, XML element names, menu and control keys, question
 * identifiers and labels, and message texts, all reached as Constant.Group.Member. Most members
 * are const, so the compiler copies their values into every caller. Members declared static
 * instead are read at run time and can be reassigned by any code. Three static fields (CommonDir,
 * DateFormatComment and PrepToolPH1) are computed once when their type is initialized, from
 * configuration or from the machine's addresses, so later changes to those sources are not
 * reflected. The only method, ReturnTDdetails, builds table-cell opening tags with a caller-chosen
 * alignment and left indent, mirroring the fixed-style cell constants beside it.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using TXEditor = TXTextControl.TextControl;



namespace braroMex.IXVIVEL.Classes
{
    /// <summary>
    /// Application constants
    /// </summary>
    public abstract class Constant
    {
        /// <summary>
        /// The value contains a non-ASCII superscript character, so the source file must stay in an
        /// encoding that preserves it; otherwise the displayed name changes silently.
        /// </summary>
        public const string ToolName = "BizFinˣ Preparation Tool";

        /// <summary>
        /// Combines the startup path with the BaseFolder app setting; when the setting is missing
        /// the ?? supplies an empty string, and Path.Combine then returns the startup path
        /// unchanged. If the setting holds a rooted path, Path.Combine returns that path and
        /// ignores the startup path. The value is computed once when Constant is first initialized,
        /// so editing configuration afterwards has no effect on it.
        /// </summary>
        public static string CommonDir = Path.Combine(braroMex.IXVIVEL.Utility.CommonUtil.GetApplicationStartupPath(), ConfigurationManager.AppSettings["BaseFolder"] ?? "");
        /// <summary>
        /// Each value repeats its member name character for character, so whatever store is keyed
        /// by it must use exactly this spelling.
        /// </summary>
        public const string CheckOtherUENForRulesInComapnyMaster = "CheckOtherUENForRulesInComapnyMaster";
        /// <summary>
        /// Key strings equal to their member names; being const, a change here only reaches other
        /// assemblies after they are recompiled.
        /// </summary>
        public const string AppName = "AppName";
        public const string AppVersion = "AppVersion";
        public const string ApplicationCulture = "ApplicationCulture";
        public const string TaxonomyLanguage = "TaxonomyLanguage";
        /// <summary>
        /// Fixed HTML fragments for building report tables; the opening and closing pieces
        /// (H2Start/H2End, TRStart/TREnd, TDStart/TDEnd, Table/TableEnd, boldStart/boldEnd) must be
        /// emitted in matching pairs for the markup to balance.
        /// </summary>
        public struct HtmlTags
        {
            public const string H2Start = "<h2>";
            public const string H2End = "</h2>";
            /// <summary>
            /// Opens a borderless table spanning the full width of its container; close it with
            /// TableEnd.
            /// </summary>
            public const string Table = "<table border=\"0\" width=\"100%\" >";
            public const string TDStart = "<td>";
            public const string TRStart = "<tr>";
            public const string TDEnd = "</td>";
            public const string TREnd = "</tr>";
            public const string Br = "<br/>";
            public const string TableEnd = "</table>";
            public const string boldStart = "<b>";
            public const string boldEnd = "</b>";
            /// <summary>
            /// The styled cell constants below have 10px left and right padding; ReturnTDdetails
            /// produces the same styles with a caller-supplied left padding and alignment instead.
            /// </summary>
            public const string ReportTdColor = "<td align = \"left\" style=\"padding-right: 10px; padding-left: 10px;border-top: 0pt solid #000000; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#E4E9BD'>";
            /// <summary>
            /// All four borders are 0pt wide, so no border is drawn whatever colour is named; this
            /// cell differs from ReportTdColor in having no align attribute and no background
            /// colour.
            /// </summary>
            public const string formulaTD = "<td style=\"padding-right: 10px; padding-left: 10px;border-top: 0pt solid #FFFFFD; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" >";
            public const string formulaTdColor = "<td style=\"padding-right: 10px; padding-left: 10px;border-top: 0pt solid #FFFFFD; border-right: 0pt solid #000000;border-bottom: 0pt solid #FFFFFD; border-left: 0pt solid #000000;\" bgcolor='#E4E9BD'>";
            /// <summary>
            /// Opens a th header cell rather than td, so its closing tag must be &lt;/th&gt;; TDEnd
            /// does not match it.
            /// </summary>
            public const string headerTD = "<th align = \"center\" style=\"padding-right: 10px; padding-left: 10px;border-top: 0pt solid #000000;font-family: Times New Roman; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#FFFFFE'>";
            public const string leftTD = "<td align = \"left\" style=\"padding-right: 10px; padding-left: 10px;border-top: 0pt solid #000000; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" >";
            public const string leftTdColor = "<td align = \"left\" style=\"padding-right: 10px; padding-left: 10px;border-top: 0pt solid #000000; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#E4E9BD' >";
            /// <summary>
            /// Ends with an opening &lt;b&gt;, so a caller must append boldEnd before TDEnd or the
            /// bold run leaks into following cells.
            /// </summary>
            public const string abstractTd = "<td align = \"left\" style=\"padding-right: 10px; padding-left: 10px;border-top: 0pt solid #000000; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" ><b>";
            public const string blankTd = "<td align = \"left\" style=\"padding-right: 10px; padding-left: 10px;border-top: 0pt solid #000000; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" >";
            /// <summary>
            /// A 1pt top border and a 2pt bottom border give a heavier rule under the cell than
            /// over it; grandBlank has the same borders with the lighter background.
            /// </summary>
            public const string grandColored = "<td style=\"padding-right: 10px; padding-left: 10px;border-top: 1pt solid #000000; border-right: 0pt solid #000000;border-bottom: 2pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#E3E9BD'>";
            public const string grandBlank = "<td style=\"padding-right: 10px; padding-left: 10px;border-top: 1pt solid #000000; border-right: 0pt solid #000000;border-bottom: 2pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#FFFFFD'>";
            /// <summary>
            /// Unlike the grand pair, top and bottom borders here are both 1pt.
            /// </summary>
            public const string formulaTopColored = "<td style=\"padding-right: 10px; padding-left: 10px;border-top: 1pt solid #000000; border-right: 0pt solid #000000;border-bottom: 1pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#E3E9BD'>";
            public const string formulaTopBlank = "<td style=\"padding-right: 10px; padding-left: 10px;border-top: 1pt solid #000000; border-right: 0pt solid #000000;border-bottom: 1pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#FFFFFD'>";

            /// <summary>
            /// Returns the opening tag for the style named by type, with padding-left set to indent
            /// pixels and alignment chosen by isNum. Example: type "leftTD", indent "20", isNum
            /// true gives a td with align = "right" and padding-left: 20px. indent is inserted
            /// verbatim, so it must be a bare number with no "px" suffix.
            /// </summary>
            public static string ReturnTDdetails(string type, string indent, bool isNum)
            {
                // Stays empty when type matches no case, including null, so an unknown style name
                // yields an empty string rather than an exception.
                string strtd = string.Empty;
                string alignment = "left";
                // Numeric cells align right and all others left; this applies to every case except
                // headerTD.
                if (isNum == true)
                    alignment = "right";
                // String switch matching is exact and case-sensitive, so "LeftTD" or "lefttd"
                // falls through to the empty result.
                switch (type)
                {
                    case "ReportTdColor":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 0pt solid #000000; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#E4E9BD'>";
                        break;
                    case "formulaTD":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 0pt solid #FFFFFD; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" >";
                        break;
                    case "formulaTdColor":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 0pt solid #FFFFFD; border-right: 0pt solid #000000;border-bottom: 0pt solid #FFFFFD; border-left: 0pt solid #000000;\" bgcolor='#E4E9BD'>";
                        break;
                    // Always centred: the alignment computed from isNum is not used in this case.
                    case "headerTD":
                        strtd = "<th align = \"center\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 0pt solid #000000;font-family: Times New Roman; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#FFFFFE'>";
                        break;
                    case "leftTD":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 0pt solid #000000; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" >";
                        break;
                    case "leftTdColor":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 0pt solid #000000; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#E4E9BD' >";
                        break;
                    // Like the abstractTd constant, this leaves a <b> open that the caller has to
                    // close.
                    case "abstractTd":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 0pt solid #000000; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" ><b>";
                        break;
                    case "blankTd":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 0pt solid #000000; border-right: 0pt solid #000000;border-bottom: 0pt solid #000000; border-left: 0pt solid #000000;\" >";
                        break;
                    case "grandColored":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 1pt solid #000000; border-right: 0pt solid #000000;border-bottom: 2pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#E3E9BD'>";
                        break;
                    case "grandBlank":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 1pt solid #000000; border-right: 0pt solid #000000;border-bottom: 2pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#FFFFFD'>";
                        break;
                    case "formulaTopColored":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 1pt solid #000000; border-right: 0pt solid #000000;border-bottom: 1pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#E3E9BD'>";
                        break;
                    case "formulaTopBlank":
                        strtd = "<td align = \"" + alignment + "\" style=\"padding-right: 10px; padding-left: " + indent + "px;border-top: 1pt solid #000000; border-right: 0pt solid #000000;border-bottom: 1pt solid #000000; border-left: 0pt solid #000000;\" bgcolor='#FFFFFD'>";
                        break;
                }
                // Callers concatenating the result get nothing for an unrecognised type, so a typo
                // produces cell content with no opening tag.
                return strtd;

            }
        }

        /// <summary>
        /// Members here and in the next several groups are static fields rather than const, so they
        /// are read at run time and any code can reassign them for the rest of the process.
        /// </summary>
        public struct AddDimDom
        {
            /// <summary>
            /// Grid column name and header text; the name identifies the column in code, while the
            /// header is what the user sees.
            /// </summary>
            public static string SelectColumnName = "clmSelect";
            public static string SelectColumnHeader = "Select";
            public static string FilterHeader = "Filter";
            public static string NoneFilterText = "None";

        }

        public struct AddUserLabel
        {
            /// <summary>
            /// Has a trailing space so that text appended directly after it stays separated.
            /// </summary>
            public static string ClearText = "Clear ";
            public static string ConfirmationText = "Confirmation";
            public static string AreYouSureText = "Are you sure?";
        }

        public struct UnMatchedElement
        {
            /// <summary>
            /// UI texts for the unmatched-elements view; FootNoteText is singular and FootNotesText
            /// plural.
            /// </summary>
            public static string UnMatchedFileName = "Unmatched Elements";
            public static string FootNotesText = "Foot Notes";
            public static string TextBlocksText = "Text Blocks";
            public static string FootNoteText = "Foot Note";
            public static string SP1 = "...";
            /// <summary>
            /// Written "&lt;br /&gt;" with a space, unlike HtmlTags.Br "&lt;br/&gt;", so exact
            /// string searches for one will not find the other.
            /// </summary>
            public static string HtmlBR = "<br />";

        }

        public struct CalculationSheetHelper
        {
            /// <summary>
            /// All values are lower case; ordinary string equality against them is case-sensitive
            /// unless the compared text is lowered first.
            /// </summary>
            public static string PeriodStartWord = "periodstart";
            public static string PeriodEndWord = "periodend";
            public static string NetLabel = "netlabel";
            public static string NegatedNetLabel = "negatednetlabel";
            public static string TotalLabel = "totallabel";
            public static string NegatedTotalLabel = "negatedtotallabel";
        }

        public struct CommentData
        {
            /// <summary>
            /// Marker texts attached as cell comments; the Start and End pairs wrap a value, e.g.
            /// UnitStart + "SGD" + UnitEnd gives "[Unit: SGD]".
            /// </summary>
            public static string HighPrecedence = "[High Precedence]";
            /// <summary>
            /// Strings.Chr(10) inserts a line-feed character, so the message is shown on three
            /// lines.
            /// </summary>
            public static string FootnoteComment = "Footnote has been assigned." + Strings.Chr(10) + "To view footnote go to View" + Strings.Chr(10) + "footnote in Tool Box pane";
            /// <summary>
            /// Reads the dateFormat app setting once, when the type is first initialized; if the
            /// key is missing the indexer returns null, concatenation treats it as empty, and the
            /// text becomes "[Date Format: ]".
            /// </summary>
            public static string DateFormatComment = "[Date Format: " + ConfigurationSettings.AppSettings["dateFormat"] + "]";
            public static string UnitStart = "[Unit: ";
            public static string UnitEnd = "]";
            public static string ScaleStart = "[Scale: ";
            public static string ScaleEnd = "]";
            public static string NegativeComment = "[This value is subtracted from Total]";
            public static string CustomDate = "[User-Added Date]";
            /// <summary>
            /// The leading space lets it be appended directly to a label, e.g. "Revenue" becomes
            /// "Revenue (-)".
            /// </summary>
            public static string NegativeSign = " (-)";
        }

        public struct NumberFormat
        {
            /// <summary>
            /// Name of a number format kept as a string for comparison or assignment.
            /// </summary>
            public static string General = "General";
        }

        public struct PriorYearData
        {
            /// <summary>
            /// TRUE/FALSE and YES/NO are upper-case strings, not booleans, so comparisons with
            /// "True" or "yes" fail unless case is ignored.
            /// </summary>
            public static string UnMatchedEleFrom = "UnMatchedElement";
            public static string FALSE = "FALSE";
            public static string TRUE = "TRUE";
            public static string YES = "YES";
            public static string NO = "NO";
            public static string UENElementId = "UENElementId";
            /// <summary>
            /// Qualified names that include the xbrli prefix; they match only documents that bind
            /// the XBRL instance namespace to that same prefix.
            /// </summary>
            public static string Pure = "xbrli:pure";
            public static string Share = "xbrli:shares";
            public static string SerialNotesWrod = "serialnotes";
            /// <summary>
            /// Wrap text as an XML CDATA section; the wrapped text itself must not contain
            /// "]]&gt;", because that sequence ends the section early.
            /// </summary>
            public static string CDataStart = "<![CDATA[";
            public static string CDataEnd = "]]>";
            /// <summary>
            /// The C# escapes make this the seven characters {\rtf1\ which begin an RTF document,
            /// so a StartsWith test on it can tell RTF text apart from plain text.
            /// </summary>
            public static string RtfStart = "{\\rtf1\\";
        }

        public struct EditRuleRepository
        {
            /// <summary>
            /// Square-bracketed markers distinguishing shared from non-shared rules in the
            /// repository editor.
            /// </summary>
            public static string SharedWord = "[SHARED]";
            public static string NotSharedWord = "[NOT SHARED]";
            /// <summary>
            /// Both headings end with a space so that text appended after them stays separated.
            /// </summary>
            public static string OneToOneMappingText = "ONE TO ONE MAPPING RULES ";
            public static string AggregationMappingText = "AGGREGATE MAPPING RULES ";
            /// <summary>
            /// Placeholder text for a search box; code that reads the box has to treat this exact
            /// text as "no search".
            /// </summary>
            public static string TypeToSearchText = "Type to search...";
            /// <summary>
            /// Each TAG is an upper-case identifier paired with a display TEXT; String and string
            /// name the same type.
            /// </summary>
            public static String INCONSISTENCIESTAG = "INCONSISTENCIES";
            public static String STANDARDVIEWTAG = "STANDARDVIEW";
            public static string INCONSISTENCIESTEXT = "Inconsistencies";
            public static string STANDARDVIEWTEXT = "Standard View";

        }

        public struct NotesPreview
        {
            /// <summary>
            /// Zoom range 10 to 500 in steps of 10 gives 50 levels; starting from 100, five
            /// increments reach 150. These are mutable static ints.
            /// </summary>
            public static int MaxZoomFactor = 500;
            public static int MinZoomFactor = 10;
            public static int IncZoomFactor = 10;
            /// <summary>
            /// Differs from UnMatchedElement.FootNoteText ("Foot Note", with a space), so the two
            /// are not interchangeable.
            /// </summary>
            public static string FootNoteText = "FootNote";
            public static string TextBlockText = "TextBlock";
        }

        public struct UploadPortal
        {
            /// <summary>
            /// Relative paths with no leading slash; under standard relative-reference resolution
            /// the base address path must end in a slash to be kept, e.g. base path /app/ gives
            /// /app/api/ixvivel/..., while /app gives /api/ixvivel/....
            /// </summary>
            public const string GenerateSessionToken = "authorizeServer/oauth/token";
            public const string MultiUploadFileForValidation = "api/ixvivel/xbrl/MultiUploadFileForValidation";
            public const string GetValidationResult = "api/ixvivel/xbrl/GetValidationResult";
            public const string AcknowledgePossibleErrors = "api/ixvivel/xbrl/AcknowledgePossibleErrors";
            /// <summary>
            /// Static strings sent or compared as values by the upload code; unlike the const paths
            /// above, they can be reassigned at run time.
            /// </summary>
            public static string PrepToolSPH = "PrepToolSPH";
            /// <summary>
            /// Joins UploadToPortal.GetIPAddress() and GetMACAddress() with "&amp;" (the empty
            /// string adds nothing), e.g. "A&amp;B". It is computed once, no later than the first
            /// use of an UploadPortal static field, so it keeps the values it had then.
            /// </summary>
            public static string PrepToolPH1 = braroMexCore.UI.Forms.UploadToPortal.GetIPAddress() + "" + "&" + braroMexCore.UI.Forms.UploadToPortal.GetMACAddress();
            public static string PrepToolPH2 = "PrepToolPH2";
            /// <summary>
            /// Static rather than const, so reassigning it changes the value for every later
            /// reader.
            /// </summary>
            public static string UserName = "PT";
        }

        public struct ActionImportExportRepo
        {
            /// <summary>
            /// Ends with an underscore so that a suffix appended to it forms one name.
            /// </summary>
            public const string CompMaster = "Company_Rule_Master_";
            /// <summary>
            /// In .NET custom formats the hyphen is a literal, so output is
            /// day-month-four-digit-year with hyphens whatever the current culture's date
            /// separator.
            /// </summary>
            public const string dateFormat = "dd-MM-yyyy";
    }

        public struct AutoMapAndDragDrop
        {
            /// <summary>
            /// Composite format needing at least seven arguments, {0} to {6}; fewer makes
            /// string.Format throw FormatException. Example: "Note", "100", "Total", "60", "A",
            /// "40", "B" gives "Note: 100 [Total] = 60 [A] + 40 [B]".
            /// </summary>
            public const string AggregatedFootnoteText = "{0}: {1} [{2}] = {3} [{4}] + {5} [{6}]";
            /// <summary>
            /// Key string equal to the member name.
            /// </summary>
            public const string IsAggregationRuleActive = "IsAggregationRuleActive";
        }

        public struct ClipboardFormat
        {
            /// <summary>
            /// Custom clipboard format name; data placed under one string can only be read back
            /// with the identical string.
            /// </summary>
            public const string AutoMapFormat = "AutoMapFormat";
        }

        public struct CommandBarNames
        {
            /// <summary>
            /// Command bar names compared by exact text.
            /// </summary>
            public const string CommandBarText = "Text";
            public const string CommandBarTable = "Whole Table";
        }

        public struct CompanyLabel
        {
            /// <summary>
            /// Hash-delimited markers; LBLSTART opens a span, and LEND and LBLEND are distinct
            /// strings, so they must be matched by their exact text.
            /// </summary>
            public const string LBLEND = "#LBLEND#";
            public const string LEND = "#LEND#";
            public const string LBLSTART = "#LBLSTART#";
        }

        public struct ControlsName
        {
            /// <summary>
            /// Control name used to find the control by string.
            /// </summary>
            public const string ControlWordLayout = "WordLayout";
        }

        public struct ControlsUI
        {
            /// <summary>
            /// Control names looked up by string; a rename on the control side breaks the lookup
            /// without a compile error.
            /// </summary>
            public const string PanelContainer = "PanelContainer";
            public const string StandardToolBox = "StandardToolBox";
            public const string PreviewNotes = "NotesPreview";
            public const string SheetSelector = "SelectSheetCntrl";
            public const string XbrlToolBox = "XbrlToolBox";
            public const string SynonymsBox = "SynonymsToElements";
            public const string ElementList = "ElementList";
            public const string SwitchValidation = "SwitchValidationUserControl";
            public const string ButtonSearch = "ButtonSearch";
            public const string ButtonValidate = "ButtonValidate";
            public const string ButtonSourceDocument = "ButtonSourceDocument";
            public const string ButtonToolBox = "ButtonToolBox";
            public const string TskPane = "KeyTaskPane";
            /// <summary>
            /// A count held as an int constant rather than a name string.
            /// </summary>
            public const int DeafaultSheets = 6;
            public const string TagPageElementList = "EleList";
            public const string ExcelTaskPane = "Task Pane";
            public const string MoreOptions = "More Options (Document Actions)";
            public const string Help = "Help";
            public const string SheetNavigator = "Content Page";
            public const string GeneralInfoSheet = "FilingInformation";
            public const string DataSheet = "Data";
            public const string TaxonomyViewer = "TaxonomyViewer";
            /// <summary>
            /// User-visible status text, not a lookup key.
            /// </summary>
            public const string LoadingTaxonomyText = "Taxonomy loading... Please wait.";
            public const string IntroductionSheet = "Introduction";
            public const string UseFulLinks = "UsefulLinks";
            public const string Attach = "Attach";
            public const string Detach = "Detach";
            public const string BtnCreateXBRL = "btnCreateXBRL";
            public const string BtnEditXBRL = "btnEditXBRL";
        }

        public struct DataTableCoulms
        {
            /// <summary>
            /// Column names used in code; the separate *Header constants below hold the captions
            /// shown to users, so renaming a caption does not change the column it belongs to.
            /// </summary>
            public const string TableName = "AutoMap Result";
            public const string LineItemColumn = "LineItems";
            public const string TagColumn = "Tags";
            public const string FigureValueColumn = "FigureValue";
            /// <summary>
            /// A column name, despite holding a count, kept as a string like the other column
            /// names.
            /// </summary>
            public const string FigureValueColumnCount = "FigureValueColumnCount";
            public const string NotesNumberColumn = "NotesNumber";
            public const string PreferredLabel = "PreferredLabel";
            public const string ELRName = "ELRName";
            public const string ElementLabel = "ElementLabel";
            public const string CompanyLabel = "CompanyLabel";
            public const string IsChecked = "IsChecked";
            public const string ElementID = "ElementID";
            /// <summary>
            /// Display captions paired with the ELRName, IsChecked, ElementLabel and CompanyLabel
            /// columns above.
            /// </summary>
            public const string ELRNameHeader = "ELR name";
            public const string IsCheckedHeader = "Please select (checkbox)";
            public const string ElementLabelHeader = "Element label (preferred label)";
            public const string CompanyLabelHeader = "Company Label";
        }

        public struct DefaultSheet
        {
            /// <summary>
            /// Upper-case sheet key; WorkBookSheetNames.Scoping is "MainSheet", and the two differ
            /// under case-sensitive comparison.
            /// </summary>
            public const string MAINSHEET = "MAINSHEET";
        }

        public struct DeleteDuplicateRuleFor
        {
            /// <summary>
            /// Values selecting which rule kind duplicate removal applies to.
            /// </summary>
            public const string OneToOne = "OneToOne";
            public const string Aggregate = "Aggregate";
        }

        /// <summary>
        /// Document types
        /// </summary>
        public enum DocumentExtensionType
        {
            /// <summary>
            /// Explicit values make int casts stable; None = 0 is also
            /// default(DocumentExtensionType), so an unset field reads as None.
            /// </summary>
            None = 0,
            WordDoc = 1,
            ExcelDoc = 2,
            HtmlDoc = 3
        };

        /// <summary>
        /// File types and dialogs
        /// </summary>
        public struct Documents
        {
            /// <summary>
            /// File-dialog filter syntax: description and pattern alternate around "|", and several
            /// patterns in one entry are separated by ";". This filter has two entries.
            /// </summary>
            public const string SupportedExtensionToOpen = "MS-Word Files (*.doc,*.docx)| *.doc;*.docx|MS-Excel Files (*.xls,*.xlsx) | *.xls;*.xlsx";
            public const string SupportedExtensionToSave = "PDF Files | *.pdf|MS-Word File (*.doc)| *.doc";
            public const string BrowseFileTypeExcel2003 = "Excel Files(*.xls)|*.xls";
            public const string BrowseFileTypeExcel = "Excel Files(*.xlsx)|*.xlsx";
            public const string BrowseFileTypeXml = "Xml Files(*.xml) | *.xml";
            /// <summary>
            /// Three entries, so a dialog's 1-based FilterIndex 1, 2 and 3 select zip, xbrl and xml
            /// respectively.
            /// </summary>
            public const string BrowseFileTypeXbrl = "Zip Files(*.zip)|*.zip|XBRL Files(*.xbrl)|*.xbrl|Xml Files(*.xml)|*.xml";
            /// <summary>
            /// One entry that accepts two patterns at once.
            /// </summary>
            public const string BrowseFileInstanceDocument = "Instance Document|*.xml;*.xbrl";
            /// <summary>
            /// The pipe that separates filter parts; appending another "description|pattern" pair
            /// to a filter needs it between them.
            /// </summary>
            public const string Seperator = "|";
            /// <summary>
            /// Extensions include the leading dot, as Path.GetExtension returns them; == comparison
            /// is case-sensitive, so ".XLSX" does not equal ExcelXLSXExtension.
            /// </summary>
            public const string ExcelXLSExtension = ".xls";
            public const string ExcelXLSXExtension = ".xlsx";
            public const string RtfExtension = ".rtf";
            public const string WordDocExtension = ".doc";
            public const string WordDocxExtension = ".docx";
            public const string HtmlExtension = ".html";
            public const string AdobePDF = ".pdf";
            public enum FilterType
            {
                /// <summary>
                /// none = 0 is the enum's default value; the other values are fixed so casts keep
                /// their meaning.
                /// </summary>
                none = 0,
                Docx = 1,
                Doc = 2,
                Xls = 3
            }
        }
        /// <summary>
        /// Single Dom combination
        /// </summary>
        public struct DomainCombination
        {
            /// <summary>
            /// Texts used in domain-combination handling; AddWord has a trailing space so it can
            /// prefix a name directly.
            /// </summary>
            public const string Total = "Total";
            /// <summary>
            /// Holds the character "0" as a string, not an empty string or a number.
            /// </summary>
            public const string Blank = "0";
            public const string AddWord = "Edit ";
            public const string AutoCalDom = "Auto Calculate Total";
            /// <summary>
            /// Stored as an int; its meaning depends on whichever API it is passed to.
            /// </summary>
            public const int HighlightColor = 35;
        }

        public struct ElementItemType
        {
            /// <summary>
            /// Upper-case item-type identifier compared by exact text.
            /// </summary>
            public const string TEXTBLOCKITEMTYPE = "TEXTBLOCKITEMTYPE";
        }

        /// <summary>
        /// Inside Constant this nested struct hides System.Text.Encoding, so an unqualified
        /// Encoding there refers to this struct; use the full name for the framework class.
        /// </summary>
        public struct Encoding
        {
            /// <summary>
            /// "UTF-8" is a name Encoding.GetEncoding accepts and also a valid XML encoding label.
            /// </summary>
            public const string UTF8 = "UTF-8";
        }

        /// <summary>
        /// Toolbox errors
        /// </summary>
        public struct ErrorCodes
        {
            /// <summary>
            /// Each constant's value equals the number in its name; Err199 is separate from the 110
            /// to 119 run.
            /// </summary>
            public const int Err110 = 110;
            public const int Err111 = 111;
            public const int Err112 = 112;
            public const int Err113 = 113;
            public const int Err114 = 114;
            public const int Err115 = 115;
            public const int Err116 = 116;
            public const int Err117 = 117;
            public const int Err118 = 118;
            public const int Err119 = 119;
            public const int Err199 = 199;
        }
        /// <summary>
        /// Xbrl Extended link Key for each data sheet
        /// </summary>
        public struct ExtendedLinkSourceKey
        {

            /// <summary>
            /// Key names; the value of each equals its member name.
            /// </summary>
            public const string ExtendedLinkID = "ExtendedLinkID";
            public const string SheetName = "SheetName";
        }

        public struct FileNames
        {
            /// <summary>
            /// Most values are keys naming a setting, not file names; XMLExtension and
            /// ElrToRetainOrder are literal, and only ElrToRetainOrder already includes ".xml".
            /// </summary>
            public const string UnitsXML = "UnitsXML";
            public const string ConfigurationFolder = "ConfigurationFolder";
            public const string CharactersAllowed = "CharactersAllowed";
            public const string MenuItems = "MenuItems";
            public const string CustomConfigureAppXMLFile = "CustomConfigureAppXMLFile";
            public const string SavedDataXMLFile = "SavedDataXMLFile";
            public const string XMLExtension = ".xml";
            public const string CompanyRuleFileName = "CompanyRuleFileName";
            public const string SynonymRuleFileName = "SynonymRuleFileName";
            public const string ScopingIconHelp = "ScopingIconHelp";
            public const string ElrToRetainOrder = "ElrToRetainOrder.xml";
        }

        /// <summary>
        /// Documents title
        /// </summary>
        public struct FormsCaption
        {
            /// <summary>
            /// Caption text for the import form.
            /// </summary>
            public const string ImportSourceDocuments = "Source document";
        }

        /// <summary>
        /// HTML Editor
        /// </summary>
        public struct FrmHtmlEditor
        {
            /// <summary>
            /// Form names matched by string; Name here differs from the caption in
            /// FormsCaption.ImportSourceDocuments.
            /// </summary>
            public const string Name = "ImportSourceDocument";
            public const string frmReviewName = "frmReviewCopy";
            public const string frmAGMName = "frmAGMCopy";
            /// <summary>
            /// Tags only balance if the pieces are joined in this order: TitlePageStart, company
            /// name, RegNumberText, number, then ReviewCopyText or AGMCopyText, then the year-end
            /// text and finally InsertPageBreakText, which closes the last paragraph and the centre
            /// block.
            /// </summary>
            public const string TitlePageStart = "<center><br/><br/><br/><br/><p style='font-size:28.0pt;font-family:\"Times New Roman\"'><b>";
            public const string DateFormat = "dd MMMMM yyyy";
            /// <summary>
            /// Closes the bold title and its paragraph, then opens a new paragraph that the
            /// registration number fills.
            /// </summary>
            public const string RegNumberText = "</b></p><p style='font-size:18.0pt;font-family:\"Times New Roman\"'>Registration Number: ";
            /// <summary>
            /// Closes the open paragraph and centre block, then leaves the page-break marker for
            /// later replacement.
            /// </summary>
            public const string InsertPageBreakText = "</p></center>INSERTPAGEBREAKHERE";
            /// <summary>
            /// Both copy texts start by closing the registration paragraph and end inside an open
            /// paragraph after "Year ended ", where the period text goes.
            /// </summary>
            public const string ReviewCopyText = "</p><p style='font-size:28.0pt;font-family:\"Times New Roman\"'><b>FINANCIAL STATEMENTS <br/> [Review Copy]</b></p><p style='font-size:18.0pt;font-family:\"Times New Roman\"'>Year ended ";
            public const string AGMCopyText = "</p><p style='font-size:28.0pt;font-family:\"Times New Roman\"'><b>FINANCIAL STATEMENTS</b></p><p style='font-size:18.0pt;font-family:\"Times New Roman\"'>Year ended ";
            public const string InsertPageBreak = "INSERTPAGEBREAKHERE";
            /// <summary>
            /// Opens a bordered table with a header row and leaves it open; each entry is added
            /// with IndexTdStart and IndexTdEnd, and the caller must close the table.
            /// </summary>
            public const string IndexTitle = "<span style='font-size:18.0pt;font-family:\"Times New Roman\"'> Table of Contents</span><br/><span style='font-size:12.0pt;font-family:\"Times New Roman\"'><table border=\"1\" width='100%' ><tr><td style=\"border: 2px dotted;padding:5px;\"><b>Topic</b><br/></td><td style=\"border:dotted;padding:5px;\"><b>Page No.</b></br/></br/></td></tr>";
            /// <summary>
            /// Wraps one topic in a row whose second cell is left empty.
            /// </summary>
            public const string IndexTdStart = "<tr><td>";
            public const string IndexTdEnd = "</td><td></td></tr>";
            /// <summary>
            /// A form-feed character.
            /// </summary>
            public const string RtfPageBreak = "\f";
            public const string DraftCopy1 = "<table ><td style=\"border-top: 5px solid black;border-bottom: 5px solid black;\" ><span style=\"font-size:18.0pt;font-family:\"Times New Roman\">DRAFT COPY</span></td></tr></table>";
            /// <summary>
            /// DraftCopy and RemoveDraftCopy share identical paragraph markup and differ only in
            /// the text, so one can be string-replaced with the other.
            /// </summary>
            public const string DraftCopy = "<p style='font-size:9.0pt;font-family:\"Times New Roman\"' align=\"right\">[ Draft Copy ]</p>";
            public const string RemoveDraftCopy = "<p style='font-size:9.0pt;font-family:\"Times New Roman\"' align=\"right\"> </p>";
            /// <summary>
            /// Opens a table, a row, a left cell with the copy label and a right cell whose font
            /// tag is left open; the caller appends the right-hand text and then HeaderTabelEnd,
            /// which closes font, cell, row and table in that order.
            /// </summary>
            public const string DraftCopyHeaderReview = "<table width=\"95%\"><tr><td style=\"text-align:left;border-top: 1pt solid #ffffff; border-right: 1pt solid #ffffff; border-bottom: 1pt solid #ffffff; border-left: 1pt solid #ffffff;\" ><font face=\"Times New Roman\" size=\"10pt\">Review Copy [ Draft Copy ]</font></td><td style=\"text-align:right;border-top: 1pt solid #ffffff; border-right: 1pt solid #ffffff; border-bottom: 1pt solid #ffffff; border-left: 1pt solid #ffffff;\" ><font face=\"Times New Roman\" size=\"10pt\">";
            public const string DraftCopyHeaderAGM = "<table width=\"95%\"><tr><td style=\"text-align:left;border-top: 1pt solid #ffffff; border-right: 1pt solid #ffffff; border-bottom: 1pt solid #ffffff; border-left: 1pt solid #ffffff;\" ><font face=\"Times New Roman\" size=\"10pt\">AGM Copy [ Draft Copy ]</font></td><td style=\"text-align:right;border-top: 1pt solid #ffffff; border-right: 1pt solid #ffffff; border-bottom: 1pt solid #ffffff; border-left: 1pt solid #ffffff;\" ><font face=\"Times New Roman\" size=\"10pt\">";
            public const string NoDraftCopyHeaderReview = "<table width=\"95%\"><tr><td style=\"text-align:left;border-top: 1pt solid #ffffff; border-right: 1pt solid #ffffff; border-bottom: 1pt solid #ffffff; border-left: 1pt solid #ffffff;\" ><font face=\"Times New Roman\" size=\"10pt\">Review Copy</font></td><td style=\"text-align:right;border-top: 1pt solid #ffffff; border-right: 1pt solid #ffffff; border-bottom: 1pt solid #ffffff; border-left: 1pt solid #ffffff;\" ><font face=\"Times New Roman\" size=\"10pt\">";
            public const string NoDraftCopyHeaderAGM = "<table width=\"95%\"><tr><td style=\"text-align:left;border-top: 1pt solid #ffffff; border-right: 1pt solid #ffffff; border-bottom: 1pt solid #ffffff; border-left: 1pt solid #ffffff;\" ><font face=\"Times New Roman\" size=\"10pt\">AGM Copy</font></td><td style=\"text-align:right;border-top: 1pt solid #ffffff; border-right: 1pt solid #ffffff; border-bottom: 1pt solid #ffffff; border-left: 1pt solid #ffffff;\" ><font face=\"Times New Roman\" size=\"10pt\">";
            public const string HeaderTabelEnd = "</font></td></tr></table>";
            /// <summary>
            /// A carriage return followed by a line feed.
            /// </summary>
            public const string RtfRowBreak = "\r\n";
            /// <summary>
            /// Column letter held as a string.
            /// </summary>
            public const string AnyCol = "A";
            /// <summary>
            /// Marker text left in the output for later replacement.
            /// </summary>
            public const string InsertPageNumber = "INSERTPAGENUMBER";
            /// <summary>
            /// HtmlNewRow holds a line feed and HtmlTab holds a carriage return.
            /// </summary>
            public const string HtmlNewRow = "\n";
            public const string HtmlTab = "\r";
            public const string SpellCheckText = "Checking Spelling...";
            /// <summary>
            /// Form caption texts; ImportSourceDocFrmText and SpellCheckText hold the same text.
            /// </summary>
            public const string HroFrmText = "Human Readable Output";
            public const string TextBlockFrmText = "Note (MiriNia)";
            public const string FootNoteFrmText = "Footnote (MiriNia)";
            public const string ImportSourceDocFrmText = "Checking Spelling...";
        }

        /// <summary>
        /// Constant used globally while generating sheet
        /// </summary>
        public struct GenerateSheet
        {
            /// <summary>
            /// Suffix appended to a name to form a derived name.
            /// </summary>
            public const string TextblockPostfix = "_TBLYT";
            public const string StartCol = "D";
            /// <summary>
            /// An int row offset used alongside StartCol's column letter.
            /// </summary>
            public const int LayoutOffsetRow = 4;
            /// <summary>
            /// Compared by exact, lower-case bracketed text.
            /// </summary>
            public const string LineItemIdentifier = "[line items]";
            public const string CurrentYear = "Current Year";
            public const string CurrentYearCurrentYear = "Current Year - Current Year";
            public const string UnitScale = "Unit - Scale";
            public const string StatementGroupId = "STATEMENTS";
            public const string NotesGroupId = "NOTES";
            /// <summary>
            /// The year indexes are strings "1", "2" and "3", not ints, so they must be compared as
            /// strings or parsed first.
            /// </summary>
            public const string curYear = "1";
            public const string PrevYear = "2";
            public const string PrevPrevYear = "3";
        }

        /// <summary>
        /// Const help
        /// </summary>
        public struct Help
        {

            /// <summary>
            /// No explicit values, so they run 0 to 3 in declaration order; reordering the members
            /// changes their numbers.
            /// </summary>
            public enum HelpTabENUM
            {
                ELEMENT,
                SYNONYM,
                ELEMENT_PROPERTY,
                ELEMENT_REFERENCE
            }

            /// <summary>
            /// Captions in the help view.
            /// </summary>
            public struct Labels
            {
                public const string DisplayText = "Element Name";
                public const string StandardLabel = "Standard Label";
                public const string DocumentationLabel = "Documentation Label";
            }

            public struct Properties
            {
                /// <summary>
                /// Property captions shown in the help view.
                /// </summary>
                public const string ElementID = "Element Id";
                public const string BalanceType = "Balance Type";
                public const string PeriodType = "Period Type";
                public const string DataType = "Data Type";
                public const string SubstitutionGroup = "Substitution Group";
                public const string Nillable = "Nillable";
                public const string Abstract = "Abstract";
            }

            /// <summary>
            /// Reference part captions; most equal their member names, IssueDate reads "Issue
            /// Date".
            /// </summary>
            public struct References
            {
                public const string Appendix = "Appendix";
                public const string Article = "Article";
                public const string Chapter = "Chapter";
                public const string Clause = "Clause";
                public const string Example = "Example";
                public const string Exhibit = "Exhibit";
                public const string Footnote = "Footnote";
                public const string IssueDate = "Issue Date";
                public const string Label = "Label";
                public const string Name = "Name";
                public const string Note = "Note";
                public const string Number = "Number";
                public const string Page = "Page";
                public const string Paragraph = "Paragraph";
                public const string Publisher = "Publisher";
                public const string Role = "Role";
                public const string Sentence = "Sentence";
                public const string SubClause = "SubClause";
                public const string SubParagraph = "SubParagraph";
                public const string SubSection = "SubSection";
                public const string URI = "URI";
                public const string URIDate = "URIDate";
                public const string EffectiveDate = "EffectiveDate";
                public const string ExpiryDate = "ExpiryDate";
                public const string Section = "Section";
            }
        }

        /// <summary>
        /// Help window keywords
        /// </summary>
        public struct HelpWindowsKeyWords
        {
            /// <summary>
            /// Keywords compared by exact text.
            /// </summary>
            public const string Open = "Open";
            public const string Close = "Close";
        }

        /// <summary>
        /// Replacing attribute in html
        /// </summary>
        public struct HtmlTagReplace
        {
            /// <summary>
            /// Pieces of an XHTML page that are only well formed in the order XmlPi, HtmlHeader,
            /// Head, MetaName, Title, text, TitleEnd, HeadEnd, Body, content, BodyEnd, HtmlEnd.
            /// </summary>
            public const string XmlPi = "<?xml version=\"1.0\" ?>";
            public const string HtmlHeader = "<html xmlns=\"http://www.w3.org/1999/xhtml\">";
            public const string Head = "<head>";
            public const string MetaName = "<meta content=\"TX17_HTM 17.0.401.500\" name=\"GENERATOR\" />";
            public const string Title = "<title>";
            public const string TitleEnd = "</title>";
            /// <summary>
            /// Sets the default font and size for the whole page body.
            /// </summary>
            public const string Body = "<body style=\"font-family:'Times New Roman';font-size:12.0pt;text-align:left;\">";
            public const string BodyEnd = "</body>";
            public const string HeadEnd = "</head>";
            public const string HtmlEnd = "</html>";
        }

        /// <summary>
        /// Contains menu constants
        /// </summary>
        public struct Menu
        {
            /// <summary>
            /// Menu keys whose values equal their names; they identify menu commands by string.
            /// </summary>
            public struct MenuKey
            {
                public const string EditStartup = "EditStartup";
                public const string TaxonmyViewer = "TaxonmyViewer";
                public const string AdvanceTaxonomyViewer = "AdvanceTaxonomyViewer";
                public const string TaxonomyPrefix = "TaxonomyPrefix";
                public const string SheetSelector = "SheetSelector";
                public const string RightClick_Popup = "RightClick_Popup";
                public const string About_braroMex = "About_braroMex";
                public const string TextProcessor = "TextProcessor";
                public const string PrioryearData = "PriorYearData";
                public const string ViewReport = "ViewReport";
                /// <summary>
                /// Two constants share this line; GenerateDocument is declared after
                /// ValidateReport.
                /// </summary>
                public const string ValidateReport = "ValidateReport"; public const string GenerateDocument = "GenerateDocument";
                public const string SourceDocument = "SourceDocument";
                public const string PreviewNotes = "PreviewNotes";
                public const string ViewNotes = "ViewNotes";
                public const string ViewAGMReport = "ViewAGMReport";
                public const string ImportRuleRepo = "ImportRuleRepo";
                public const string ExportRuleRepo = "ExportRuleRepo";
                public const string EditRuleRepository = "EditRuleRepository";

                public const string Print = "Print";
                public const string ClearRichText = "ClearRichText";
                public const string ClearFootNote = "ClearFootNote";
                public const string DeleteSelectedFootnote = "DeleteSelectedFootnote";
                public const string ShowFootNoteEditor = "ShowFootNoteEditor";
                public const string ShowRichTextEditor = "ShowRichTextEditor";
                public const string MoveUpElements = "MoveUpElements";
                public const string MoveDownElements = "MoveDownElements";
                public const string ShowXbrlDetails = "ShowXbrlDetails";
                public const string DeleteCurrentDomain = "DeleteCurrentDomain";
                public const string AddDom = "AddDom";
                public const string SaveDomainCombination = "SaveDomainCombination";
                public const string AddCustomDate = "AddCustomDate";
                public const string EditCustomDate = "EditCustomDate";
                public const string DeleteCustomDate = "DeleteCustomDate";
                public const string SetRestatedDomain = "SetRestatedDomain";
                public const string ClearRestatedDomain = "ClearRestatedDomain";
                public const string AddStandaloneDomain = "AddStandaloneDomain";
                public const string SetStandaloneDomain = "SetStandaloneDomain";
                public const string SetConsolidatedDomain = "SetConsolidatedDomain";
                public const string AddConsoilidatedDomain = "AddConsoilidatedDomain";
                public const string DeleteConsolidatedDomain = "DeleteConsolidatedDomain";
                public const string DeleteStandaloneDomain = "DeleteStandaloneDomain";
                public const string AddTuple = "AddTuple";
                public const string DeleteTuple = "DeleteTuple";
                public const string ShowUserLabel = "ShowUserLabel";
                public const string HideUserLabel = "HideUserLabel";
                public const string DeleteUserLabel = "DeleteUserLabel";
                public const string ShowSerialToNote = "ShowSerialToNote";
                public const string HideSerialToNote = "HideSerialToNote";
                public const string IncDecimal = "IncDecimal";
                public const string DecDecimal = "DecDecimal";
                public const string ValidateInstance = "ValidateInstance";
                public const string ClearSheetData = "ClearSheetData";
                public const string HideUntaggedRows = "HideUntaggedRows";
                public const string ShowUntaggedRows = "ShowUntaggedRows";

                public const string AutoSaveWorkBook = "AutoSaveWorkBook";
                public const string FreezePane = "FreezePane";
                /// <summary>
                /// Two constants share this line; HideSelectedUntaggedRows follows UnfreezePane.
                /// </summary>
                public const string UnfreezePane = "UnfreezePane"; public const string HideSelectedUntaggedRows = "HideSelectedUntaggedRows";
            }

            /// <summary>
            /// Display texts for the menu; some pair with MenuKey entries of the same member name
            /// but different text, e.g. TextProcessor shows "Import Documents".
            /// </summary>
            public struct MenuText
            {
                public const string EditStartup = "Edit Startup";
                public const string Toolbar = "Toolbar";
                public const string SheetNavigation = "Sheet Navigation";
                public const string Extensions = "Extensions";
                public const string TextProcessor = "Import Documents";
                public const string PrioryearData = "Prior year Data";
                public const string ViewReport = "View Report";
                public const string ValidateReport = "Validate Report";
                public const string GenerateDocument = "Generate Document";
                public const string SourceDocument = "Source Document";
            }

        }

        /// <summary>
        /// Const captions for messageBox
        /// </summary>
        public struct MessageBoxCaption
        {
            /// <summary>
            /// Message box captions; MissingValue is a key-like word, not a sentence.
            /// </summary>
            public const string CloseApp = "Close Application";
            public const string OverwriteOnAutoTag = "Overwrite data";
            public const string MissingValue = "MissingValue";
            public const string InvalidDate = "Invalid Date";
            public const string NoTableSelected = "Select Table";
            public const string FileSaved = "File Saved";
            public const string PleaseSelectFinanciaStatementSheet = "Improper sheet for auto tagging";
            public const string WarnSwitchView = "Switching View Alert";
        }

        /// <summary>
        /// Const strings for message box
        /// </summary>
        public struct MessageBoxText
        {
            /// <summary>
            /// {0} sits between the two sentences, so the argument passed there separates them, for
            /// example a newline.
            /// </summary>
            public const string MultipleTableSelected = "Cannot run auto tagging on multiple tables.{0}Please select any one table.";
            /// <summary>
            /// One placeholder, followed by a trailing space.
            /// </summary>
            public const string AggregatingValues = "Aggregating values of {0} ";
            public const string WrongEntryPointCloseApp = "All the companies following accounting standards other than IFRS, SFRS or SFRS for SE are exempted from filing in XBRL. The preparation tool will now be closed";
            /// <summary>
            /// The text before the semicolon is a prefix kept with the message, and the readable
            /// message follows it.
            /// </summary>
            public const string StartDateGreater = "BP02-01-EM16;Current period start date should be earlier than or same as the current period end date.";
            public const string PriorStartDateGreater = "BP02-01-EM17;Prior period start date should be earlier than or same as the prior period end date.";
            /// <summary>
            /// Two placeholders: {0} sits between the sentences and {1} is shown inside the square
            /// brackets.
            /// </summary>
            public const string PriorStartCurrentStartDateGreater = "Prior period start date cannot be greater than or equal to current period dates. {0}Please enter again [ {1} ] ";
            public const string PriorEndCurrentEndDateGreater = "Prior period end date cannot be greater than or equal to current period dates. {0}Please enter again [ {1} ] ";
            public const string PleaseSelectFinanciaStatementSheet = "Please select financial statement template sheet";
            public const string ApplicationClose = "Application will close now. Do you want to continue?";
            /// <summary>
            /// {0} and {1} are required; e.g. "report.xlsx" and "the editor" give "File
            /// 'report.xlsx' is already open. Please close the document before opening it in the
            /// editor.".
            /// </summary>
            public const string ProcessBeingUsedByAnotherApp = "File '{0}' is already open. Please close the document before opening it in {1}.";
        }

        /// <summary>
        /// Const message keys for resource file
        /// </summary>
        public struct MessageKeys
        {
            /// <summary>
            /// Resource keys rather than texts; ClearTxtFail maps to the key "ClearFailed".
            /// </summary>
            public const string ValidCellKeys = "ValidCellMsg";
            public const string ClearTxtFail = "ClearFailed";
            public const string FnValueBlank = "FnValueBlank";
            public const string FileRTF = "FileRTF";
            public const string CaptionErr = "Error";
            public const string CaptionWar = "Warning";
            public const string CaptionInfo = "Information";
        }

        /// <summary>
        /// Const used while generating notes, financial statements viewers
        /// </summary>
        public struct ReportGenerator
        {
            /// <summary>
            /// Values used while building report views; TitleCell, AnyCol and FilterTableCol are
            /// cell or column addresses held as strings.
            /// </summary>
            public const string OpeningTextControl = "Opening Text Control... ";
            public const string TitleCell = "E1";
            public const string ListOfNoteSheet = "Notes - List of notes";
            public const string NotesSheetName = "NotesListOfNotes";
            public const string StartsWithBracket = "[";
            public const string EndsWithBracket = "]";
            public const string AnyCol = "A";
            public const string RowErrorFormula = "FORMULA";
            /// <summary>
            /// Carries a trailing space, unlike FrmHtmlEditor.InsertPageBreak, so the two are not
            /// interchangeable in exact string comparisons.
            /// </summary>
            public const string InsertPageBreak = "INSERTPAGEBREAKHERE ";
            public const string InsertPageNumber = "INSERTPAGENUMBER";
            /// <summary>
            /// Opens a cell spanning two columns.
            /// </summary>
            public const string tdMerge = "<td colspan=\"2\" >";
            public const string TextblockText = "TEXTBLOCK";
            public const string BoldText = "BOLD";
            public const string CmnyLabel = "Company Label";
            public const string MyTextBlockNumber = "MYTEXTBLOCKNUMBER";
            public const string FilterTableCol = "E";
            /// <summary>
            /// Open and close a small superscript run; emit both so the font and sup tags balance.
            /// </summary>
            public const string FontSizeStart = "<font size='3' ><sup>";
            public const string FontSizeEnd = "</sup></font>";
            public const string TextBlockExcel = "[text block]";
            /// <summary>
            /// Matches a bracketed run of digits at the very end and captures it as group 1:
            /// "Revenue [12]" yields "[12]", while "[12] Revenue" and "Revenue [a]" do not match.
            /// In .NET, $ also matches just before a final newline.
            /// </summary>
            public const string RegexEndsWith = @"(\[\d+\])$";
            public const string RtfData = "rtf";
            /// <summary>
            /// The HTML non-breaking space entity.
            /// </summary>
            public const string nbsp = "&nbsp;";
            /// <summary>
            /// Names compared by exact text.
            /// </summary>
            public const string elrFullset = "FullSetOfFinancialStatements";
            public const string elrSigni = "NoteSigAcctgPolicies";
            public const string elrNoteFi = "NoteFIandRisk";
            public const string elrFiling = "FilingInformation";
            /// <summary>
            /// shtFullSet has a leading space and shtFullSetSpace has both a leading and a trailing
            /// space, so each only matches text that includes those spaces.
            /// </summary>
            public const string shtFullSet = " Full set of financial statements";
            public const string shtFullSetSpace = " Full set of financial statements ";
            public const string Footnote = "FOOTNOTE";
        }

        /// <summary>
        /// Const used for report tables
        /// </summary>
        public struct ReportKeywords
        {
            /// <summary>
            /// Report keys and the table and column names of the report data tables.
            /// </summary>
            public const string ViewFinStatements = "ViewFinStatements";
            public const string ViewNotes = "ViewNotes";
            public const string ViewAgmReport = "ViewAgm";
            /// <summary>
            /// ErrorTable has ErrCode and Description columns; KeyColumn and ValueColumn hold
            /// "Indx" and "Text".
            /// </summary>
            public const string ErrorTableName = "ErrorTable";
            public const string ErrCodeColumn = "ErrCode";
            public const string ErrDescColumn = "Description";
            public const string FootNoteTable = "FootNotes";
            public const string NotesTable = "Notes";
            public const string KeyColumn = "Indx";
            public const string ValueColumn = "Text";
            public const string TextData = "[Text block added]";
            public const string TextBlock = "[Text Block]";
        }

        /// <summary>
        /// Const for Retain selected ELR or Hypercubes on switch view
        /// </summary>
        public struct RetainViewOnImport
        {
            /// <summary>
            /// Element and attribute names used when keeping the selected view across an import.
            /// </summary>
            public const string Hypercube = "Hypercubes";
            public const string ELR = "ELR";
            public const string Element = "Element";
            public const string From = "From";
            public const string To = "To";
            public const string Order = "Order";
        }

        /// <summary>
        /// Const for saving domain combos while switching views
        /// </summary>
        public struct SaveDomainCombination
        {
            /// <summary>
            /// XML element and attribute names for saved domain combinations; a file read back must
            /// use the same names it was written with.
            /// </summary>
            public const string ExtendedLink = "ExtendedLink";
            /// <summary>
            /// ExtendedLinkName and DimensionNameElement are both "Name", so context, not the
            /// string, tells them apart.
            /// </summary>
            public const string ExtendedLinkName = "Name";
            public const string Hypercube = "hypercube";
            public const string HypercubeName = "hypName";
            public const string LeftPosition = "Left";
            public const string TopPosition = "Top";
            public const string RootElement = "DomainCombinations";
            /// <summary>
            /// Default file name; FileNamePrefix below is a separate text.
            /// </summary>
            public const string DefaultFileName = "DomainCombination.xml";
            public const string SheetDomainElement = "ShtDomains";
            public const string DomainTagElement = "DomTags";
            public const string TagElement = "Tag";
            public const string DimensionRootElement = "Dimensions";
            public const string DimensionElement = "Dimension";
            public const string DimensionNameElement = "Name";
            public const string ValuesRootElement = "Values";
            public const string ValueElement = "Value";
            public const string PositionAttribute = "Position";
            /// <summary>
            /// A prefix with a trailing #; whatever is appended follows immediately.
            /// </summary>
            public const string FileNamePrefix = "Domain Combination#";
        }

        public struct ScopingQuestion
        {
            /// <summary>
            /// Question input kinds compared by exact text.
            /// </summary>
            public const string Text = "Text";
            public const string Combo = "Combo";
            public const string Date = "Date";
            public const string UnitLabel = "UnitLabel";
            public const string UnitID = "UnitID";
            public const string PleaseSelect = "Please Select";
            /// <summary>
            /// Holds the same key, "dateFormat", that CommentData.DateFormatComment reads from app
            /// settings.
            /// </summary>
            public const string DateFormat = "dateFormat";
            public const string EnterValueHere = "Enter value here";
            public struct Datagrid
            {
                /// <summary>
                /// StartUPInformationName equals ControlsUI.GeneralInfoSheet and
                /// WorkBookSheetNames.FilingInformation.
                /// </summary>
                public const string StartUPInformationName = "FilingInformation";
                public const string StartUPInformationText = "Filing Information";
                public const string Values = "Values";
                public const string InfoIcon = "InfoIcon";
            }
            public struct DropDown
            {
                /// <summary>
                /// Name is capitalised and Value is lower case; exact lookups depend on that
                /// casing.
                /// </summary>
                public const string Name = "Name";
                public const string Value = "value";
            }

            public struct NewQuestions
            {
                /// <summary>
                /// Each identifier is a prefix and an element name joined by an underscore; they
                /// are matched by exact text.
                /// </summary>
                public const string NumberOfEmployee = "sg-dei_NumberOfEmployees";
                public const string WhetherStatementOfIncomeAndRetainedEarningsUsed = "sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed";
                public const string WhetherThereAreChangesToComparativeAmountsDueToOtherReasons = "sg-dei_WhetherThereAreChangesToComparativeAmountsDueToOtherReasons";
                public const string ReasonForNotPreparingStatementOfCashFlows = "sg-dei_ReasonForNotPreparingStatementOfCashFlows";
                public const string ReasonForNotPreparingStatementOfComprehensiveIncome = "sg-dei_ReasonForNotPreparingStatementOfComprehensiveIncome";
                public const string WhetherCompanyPreparingStatementsFirstTimeSinceIncorporation = "sg-dei_WhetherCompanyIsPreparingFinancialStatementsForFirstTimeSinceIncorporation";
                public const string WhetherCompanyIsCharityRegistered = "sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod";
                public const string NatureOfReportingCompany = "sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights";
                public const string TypeOfXBRLInstanceDocumentPrepared = "sg-dei_TypeOfXBRLInstanceDocumentPrepared";
                public const string CompanyName = "sg-dei_NameOfCompany";
                public const string CompanyRegisterationNo = "sg-dei_UniqueEntityNumber";
                public const string CurrentStartDate = "sg-dei_CurrentPeriodStartDate";
                public const string CurrentEndDate = "sg-dei_CurrentPeriodEndDate";
                public const string PreviousStartDate = "sg-dei_PriorPeriodStartDate";
                public const string PreviousEndDate = "sg-dei_PriorPeriodEndDate";
                public const string TypeofCompanyDuringCurrentPeriod = "sg-dei_TypeOfCompanyDuringCurrentPeriod";
                public const string WhetherCompanyIsDormantForCurrentPeriod = "sg-dei_WhetherCompanyIsDormantForCurrentPeriod";
                public const string WhetherCompanyIsListedAsAtCurrentPeriodEndDate = "sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate";
                public const string TypeOfExchangeOnWhichCompanyIsListed = "sg-dei_TypeOfExchangeOnWhichCompanyIsListed";
                public const string TypeOfAccountingStandardUsedToPrepareFinancialStatements = "sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements";
                public const string WhetherFinancialStatementsAuditedText = "sg-dei_WhetherFinancialStatementsAreAudited";
                public const string NatureOfFinancialStatementsCompanyLevelOrConsolidated = "sg-dei_NatureOfFinancialStatementsCompanyLevelOrConsolidated";
                public const string DescriptionOfPresentationCurrency = "sg-dei_DescriptionOfPresentationCurrency";
                public const string LevelOfRoundingText = "sg-dei_LevelOfRoundingUsedInFinancialStatements";
                public const string TypeOfStatementOfFinancialPositionText = "sg-dei_TypeOfStatementOfFinancialPosition";
                public const string MethodOfPresentingAllItemsOfIncomeAndExpenses = "sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses";
                public const string TypeOfIncomeStatementText = "sg-dei_TypeOfIncomeStatement";
                public const string TypeOfOtherComprehensiveIncomeText = "sg-dei_TypeOfOtherComprehensiveIncome";
                public const string TypeOfStatementOfCashFlows = "sg-dei_TypeOfStatementOfCashFlows";
                public const string WhetherThereAreRestatementsToComparativeAmounts = "sg-dei_WhetherThereAreRestatementsToComparativeAmounts";
                public const string WhetherThereAreReclassificationsToComparativeAmounts = "sg-dei_WhetherThereAreReclassificationsToComparativeAmounts";
                public const string NameOfSoftwareUsedToGenerateInstanceDocument = "sg-dei_NameOfSoftwareUsedToGenerateInstanceDocument";
                public const string VersionOfSoftwareUsedToGenerateInstanceDocument = "sg-dei_VersionOfSoftwareUsedToGenerateInstanceDocument";
                public const string TaxonomyVersion = "sg-dei_TaxonomyVersion";
                public const string HowWasXBRLInstanceDocumentPrepared = "sg-dei_HowWasXBRLInstanceDocumentPrepared";
                public const string DesignationOfPreparer = "sg-dei_DesignationOfPreparer";

                
            }
           
            public struct Questions
            {
                /// <summary>
                /// Question captions shown to the user, separate from the identifiers in
                /// NewQuestions.
                /// </summary>
                public const string AccountingStandard = "Description Of Accounting Standard Being Followed";
                public const string WhetherCompanyListed = "Whether Company Listed On Singapore Stock Exchange";
                public const string CompanyRegisterationNo = "Company Registration Number";
                public const string CompanyName = "Name of Company (as registered in BizFile)";
                public const string CurrentStartDate = "Current Financial Period Start Date";
                public const string CurrentEndDate = "Current Financial Period End Date";
                public const string PreviousStartDate = "Previous Financial Period Start Date";
                public const string PreviousEndDate = "Previous Financial Period End Date";
                public const string ReportNature = "Nature of Report";
                public const string WhetherFinancialStatementsAudited = "Whether financial statements are audited";
                public const string CurrencyName = "Description of Currency in the report";
                public const string LevelOfRounding = "Level of rounding";
                public const string TaxonomySelected = "Taxonomy selected";
                public const string WhetherAccountsAreRestated = "Whether accounts are restated";
                public const string WhetherStatementRetainedEarnings = "Whether statement of retained earnings is used";


                public struct AccountingStandardOptions
                {
                    /// <summary>
                    /// Option texts compared by exact text; SFRS_I is identical to
                    /// EntryPoint.SFRS_I.
                    /// </summary>
                    public const string SFRS = "SFRS";
                    public const string SFRSForSmallEntities = "SFRS for Small entities";
                    public const string IFRS = "IFRS only";
                    public const string CharitiesAccountingStandard = "Charities Accounting Standard";
                    public const string OtherAccountingStandards = "Other accounting standards";
                    public const string SFRS_I = "SFRS(I) (including simultaneous compliance with IFRS)";
                }

                public struct EntryPoint
                {
                    /// <summary>
                    /// SFRS_For_SE reads "SFRS for SE", while the corresponding option above reads
                    /// "SFRS for Small entities".
                    /// </summary>
                    public const string SFRS = "SFRS";
                    public const string SFRS_For_SE = "SFRS for SE";

                    public const string General_Company = "General Company";
                    public const string Financial_Institutions = "Financial Institutions";
                    public const string Insurance_Companies = "Insurance companies";
                    public const string Charities = "Charities";
                    public const string SFRS_I = "SFRS(I) (including simultaneous compliance with IFRS)";
                }
                public struct IncomeStatementGrouping
                {
                    /// <summary>
                    /// Question captions grouped by the statement they belong to.
                    /// </summary>
                    public const string WhetherIncomeStatementCombined = "Whether income statement and comprehensive income are combined as single statement";
                    public const string TypeOfComprehensiveIncome = "Type of comprehensive income";
                    public const string TypeOfIncomeStatement = "Type of Income Statement";
                }
                public struct StatementOfCashFlow
                {
                    public const string CashFlowStatementItemType = "Cash Flow Statement Item Type";
                }
                public struct StatementOfFinancialPosition
                {
                    public const string TypeOfStatementOfFinancialPosition = "Type of statement of financial position";
                }
                public struct TypeOfCompanyDuringCurrentPeriod
                {
                    /// <summary>
                    /// Type texts compared by exact text; the last one is written without spaces.
                    /// </summary>
                    public const string CompanyLimitedByGuarantee = "Company limited by Guarantee";
                    public const string Banks = "Banks";
                    public const string RegisteredInsurer = "Registered Insurer";
                    public const string CompanyExemptedByIXVIVEL = "Company exempted by IXVIVEL";
                    public const string SolventExemptedPrivateCompany = "SolventExemptedPrivateCompany";
                }
                public struct TypeOfXBRLInstanceDocumentPrepared
                {
                    /// <summary>
                    /// FULL matches ReportGenerator.shtFullSet only after its leading space is
                    /// trimmed.
                    /// </summary>
                    public const string FULL = "Full set of financial statements";
                    public const string FSH = "Financial statement highlights";
                }

                public struct WhetherCompanyListedOptions
                {
                    /// <summary>
                    /// Listed maps to "Yes" and Unlisted to "No", not to booleans.
                    /// </summary>
                    public const string Listed = "Yes";
                    public const string Unlisted = "No";
                }

            }
        }

        /// <summary>
        /// Serial note numbering
        /// </summary>
        public struct SerialNote
        {
            /// <summary>
            /// Hash-delimited markers like CompanyLabel's; SEREND and SEND are different strings.
            /// </summary>
            public const string SEREND = "#SEREND#";
            public const string SEND = "#SEND#";
            public const string SERSTART = "#SERSTART#";
        }

        public struct StringLiterals
        {
            /// <summary>
            /// Hash and the char members below are char, so they fit string.Split(char) and
            /// IndexOf(char); the others are strings.
            /// </summary>
            public const char Hash = '#';
            public const string OpeningSquareBracket = "[";
            public const string ClosingSquareBracket = "]";
            public const string AtTheRate = "@";
            public const string DelimeterSpace = " ";
            public const string DelimeterComma = ",";
            public const string DelimeterHyphen = "-";
            /// <summary>
            /// An en dash, a different character from the hyphen-minus in DelimeterHyphen.
            /// </summary>
            public const string DelimeterLongHyphen = "–";
            public const string DelimeterUnderScore = "_";
            public const string DelimeterAsterik = "*";
            public const string OpeningBracket = "(";
            public const string ClosingBracket = ")";
            public const string CarriageCharacter = "\r";
            public const string PipeCharacter = "|";
            public const string NewLineCharacter = "\n";
            public const string TabCharacter = "\t";
            /// <summary>
            /// The bell control character.
            /// </summary>
            public const string BellCharacter = "\a"; //BEL
            public const char DelimeterForwardSlash = '/';
            public const char DelimeterBackSlash = '\\';
            public const char DelimeterNegation = '~';
            public const char Colon = ':';
            public const char Exclamation = '!';
            public const char DelimeterSingleQuote = '\'';
            public const string DelimeterEqualTo = "=";
            public const string DelimeterPlus = "+";
            /// <summary>
            /// One and Zero below are digit strings, not numbers.
            /// </summary>
            public const string Doller = "$";
            public const string GraterThan = ">";
            public const string LessThan = "<";
            public const string One = "1";
            public const string Zero = "0";
            public const string SemiColon = ";";
        }

        /// <summary>
        /// Text editor command keywords
        /// </summary>
        public struct TextEditorKeyWords
        {
            /// <summary>
            /// Command keywords for the text editor compared by exact text; several differ from
            /// their member names, e.g. ShowFormatBar is "FormatBr".
            /// </summary>
            public const string OpenFile = "OpenFile";
            public const string SaveText = "SaveText";
            public const string SaveFileAs = "SaveFileAs";
            public const string PageSetup = "PageSetup";
            public const string Print = "Print";
            public const string PrevPrint = "PrintPrev";
            public const string Exit = "Exit";
            public const string Undo = "Undo";
            public const string Redo = "Redo";
            public const string Cut = "Cut";
            public const string Copy = "Copy";
            public const string Paste = "Paste";
            public const string Delete = "Delete";
            public const string SelectAll = "SelectAll";
            public const string Find = "Find";
            public const string Replace = "Replace";
            public const string JumptoPage = "JumptoPage";
            public const string ShowFormatBar = "FormatBr";
            public const string StatusBar = "StatusBr";
            public const string HrRular = "HrRular";
            public const string VertRular = "VrRular";
            /// <summary>
            /// The zoom texts include the percent sign, so they must be stripped before parsing.
            /// </summary>
            public const string ZoomFactor25 = "25%";
            public const string ZoomFactor50 = "50%";
            public const string ZoomFactor75 = "75%";
            public const string ZoomFactor100 = "100%";
            public const string FontDialog = "FontDlg";
            public const string Para = "Para";
            public const string BulletsNumbers = "BulNum";
            public const string TextColor = "TextColor";
            public const string TextBgColor = "TextBgColor";
            public const string DocumentBg = "DocumentBg";
            public const string IncIndent = "IncIndent";
            public const string DecIndent = "DecIndent";
            public const string InsertTable = "InsTable";
            public const string ColLeft = "ColumnLeft";
            public const string ColRight = "ColRight";
            public const string RowAbove = "RowAbove";
            public const string RowBelow = "RowBelow";
            public const string DeleteTable = "DelTable";
            public const string DelCols = "DeleteCol";
            public const string DelRow = "DelRow";
            public const string MergeCells = "MergeCells";
            public const string SplitCells = "SplitCells";
            public const string TableProp = "TableProp";
            public const string AutoFitAllTable = "AutoFitTable";
            public const string AutoFitSingleTable = "AutoFitSingleTable";
            public const string SectionText = "SectionText";
            /// <summary>
            /// A one-entry dialog filter in the same "description|pattern" form as Documents.
            /// </summary>
            public const string FileFilter = "Rich Text Files (.rtf)|*.rtf";
            public const string TextLength = "TextLength";
            public const string EmptyText = "EmptyText";
            public const string EditorLossData = "EditorLossData";
            public const string AutoTag = "AutoTag";
            public const string AutoTagWithNotes = "AutoTagWithNotes";
            public const string AutoTagDimension = "AutoTagDimension";
            public const string AutoTagDimensionWithNotes = "AutoTagDimensionWithNotes";
            public const string LandScape = "LandScape";
            public const string Portrait = "Portrait";
            public const string SectionBreak = "SectionBreak";
            public const string DeleteHeader = "removeHeader";
            public const string DeleteFooter = "removeFooter";
            public const string horizontalRuler = "horizontalRuler";
            public const string verticalRuler = "verticalRuler";
            public const string AutoTaggingSequence = "AutoTaggingSequence";
            public const string AutoTagPercentage = "AutoTagPercentage";
            public const string Group = "group";
            public const string Company = "company";
        }

        /// <summary>
        /// Typed dimension
        /// </summary>
        public struct TypedDimension
        {
            /// <summary>
            /// Names used for typed dimensions.
            /// </summary>
            public const string ConstTypedDimension = "TypedDimension";
            public const string TypedName = "Name";
            public const string TypedMember = "Member";
            /// <summary>
            /// The XML Schema namespace and the type name joined by a colon, used as one literal
            /// string.
            /// </summary>
            public const string IntegerType = @"http://www.w3.org/2001/XMLSchema:integer";
            public const string DtLoadErrMesg = "";
            public const string stringLabel = "strLabel";
        }

        /// <summary>
        /// ValidationError
        /// </summary>
        public struct ValidationError
        {
            /// <summary>
            /// Text pieces for the error report; the Err strings end in spaces or colons so that
            /// values can follow them directly.
            /// </summary>
            public const string ErrElementName = "Element Name : ";
            public const string ErrContextRef = "contextRef";
            public const string ErrChildElement = "child element = ";
            /// <summary>
            /// A one-entry dialog filter.
            /// </summary>
            public const string ErrSaveFileType = "Excel file(*.xls)|*.xls";
            public const string ErrDateFormat = "dd-MM-yyy";
            /// <summary>
            /// ErrFile, then the file name, then ErrAtTime and the time form the heading line.
            /// </summary>
            public const string ErrFile = "Errors for file ";
            public const string ErrAtTime = " at time:";
            public const string ErrSrNo = "No.";
            public const string ErrEleName = "Elemant Name";
            public const string ErrType = "Type of Error";
            public const string ErrCode = "Error Code";
            public const string ErrDescpt = "Error Description";
            public const string ErrFileDate = "dd-MM-yyyy hh:mm:s";
            public const string ErrFileName = "IXVIVEL_Report_Errors";
            public const string ErrWarnMesg = "Total number of Errors and Warnings found ";
            public const string ErrorWord = "Error";
            public const string WarningWord = "Warning";
            public const string TypeWord = "Type";
        }

        /// <summary>
        /// Windows Api Constant
        /// </summary>
        public struct WindowsService
        {
                /// <summary>
                /// Const so they can appear in DllImport attribute arguments, which accept only
                /// compile-time constants.
                /// </summary>
                public const string ServiceName = "user32.dll";
                public const string SetWindowPos = "SetWindowPos";
                public const string MoveWindow = "MoveWindow";
                public const string DrawMenuBar = "DrawMenuBar";
                public const string GetMenuItemCount = "GetMenuItemCount";
                public const string GetSystemMenu = "GetSystemMenu";
                public const string RemoveMenu = "RemoveMenu";
                /// <summary>
                /// A window class name passed as a string.
                /// </summary>
                public const string ClassName = "Opusapp";
        }

        public struct WordCommandBarsName
        {
            /// <summary>
            /// Command bar names compared by exact text.
            /// </summary>
            public const string Standard = "Standard";
            public const string MenuBar = "Menu Bar";
        }

        public struct WorkBookSheetNames
        {
            /// <summary>
            /// Scoping is "MainSheet", while DefaultSheet.MAINSHEET is upper case; they differ
            /// under case-sensitive comparison.
            /// </summary>
            public const string Scoping = "MainSheet";
            public const string FilingInformation = "FilingInformation";
        }

        /// <summary>
        /// Const XML
        /// </summary>
        public struct XML
        {
                /// <summary>
                /// The encoding named in a declaration has to match the encoding actually used to
                /// write the bytes, so pick the header for the writer in use.
                /// </summary>
                public const string XMLHeaderUtf16 = "<?xml version=\"1.0\" encoding=\"utf-16\"?>";
                public const string XMLHeaderUtf8 = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
        }
    }
}
