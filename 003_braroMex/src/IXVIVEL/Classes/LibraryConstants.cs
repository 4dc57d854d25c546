/*
 * Collects the fixed strings, numbers and enums the workbook project shares as const members of
 * nested structs under one abstract class. The groups cover control and menu keys, file dialog
 * filters, message texts, HTML fragments, scoping-question texts and Win32 entry-point names.
 * Nothing here holds state or runs logic, and callers reach a value by its full path, such as
 * Constant.Menu.MenuKey.ViewReport. Each const value is copied into every compiled caller, so a
 * change takes effect only after all callers are rebuilt. Several values differ from their member
 * names, so anything keyed by these strings uses the value, not the name.
 */
using System;

namespace braroMex.IXVIVEL.Classes
{
    /// <summary>
    /// Encapsulates a set of group-constants that related to the Excel template DataSource.
    /// </summary>
    public abstract class Constant
    {
        public const string SheetPassword = "123";

        /// <summary>
        /// Helper class can't be instantiated.
        /// </summary>
        protected Constant() { }

        /// <summary>
        /// These are display captions with spaces; TextEditorKeyWords.AutoTagWithNotes and AutoTag
        /// are separate key strings without spaces, so a caption from here never equals those keys.
        /// </summary>
        public struct AutoTagMenuNames
        {
            public const string AutoTagWithNotes = "Auto Tag with notes";
            public const string AutoTagWithOutNotes = "Auto Tag without notes";
        }

        /// <summary>
        /// Encapsulates Excel ClipboardFormat Constants
        /// </summary>
        public struct ClipboardFormat
        {
            /// <summary>
            /// A clipboard format is looked up by its exact name, so data stored under this string
            /// can only be read back with this same string.
            /// </summary>
            public const string AutoMapFormat = "AutoMapFormat";
        }

        /// <summary>
        /// Encapsulates command bar name constants.
        /// </summary>
        public struct CommandBarNames
        {
            /// <summary>
            /// Command bars are matched by caption string, so the space inside "Whole Table" must
            /// be kept.
            /// </summary>
            public const string CommandBarText = "Text";
            public const string CommandBarTable = "Whole Table";
        }

        /// <summary>
        /// Encapsulates from name constants.
        /// </summary>
        public struct ControlsName
        {
            public const string ControlWordLayout = "WordLayout";
        }

        /// <summary>
        /// DeafaultSheets is the only integer member here; the rest are strings, several of which
        /// differ from their member names, e.g. SheetSelector holds "SelectSheetCntrl" and TskPane
        /// holds "KeyTaskPane".
        /// </summary>
        public struct ControlsUI
        {
            public const string PanelContainer = "PanelContainer";
            public const string StandardToolBox = "StandardToolBox";
            public const string PreviewNotes = "NotesPreview";
            public const string SheetSelector = "SelectSheetCntrl";
            public const string XbrlToolBox = "XbrlToolBox";
            public const string SynonymsBox = "SynonymsToElements";
            public const string ElementList = "ElementList";
            public const string TskPane = "KeyTaskPane";
            public const int DeafaultSheets = 6;
            public const string TagPageElementList = "EleList";
            public const string ExcelTaskPane = "Task Pane";
            public const string MoreOptions = "More Options";
            public const string SheetNavigator = "Navigator";
            public const string GeneralInfoSheet = "GenernforboutompandFinan";
        }

        /// <summary>
        /// Encapsulates DataTable Constants
        /// </summary>
        public struct DataTableCoulms
        {
            /// <summary>
            /// TableName contains a space, which a DataTable name allows but which must be
            /// reproduced exactly wherever the table is fetched by name.
            /// </summary>
            public const string TableName = "AutoMap Result";
            public const string LineItemColumn = "LineItems";
            public const string TagColumn = "Tags";
            public const string FigureValueColumn = "FigureValue";
            public const string NotesNumberColumn = "NotesNumber";
        }

