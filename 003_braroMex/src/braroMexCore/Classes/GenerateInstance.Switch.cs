using System;
using System.Collections.Generic;
using System.Text;
using braroMex.braroMexCore.UI.Forms;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The instance made to retain the workbook's data when the filing information switches the taxonomy, the nature of the
    /// statements or drops statements: the data sheets' instance is packed into the retain folder (braroMex_Retain.zip), from
    /// where the filing-information screen imports it into the new sheets. Errors found in the data are kept in
    /// EditXbrlData._GenerateInstanceSwitchErrors, an exception's text in externalException.
    /// </summary>
    partial class GenerateInstance
    {
        #region Data members

        internal const string RetainZipName = "braroMex_Retain.zip";

        private Boolean _ForRetain = false;

        /// <summary>
        /// The text of the exception that stopped the instance (the progress form runs it on another thread)
        /// </summary>
        public string externalException = string.Empty;

        #endregion

        /// <summary>
        /// An instance to retain the data (forRetain; FrmScopingQuestion's switches call it (true, false): no extension)
        /// </summary>
        public GenerateInstance(Boolean forRetain, Boolean withExtension)
            : this(withExtension)
        {
            _ForRetain = forRetain;
        }

        #region Switch

        /// <summary>
        /// The taxonomy changes: all data sheets are retained
        /// </summary>
        public void GenerateInstanceForTaxonomySwitch()
        {
            GenerateRetainInstance(new List<string>(), false);
        }

        /// <summary>
        /// The nature of the statements changes (company / consolidated): the data sheets but those to delete (a list of sheet
        /// names) are retained
        /// </summary>
        public void GenerateInstanceForGroupCompany(object sheetsToDelete)
        {
            // Anything other than a List<string>, null included, becomes an empty list, so every
            // data sheet is retained.
            GenerateRetainInstance(sheetsToDelete as List<string> ?? new List<string>(), false);
        }

        /// <summary>
        /// Statements are dropped by the answers: the data of the sheets deleted is retained, for the statements the answers
        /// now ask for
        /// </summary>
        public void GenerateInstanceForStatementSwitch(List<string> sheetsToDelete)
        {
            // With onlyNamed true, a null list becomes empty, so no sheet is taken and nothing is
            // retained.
            GenerateRetainInstance(sheetsToDelete ?? new List<string>(), true);
        }

        /// <summary>
        /// The instance of the data sheets, those named skipped (or, onlyNamed, only those named)
        /// </summary>
        private void GenerateRetainInstance(List<string> sheetsNamed, bool onlyNamed)
        {
            // Both outcomes are cleared first, so a caller reads only this run's result.
            externalException = string.Empty;
            EditXbrlData._GenerateInstanceSwitchErrors = null;
            try
            {
                TempFolderPath.ResetTempRetainFolderPath();
                InstanceData insd = new InstanceData();
                List<DefinitionArc> defaultDefArcs = new List<DefinitionArc>();
                List<DefinitionLink> definitionLinks = new List<DefinitionLink>();
                List<PresentationLink> presentationLinks = new List<PresentationLink>();
                List<CalculationLink> calculationLinks = new List<CalculationLink>();
                List<NewElement> newHyperCubeElements = new List<NewElement>();
                List<TupleInstance> tupleInstancedata = new List<TupleInstance>();
                GenerationDetails genDetails = new GenerationDetails();
                Dictionary<string, string> allPrefixNs = txm.GetAllPrefixNamespaces();
                // Add throws if the taxonomy already holds the extension prefix.
                if (_WithExtension)
                    allPrefixNs.Add(genDetails.Prefix, genDetails.Namespace);
                InstanceClass.NamespacesPrefix = new Dictionary<string, string>();
                foreach (String pre in allPrefixNs.Keys)
                {
                    // The map is turned round to namespace → prefix. Two prefixes with the same
                    // namespace make Add throw, and the catch then leaves the message in
                    // externalException.
                    InstanceClass.NamespacesPrefix.Add(allPrefixNs[pre], pre);
                }
                List<String> namespacesUsed = new List<string>();
                List<String> messages = new List<string>();
                StringBuilder strErrorBuilder = new StringBuilder();
                double currentCumulate = 0;
                List<string> allHypercubes = new List<string>();
                Boolean allDataSheetsEmpty = true;
                foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in CommonData._WORKBOOK.Sheets)
                {
                    // Only visible, unlocked data sheets are taken. The last test skips the named
                    // sheets when onlyNamed is false and keeps only them when it is true.
                    if (CommonData._LOCKEDSHEETNAMES.Contains(sheet.Name.ToUpper()) || !SheetEditorBL.IsiFileSheet(sheet.Name)
                        || sheet.Visible != Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible || sheetsNamed.Contains(sheet.Name) != onlyNamed)
                    {
                        continue;
                    }
                    SheetDetails shDetails = new SheetEditorBL().GetSheetDetails(sheet.Name, true, true);
                    if (!shDetails.IsActive)
                    {
                        continue;
                    }
                    // Both calls add to the same ref collections, so the results build up across
                    // all the sheets taken.
                    new GenExtension().CreateTaxonomyExtension(sheet, _WithExtension, ref allHypercubes, ref defaultDefArcs, ref definitionLinks, ref calculationLinks, ref presentationLinks, ref newHyperCubeElements);
                    new GenDataInstance().FillInstanceData(sheet, ref messages, ref strErrorBuilder, ref allDataSheetsEmpty, ref currentCumulate, ref namespacesUsed, ref insd, ref tupleInstancedata);
                }
                List<ErrorsToDisplay> errors = new List<ErrorsToDisplay>();
                // The messages and the error builder are joined and split into lines. Empty lines
                // and lines of two characters or fewer once trimmed are dropped.
                foreach (string line in (string.Join(Environment.NewLine, messages.ToArray()) + Environment.NewLine + strErrorBuilder).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (line.Trim().Length > 2)
                        errors.Add(new ErrorsToDisplay { errorType = "Error", errorMesg = line.Trim(), lstEleLink = new List<ErrorElementLinks>() });
                }
                // Any error stops the run before anything is written.
                if (errors.Count > 0)
                {
                    EditXbrlData._GenerateInstanceSwitchErrors = errors;
                    return;
                }
                // When every data sheet is empty, no instance is written, and neither errors nor
                // an exception are set.
                if (allDataSheetsEmpty)
                {
                    return;
                }
                // The fields are set only after both checks pass, so GenerateInstanceXml reads
                // this run's collections.
                _defaultDefArcs = defaultDefArcs;
                _DfLinks = definitionLinks;
                _PrLinks = presentationLinks;
                _CaLinks = calculationLinks;
                _allPrfNs = allPrefixNs;
                _NamespacesUsed = namespacesUsed;
                _insd = insd;
                _allHycs = allHypercubes;
                _NewHypercubesElements = newHyperCubeElements;
                _tupInsData = tupleInstancedata;
                GenerateInstanceXml();
            }
            catch (Exception ex)
            {
                braroMex.IXVIVEL.Utility.ApplicationLog.WriteLog(ex);
                externalException = ex.Message;
            }
        }

        #endregion
    }
}