        /// <summary>
        ///  Encapsulates Supported Document extension type group.
        /// </summary>
        public enum DocumentExtensionType
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,
            /// <summary>
            /// MS-Word
            /// </summary>
            WordDoc = 1,
            /// <summary>
            /// MS-Excel
            /// </summary>
            ExcelDoc = 2,
            /// <summary>
            /// HTML
            /// </summary>
            HtmlDoc = 3
        }

        public struct Documents
        {
            /// <summary>
            /// Uses the file dialog filter syntax of alternating description and pattern separated
            /// by "|": the three pairs give Doc Files, Docx File and Richtext Files, selectable as
            /// FilterIndex 1 to 3.
            /// </summary>
            public const string SupportedExtension = "Doc Files|*.doc|Docx File|*.docx|Richtext Files|*.rtf";
            public const string BrowseFileTypeWordDoc = "MS-Word Files (*.doc) | *.doc";
            public const string BrowseFileTypeWordDocx = "MS-Word Files (*.docx) | *.docx";
            /// <summary>
            /// One description carries two patterns joined by ";", so a single filter entry shows
            /// both .xls and .xlsx files.
            /// </summary>
            public const string BrowseFileTypeExcel = "MS-Excel Files (*.xls,*.xlsx) | *.xls;*.xlsx";
            /// <summary>
            /// This is the same character that separates the parts of the filter strings above, so
            /// a filter can be built by joining several of these constants with it.
            /// </summary>
            public const string Seperator = "|";
            /// <summary>
            /// ".xls" is also the first four characters of ".xlsx", so a StartsWith or Contains
            /// test against it matches both formats, while an equality or EndsWith test matches
            /// only ".xls".
            /// </summary>
            public const string ExcelExtension = ".xls";
            public const string RtfExtension = ".rtf";
            public const string WordDocExtension = ".doc";
            public const string WordDocxExtension = ".docx";
            public const string HtmlExtension = ".html";

            /// <summary>
            /// Used to set the type of file to filter withh exntension .doc,.docx,.rtf.
            /// </summary>
            public enum FilterType
            {
                /// <summary>
                /// No filter
                /// </summary>
                none = 0,
                /// <summary>
                /// .docx extension file.
                /// </summary>
                Docx = 1,
                /// <summary>
                /// .doc extensio file.
                /// </summary>
                Doc = 2,
                /// <summary>
                /// .xls,.xlsx extesion
                /// </summary>
                Xls = 3
            }
        }

        /// <summary>
        /// Encapsulates ElementItemType Constants
        /// </summary>
        public struct ElementItemType
        {
            /// <summary>
            /// Item type TEXTBLOCKITEMTYPE
            /// </summary>
            public const string TEXTBLOCKITEMTYPE = "TEXTBLOCKITEMTYPE";

        }

        public struct Encoding
        {
            /// <summary>
            /// Because this struct is nested in Constant, inside Constant and any class deriving
            /// from it the simple name Encoding resolves to this struct before
            /// System.Text.Encoding; there Encoding.UTF8 is the string "UTF-8", not an encoding
            /// object.
            /// </summary>
            public const string UTF8 = "UTF-8";
        }

        public struct ErrorCodes
        {
            /// <summary>
            /// Each value equals the number in its member name: 110 to 119 run consecutively and
            /// 199 stands apart.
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
        /// The two values spell the ExtendedLinkID and SheetName property names of
        /// ExtendedLinkSource exactly; SheetDetails has no key here.
        /// </summary>
        public struct ExtendedLinkSourceKey
        {
            public const string ExtendedLinkID = "ExtendedLinkID";
            public const string SheetName = "SheetName";
        }


        /// <summary>
        /// Apart from ScopingQuestionXMLFile and XMLExtension, each value is the member name
        /// itself, so these act as lookup keys rather than as file names.
        /// </summary>
        public struct FileNames
        {

            public const string CharactersAllowed = "CharactersAllowed";
            public const string MenuItems = "MenuItems";
            public const string MappingTaxonomyTableXMLFile = "MappingTaxonomyTableXMLFile";
            public const string SavedDataXMLFile = "SavedDataXMLFile";
            /// <summary>
            /// Begins with a backslash so it can be appended straight onto a folder path without a
            /// trailing separator, e.g. "Data" + this gives "Data\Scoping Question.xml"; passed to
            /// Path.Combine it counts as rooted, and the folder part would be dropped.
            /// </summary>
            public const string ScopingQuestionXMLFile = "\\Scoping Question.xml";
            /// <summary>
            /// Includes the leading dot, so it is appended directly to a base name: "MenuItems" +
            /// ".xml" gives "MenuItems.xml".
            /// </summary>
            public const string XMLExtension = ".xml";
            public const string CompanyRuleFileName = "CompanyRuleFileName";
            public const string SynonymRuleFileName = "SynonymRuleFileName";
        }

        public struct FormsCaption
        {
            public const string ImportSourceDocuments = "Import source documents";
        }

        /// <summary>
        /// These fragments assemble an XHTML page when written in the order XmlPi, HtmlHeader,
        /// Head, MetaName, Title, the page title, TitleEnd, HeadEnd, Body, the content, BodyEnd,
        /// HtmlEnd.
        /// </summary>
        public struct HtmlTagReplace
        {
            public const string XmlPi = "<?xml version=\"1.0\" ?>";
            public const string HtmlHeader = "<html xmlns=\"http://www.w3.org/1999/xhtml\">";
            public const string Head = "<head>";
            public const string MetaName = "<meta content=\"TX17_HTM 17.0.401.500\" name=\"GENERATOR\" />";
            public const string Title = "<title>";
            public const string TitleEnd = "</title>";
            /// <summary>
            /// Sets font family, size and alignment inline on the body, so content placed between
            /// Body and BodyEnd inherits them unless it sets its own.
            /// </summary>
            public const string Body = "<body style=\"font-family:'Arial';font-size:12pt;text-align:left;\">";
            public const string BodyEnd = "</body>";
            public const string HeadEnd = "</head>";
            public const string HtmlEnd = "</html>";
        }

        /// <summary>
        /// Start and end tags are separate constants, so a table is written as Table, then per row
        /// TRStart, TDStart value TDEnd for each cell, TREnd, and finally TableEnd.
        /// </summary>
        public struct HtmlTags
        {
            public const string Table = "<table width='100%'>";
            public const string TDStart = "<td>";
            public const string TRStart = "<tr>";
            public const string TDEnd = "</td>";
            public const string TREnd = "</tr>";
            public const string Br = "</br>";
            public const string TableEnd = "</table>";

            /// <summary>
            /// The two halves are joined with + between constants, which the compiler folds into
            /// one constant string; all four borders are 1pt solid black.
            /// </summary>
            public const string ReportTD = "<td style=\"border-top: 1pt solid #000000; border-right: 1pt solid #000000;border-bottom: 1pt solid " +
                                           "#000000; border-left: 1pt solid #000000;\">";
            /// <summary>
            /// Identical to ReportTD except for the bgcolor attribute, so switching between the two
            /// shades individual cells without changing their borders.
            /// </summary>
            public const string ReportTDalt = "<td style=\"border-top: 1pt solid #000000; border-right: 1pt solid #000000;border-bottom: 1pt solid " +
                                              "#000000; border-left: 1pt solid #000000;\" bgcolor='#BDEDFF'>";
        }

        public struct Menu
        {
            /// <summary>
            /// These are identifiers, kept apart from the display text in MenuText; PrioryearData
            /// holds "PriorYearData", capitalised differently from its member name, and an ordinal
            /// comparison treats the two spellings as different.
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
                public const string ValidateReport = "ValidateReport";
                public const string GenerateDocument = "GenerateDocument";
                public const string SourceDocument = "SourceDocument";
            }

            /// <summary>
            /// Shares member names with MenuKey for EditStartup, TextProcessor, PrioryearData,
            /// ViewReport, ValidateReport, GenerateDocument and SourceDocument, while Toolbar,
            /// SheetNavigation and Extensions have no key there; TextProcessor is shown as "Import
            /// Documents".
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
        /// WrongEntryPointCloseApp, OverwriteOnAutoTag, NoTableSelected and
        /// PleaseSelectFinanciaStatementSheet share member names with their body text in
        /// MessageBoxText; MissingValue, InvalidDate and FileSaved have no text of the same name.
        /// </summary>
        public struct MessageBoxCaption
        {
            public const string WrongEntryPointCloseApp = "Close Application";
            public const string OverwriteOnAutoTag = "Overwrite data";
            public const string MissingValue = "MissingValue";
            public const string InvalidDate = "Invalid Date";
            public const string NoTableSelected = "Select Table";
            public const string FileSaved = "File Saved";
            public const string PleaseSelectFinanciaStatementSheet = "Improper sheet for auto tagging";
        }

        public struct MessageBoxText
        {
            /// <summary>
            /// Names IFRS, SFRS and SFRS for SE, the same strings as the first three
            /// AccountingStandardOptions; Other is the one option absent from the message. The
            /// first part ends in a space so the joined sentence stays spaced.
            /// </summary>
            public const string WrongEntryPointCloseApp = "All the companies following accounting standards other than IFRS, SFRS or SFRS for SE " +
                                                          "are exempted from filing in XBRL. The preparation tool will now be closed";
            public const string OverwriteOnAutoTag = "Auto tag will overwrite the label and reported values for the active sheet in excel template. " +
                                                     "Do you want to continue?";
            public const string NoTableSelected = "No table selected for auto map";
            /// <summary>
            /// Composite format string with one slot: string.Format(PleaseEnterValueFor, "Name of
            /// Company") gives "Please enter value for [ Name of Company ] ", with the trailing
            /// space kept.
            /// </summary>
            public const string PleaseEnterValueFor = "Please enter value for [ {0} ] ";
            /// <summary>
            /// Has two slots; {0} sits directly between the two sentences with no space, so the
            /// first argument supplies the break, e.g. a newline and "Current Financial Period End
            /// Date" give "...previous entered date", a line break, then "Please enter again [
            /// Current Financial Period End Date ] ".
            /// </summary>
            public const string PleaseEnterProperDateLesser = "Date cannot be lesser than or equal to previous entered date" +
                                                              "{0}Please enter again [ {1} ] ";
            /// <summary>
            /// Same two-slot layout as the Lesser text, with only the comparison word changed, so
            /// both take their arguments in the same order.
            /// </summary>
            public const string PleaseEnterProperDateGreater = "Date cannot be greater than or equal to previous entered date" +
                                                              "{0}Please enter again [ {1} ] ";
            public const string PleaseSelectFinanciaStatementSheet = "Please select financial statement template sheet";
        }

        /// <summary>
        /// Encapsulates Errors/Warning  messages.
        /// </summary>
        public struct MessageKeys
        {
            //ERRORS
            public const string ValidCellKeys = "ValidCellMsg";
            /// <summary>
            /// Values differ from member names in places, e.g. ClearTxtFail holds "ClearFailed" and
            /// ValidCellKeys holds "ValidCellMsg", so anything keyed by these uses the values.
            /// </summary>
            public const string ClearTxtFail = "ClearFailed";
            public const string FnValueBlank = "FnValueBlank";
            public const string FileRTF = "FileRTF";
            /// <summary>
            /// Caption Error.
            /// </summary>
            public const string CaptionErr = "Error";
            /// <summary>
            /// Like CaptionErr, these hold plain caption words rather than keys.
            /// </summary>
            public const string CaptionWar = "Warning";
            public const string CaptionInfo = "Information";
        }

        public struct ReportKeywords
        {
            public const string ViewFinStatements = "ViewFinStatements";
            public const string ViewNotes = "ViewNotes";
            public const string ViewAgmReport = "ViewAgm";
            public const string ErrorTableName = "ErrorTable";
            public const string ErrCodeColumn = "ErrCode";
            public const string ErrDescColumn = "Description";
            public const string FootNoteTable = "FootNotes";
            public const string NotesTable = "Notes";
            public const string KeyColumn = "Indx";
            /// <summary>
            /// ErrDescColumn holds "Description" and ValueColumn holds "Text", both different from
            /// their member names; TextData contains a space.
            /// </summary>
            public const string ValueColumn = "Text";
            public const string TextData = "Text Block";
        }

        public struct ScopingQuestion
        {
            /// <summary>
            /// These three values are plain words, so ScopingQuestion.Text and
            /// ReportKeywords.ValueColumn hold the same string "Text" and compare equal.
            /// </summary>
            public const string Text = "Text";
            public const string Combo = "Combo";
            public const string Date = "Date";

            public struct Datagrid
            {
                /// <summary>
                /// The internal name has no space, unlike the display text on the next line.
                /// </summary>
                public const string StartUPInformationName = "FilingInformation";
                public const string StartUPInformationText = "Filing Information";
                public const string Values = "Values";
            }

            public struct DropDown
            {
                public const string Name = "Name";
                public const string Value = "Value";
            }

            public struct Questions
            {
                /// <summary>
                /// Each value is a full question sentence, so a lookup by question must reproduce
                /// its capitalisation and spacing exactly, e.g. CurrentStartDate is "Current
                /// Financial Period Start Date".
                /// </summary>
                public const string AccountingStandard = "Description Of Accounting Standard Being Followed";
                public const string WhetherCompanyListed = "Whether Company Listed On Singapore Stock Exchange";
                /// <summary>
                /// The member name spells Registeration but the value spells Registration;
                /// comparisons use the value.
                /// </summary>
                public const string CompanyRegisterationNo = "Company Registration Number";
                public const string CompanyName = "Name of Company";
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

                public struct WhetherCompanyListedOptions
                {
                    /// <summary>
                    /// Listed and Unlisted are the only two values in this group.
                    /// </summary>
                    public const string Listed = "Listed";
                    public const string Unlisted = "Unlisted";
                }

                public struct AccountingStandardOptions
                {
                    /// <summary>
                    /// SFRSForSE holds "SFRS for SE", with spaces and a lowercase "for", so its
                    /// value differs from its member name.
                    /// </summary>
                    public const string IFRS = "IFRS";
                    public const string SFRS = "SFRS";
                    public const string SFRSForSE = "SFRS for SE";
                    public const string Other = "Other";
                }

                public struct EntryPoint
                {
                    /// <summary>
                    /// The values contain spaces and, in "SG non-listed", a hyphen that the member
                    /// names lack.
                    /// </summary>
                    public const string SGListed = "SG Listed";
                    public const string SGnonlisted = "SG non-listed";
                    public const string SGSE = "SG SE";
                }

                public struct IncomeStatementGrouping
                {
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
            }
        }

        /// <summary>
        /// Encapsulates Constant Strings used in program.
        /// </summary>
        public struct StringLiterals
        {
            // @ @ @ STRING MANIPULATION CHARACTERS

            public const char Hash = '#';
            /// <summary>
            /// The @ prefix changes nothing for these single characters because none contains a
            /// backslash or quote. These are strings, whereas Hash, the two slashes and
            /// DelimeterNegation are char, so the two kinds cannot be swapped where a string or a
            /// char is required.
            /// </summary>
            public const string OpeningSquareBracket = @"[";
            public const string AtTheRate = @"@";
            public const string DelimeterSpace = @" ";
            public const string DelimeterComma = @",";
            public const string DelimeterHyphen = @"-";
            public const string DelimeterUnderScore = @"_";
            public const string OpeningBracket = @"(";
            public const string ClosingBracket = @")";

            /// <summary>
            /// These are ordinary escapes, not verbatim strings, so each is one control character;
            /// CarriageCharacter + NewLineCharacter rebuilds the "\r\n" line break.
            /// </summary>
            public const string CarriageCharacter = "\r";
            public const string NewLineCharacter = "\n";
            public const string TabCharacter = "\t";
            /// <summary>
            /// A one-character string holding code point 7, the BEL control character.
            /// </summary>
            public const string BellCharacter = "\u0007";

            public const char DelimeterForwardSlash = '/';
            /// <summary>
            /// Written '\\' because a backslash char literal must be escaped; it holds a single
            /// backslash.
            /// </summary>
            public const char DelimeterBackSlash = '\\';
            public const char DelimeterNegation = '~';
        }

        /// <summary>
        /// Values often differ from member names, e.g. PrevPrint holds "PrintPrev", ShowFormatBar
        /// holds "FormatBr" and DelCols holds "DeleteCol", so lookups use the value.
        /// </summary>
        public struct TextEditorKeyWords
        {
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
            public const string ClearAll = "ClearAll";
            public const string Find = "Find";
            public const string Replace = "Replace";
            public const string ShowFormatBar = "FormatBr";
            public const string StatusBar = "StatusBr";
            public const string HrRular = "HrRular";
            public const string VertRular = "VrRular";
            /// <summary>
            /// Unlike the other keys, these four values are display-ready percentage text.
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
            public const string SectionText = "SectionText";
            /// <summary>
            /// A single description/pattern pair in the same "|" filter syntax as
            /// Documents.SupportedExtension.
            /// </summary>
            public const string FileFilter = "Rich Text Files (.rtf)|*.rtf";
            public const string TextLength = "TextLength";
            public const string EmptyText = "EmptyText";
            public const string EditorLossData = "EditorLossData";
            public const string AutoTagWithNotes = "AutoTagWithNotes";
            public const string AutoTag = "AutoTag";
        }

        /// <summary>
        /// Being const strings, these can serve as DllImport attribute arguments, i.e. the library
        /// name and an EntryPoint such as SetWindowPos; each entry-point value is spelled exactly
        /// as its member name.
        /// </summary>
        public struct WindowsService
        {
            public const string ServiceName = "user32.dll";
            public const string SetWindowPos = "SetWindowPos";
            public const string MoveWindow = "MoveWindow";
            public const string DrawMenuBar = "DrawMenuBar";
            public const string GetMenuItemCount = "GetMenuItemCount";
            public const string GetSystemMenu = "GetSystemMenu";
            public const string RemoveMenu = "RemoveMenu";
            public const string ClassName = "Opusapp";
        }

        /// <summary>
        /// Encapsulates CommandBars Names used in MS-Word.
        /// </summary>
        public struct WordCommandBarsName
        {
            /// <summary>
            /// Command bars are fetched by caption, so "Menu Bar" must keep its space.
            /// </summary>
            public const string Standard = "Standard";
            public const string MenuBar = "Menu Bar";
        }

        public struct WorkBookSheetNames
        {
            /// <summary>
            /// The value "MainSheet" differs from the member name Scoping, so a sheet lookup by
            /// name uses "MainSheet".
            /// </summary>
            public const string Scoping = "MainSheet";
        }

        /// <summary>
        /// An XML declaration must be the first text of a document, and its encoding attribute must
        /// agree with how the following text is actually encoded, so the header used has to match
        /// the writer's output encoding.
        /// </summary>
        public struct XML
        {
            /// <summary>
            /// XML Write E=encoding UTF-16.
            /// </summary>
            public const string XMLHeaderUtf16 = "<?xml version=\"1.0\" encoding=\"utf-16\"?>";
            /// <summary>
            /// XML write encoding UTF-8
            /// </summary>
            public const string XMLHeaderUtf8 = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
        }
    }
}
