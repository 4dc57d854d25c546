/*
 * Runs one toolbar or menu command, chosen by a string key, against the workbook held in
 * CommonData._WORKBOOK. Before dispatching, it clears the zip-save flag, calls
 * ActionAutoTag.UnLoadEventsOfSourceDocument, passes a switch-view validation gate and stops the
 * formula processor. Each case forwards to a helper of this partial class, to a command on the
 * first actions-pane control, or to a separate form or process. Many cases refuse to run on the
 * Introduction, Content Page or FilingInformation sheets. Long-running commands are wrapped in
 * CommonData.LoadOptimizedSettings and RestoreSettings, gated by ApplyLoadRestoreSettings, and run
 * inside a ProgressForm. The finally block clears the run flags, reselects the starting sheet and
 * brings forward any newly opened Human Readable Output window.
 */
using System;
using System.Linq;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using System.ComponentModel;

using braroMex.braroMexCore.UI.Forms;
using System.Windows.Forms;
using braroMex.braroMexCore.UI.UserControls;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.Utility;
using Microsoft.Office.Interop.Excel;

using i = braroMex.braroMexCore;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionToolMenu
    {
        /// <summary>
        /// The key is matched exactly and case-sensitively by the string switch below. A null or
        /// unknown key matches no case, so only the setup steps and the finally block run. Some
        /// keys keep their own spelling, such as TaxonmyViewer and AddConsoilidatedDomain, and
        /// callers must pass them as written.
        /// </summary>
        public void PerformAction(string ActionKey)
        {
            #region Unload Eventhandlers
            // Any exception from resetting the zip flag or unloading the source-document events is
            // swallowed here, so a failure at this step never stops the command itself.
            try
            {
                i.Classes.CommonData.IsZipSave = false;
                ActionAutoTag.UnLoadEventsOfSourceDocument();
            }
            catch 
            {
            }
            #endregion

            // When IsSwitchValidationContinue is false, the user is asked through
            // ToContinueFromSwitchViewValidationWindow. A false answer returns here, before the
            // main try, so the formula processor is not stopped, no flags are set and the finally
            // block below does not run.
            if (!i.UI.UserControls.SwitchValidationUserControl.IsSwitchValidationContinue)
            {
                if (!i.UI.UserControls.SwitchValidationUserControl.ToContinueFromSwitchViewValidationWindow())
                    return;
            }
            // Every command that passes the validation gate stops the formula processor, including
            // keys that match no case.
            i.Classes.CommonData.KillFormulaProcessor();


            // Holds the sheet that is active when the command starts. The finally block reselects
            // a sheet by this sheet's name, so a command that moves to another sheet returns the
            // user to where they began. SourceDocument sets this to null to skip that step.
            Worksheet wksSheet = null;
            // These locals are declared outside the switch because several cases reuse them.
            // stdBox is read by three different cases.
            braroMex.IXVIVEL.UI.UserControls.StandardToolBox stdBox;
            string plocation;
            Excel.Range rng;

            // flagIsStart stays true for the whole dispatch and is cleared as the last step of the
            // finally block. isAgmFsh is reset on every call, and only ViewAGMReport sets it.
            flagIsStart = true;
            isAgmFsh = false;
            try
            {
                // IssAppRun is raised for the duration of the command. The finally block lowers it
                // again on every path that enters this try, including the early returns below.
                i.Classes.Startup.IssAppRun = true;
                // The as-cast yields null when the active sheet is not a Worksheet, for example a
                // chart sheet. Any case that then reads wksSheet.Name throws, and the outer catch
                // reports it with GEN_02.
                wksSheet = i.Classes.CommonData._WORKBOOK.ActiveSheet as Worksheet;
                switch (ActionKey)
                {
                    case "EditStartup":
                        EditStartUp();
                        break;
                    case "RightClick_Popup":
                        ShowRightClickPopUp();
                        break;
                    case "SheetSelector":
                        Startup StartApp = new Startup();
                         StartApp.DoPackageStartup();
                        break;
                    case "TaxonmyViewer":
                        // This assumes the first actions-pane control is a StandardToolBox and
                        // forwards the command name TaxonomyViewer to it. If that control has
                        // another type, the as-cast gives null, the call throws and the outer
                        // catch reports it.
                        stdBox = i.Classes.CommonData._WORKBOOK.ActionsPane.Controls[0] as braroMex.IXVIVEL.UI.UserControls.StandardToolBox;
                        stdBox.ExecuteCommand("TaxonomyViewer");
                        break;
                    case "PreviewNotes":
                        // Forwards NotesPreview to the same toolbox. ValidateInstance later
                        // re-runs this command to refresh an open preview.
                        stdBox = i.Classes.CommonData._WORKBOOK.ActionsPane.Controls[0] as braroMex.IXVIVEL.UI.UserControls.StandardToolBox;
                        stdBox.ExecuteCommand("NotesPreview");
                        break;
                    case "AdvanceTaxonomyViewer":
                        // Does nothing when no DTS is loaded.
                        if (TaxonomyLoader.TaxonomyManaging._DTS != null)
                        {
                            // Builds two quoted arguments separated by a space. For example,
                            // EntryPath C:\tax\entry.xsd gives "C:\tax\entry.xsd" "1". The quotes
                            // keep a path that contains spaces as one argument.
                            plocation = '"' + TaxonomyLoader.TaxonomyManaging._DTS.EntryPath + "\" ";
                            plocation = plocation + "\"1\"";
                            // Process.Start launches the editor and returns without waiting, so
                            // this command finishes while the editor keeps running. If the
                            // executable is missing, Process.Start throws, and the outer catch
                            // reports it.
                            System.Diagnostics.Process.Start(i.Classes.CommonData.FolderSettingsPath + "\\AdvancedTaxonomyEditor\\Taxonomy Editor.exe", plocation);
                        }
                        break;
                    case "GenerateDocument":
                        {
                            try
                            {
                                // When CheckForRuleRepository returns true, the method returns at
                                // once. Because this return is inside the outer try, the outer
                                // finally still clears IssAppRun, reselects the sheet and resets
                                // flagIsStart.
                                if (this.CheckForRuleRepository())
                                    return;
                                // ApplyLoadRestoreSettings is set true before
                                // LoadOptimizedSettings. It stays true until the finally block has
                                // called RestoreSettings.
                                i.Classes.CommonData.ApplyLoadRestoreSettings = true;
                                i.Classes.CommonData.LoadOptimizedSettings();
                                ProgressForm pf = null;
                                // Passes GenerateDocument as the work delegate, followed by the
                                // title, caption, two message strings and a trailing true.
                                // ViewReport and ViewAGMReport pass the same trailing true, while
                                // ClearSheetData uses the shorter overload.
                                pf = new ProgressForm(GenerateDocument, "Generating XBRL", "Generating XBRL File", "Please wait. This might take 3-10 minutes to complete.", "Generating XBRL data", true);
                                // Any exception from the progress run is swallowed by the empty
                                // catch. For this command, the outer GEN_02 message is therefore
                                // not shown.
                                pf.RunProgressForm();
                            }
                            catch
                            {

                            }
                            finally
                            {
                                // RestoreSettings runs whether generation completed, threw or
                                // returned early, and the flag is cleared after it.
                                i.Classes.CommonData.RestoreSettings();
                                i.Classes.CommonData.ApplyLoadRestoreSettings = false;
                            }
                            break;
                        }
                    case "ValidateInstance":
                        {
                            try
                            {
                                // The flag is set before the branches, so it is already true for
                                // whichever path calls LoadOptimizedSettings and for the restore
                                // in the finally block.
                                i.Classes.CommonData.ApplyLoadRestoreSettings = true;
                                // There are three paths. With no stored validation window, the
                                // document is validated. With a stored window and IsFromValidate
                                // set, the existing window is shown again instead of validating a
                                // second time. With a stored window and IsFromValidate clear, the
                                // document is validated.
                                if (i.Classes.CommonData.newvalWindow != null)
                                {
                                    // This is a direct cast, so a stored object of another type
                                    // throws InvalidCastException. The empty catch swallows it,
                                    // and no validation runs.
                                    NewValidationWindow frmnew = (NewValidationWindow)i.Classes.CommonData.newvalWindow;
                                    if (frmnew != null)
                                    {
                                        if (NewValidationWindow.IsFromValidate)
                                        {
                                            // The message is shown first. The existing validation
                                            // window is then shown and brought forward.
                                            MsgBox.Show(MessageResource.BP02_09_EM03, System.Windows.Forms.MessageBoxIcon.Asterisk);
                                            frmnew.Show();
                                            // The button text is compared with Detach
                                            // case-insensitively, using ToLower on both sides.
                                            // When it matches, AttachForm is called. Otherwise the
                                            // form's saved frmStoreWindowState is applied.
                                            if (frmnew.btnAttachDetach.Text.ToLower().Equals("Detach".ToLower()))
                                                frmnew.AttachForm();
                                            else
                                                frmnew.WindowState = frmnew.frmStoreWindowState;
                                            // Activate runs after the attach or state change, so
                                            // the window ends up focused in its final layout.
                                            frmnew.Activate();

                                        }
                                        else
                                        {
                                            // LoadOptimizedSettings runs only on the two paths
                                            // that call ValidateDocument.
                                            i.Classes.CommonData.LoadOptimizedSettings();
                                            ValidateDocument();
                                        }
                                    }
                                }
                                else
                                {
                                    i.Classes.CommonData.LoadOptimizedSettings();
                                    ValidateDocument();
                                }
                            }
                            catch
                            {

                            }
                            finally
                            {
                                // This inner try keeps a failure in the notes-preview refresh from
                                // skipping RestoreSettings and the flag reset that follow.
                                try
                                {
                                    stdBox = i.Classes.CommonData._WORKBOOK.ActionsPane.Controls[0] as braroMex.IXVIVEL.UI.UserControls.StandardToolBox;
                                    // The refresh runs only when all of these hold: the toolbox
                                    // exists, its PanelContainer.Tag is set, and the first child
                                    // of the first child of its first control is a NotesPreview.
                                    // If any Controls collection on that path is empty, the
                                    // indexer throws, and the empty catch ends the refresh.
                                    if ((stdBox != null) && (stdBox.PanelContainer.Tag != null))
                                        if ((stdBox.Controls[0] != null && stdBox.Controls[0].Controls[0].Controls.Count > 0) && (stdBox.Controls[0].Controls[0].Controls[0].GetType() == typeof(braroMex.IXVIVEL.UI.UserControls.NotesPreview)))
                                        {
                                            // Re-runs the same NotesPreview command that the
                                            // PreviewNotes case uses.
                                            stdBox.ExecuteCommand("NotesPreview");
                                        }
                                }
                                catch
                                {

                                }

                                i.Classes.CommonData.RestoreSettings();
                                i.Classes.CommonData.ApplyLoadRestoreSettings = false;
                            }

                            break;
                        }
                    case "About_braroMex":
                        {
                            // ShowDialog is modal. The finally block does not run until the About
                            // form is closed.
                            AboutiFile frmAbout = new AboutiFile();
                            frmAbout.ShowDialog();
                            break;
                        }
                    case "ViewReport":
                        {
                            // Before generating, this closes the first open form titled Human
                            // Readable Output and sets isNewTextWindow on it first. The loop stops
                            // at the first match, so at most one such form is closed.
                            foreach (var item in System.Windows.Forms.Application.OpenForms)
                            {
                                Form frm = (Form)item;
                                if (frm.Text == "Human Readable Output")
                                {
                                    braroMex.IXVIVEL.UI.Forms.FrmHtmlEditor obj = frm as braroMex.IXVIVEL.UI.Forms.FrmHtmlEditor;
                                    obj.isNewTextWindow = true;
                                    frm.Close();
                                    break;
                                }
                            }
                            try
                            {
                                // The flag is true only around LoadOptimizedSettings. It is false
                                // while the review copy is generated, then set true again in the
                                // finally block just before RestoreSettings.
                                i.Classes.CommonData.ApplyLoadRestoreSettings = true;
                                i.Classes.CommonData.LoadOptimizedSettings();
                                i.Classes.CommonData.ApplyLoadRestoreSettings = false;
                                ProgressForm pf = null;
                                // Passes GenerateReviewCopy as the work delegate, with an empty
                                // title and fixed captions.
                                pf = new ProgressForm(GenerateReviewCopy, string.Empty, "Generating Review Copy", "Please wait. This might take 3-10 minutes to complete.", "Generating Review Copy", true);
                                pf.RunProgressForm();
                            }
                            catch
                            {

                            }
                            finally
                            {
                                i.Classes.CommonData.ApplyLoadRestoreSettings = true;
                                i.Classes.CommonData.RestoreSettings();
                            }
                            break;
                        }

                    case "ViewNotes":
                        {
                            // This command only constructs ActionReportGenerator; nothing further
                            // is called on the instance here.
                            ActionReportGenerator frm = new ActionReportGenerator();
                            break;
                        }
                    case "ViewAGMReport":
                        {
                            // The version is lowercased before the prefix test, so FSH-Full and
                            // fsh-full both match. A match shows BP04_01_EM02, sets isAgmFsh and
                            // breaks out of the switch, so no AGM copy is generated. The finally
                            // block then skips activating any Human Readable Output form.
                            if (i.Classes.CommonData._CurrTaxonomyVersion.ToLower().StartsWith("fsh"))
                            {
                                MsgBox.Show(MessageResource.BP04_01_EM02, MessageBoxIcon.Asterisk);
                                isAgmFsh = true;
                                break;
                            }
                            else
                            {
                                // For other taxonomy versions, the first open Human Readable
                                // Output form is closed before a new AGM copy is generated, as in
                                // ViewReport.
                                foreach (var item in System.Windows.Forms.Application.OpenForms)
                                {
                                    Form frm = (Form)item;
                                    if (frm.Text == "Human Readable Output")
                                    {
                                        braroMex.IXVIVEL.UI.Forms.FrmHtmlEditor obj = frm as braroMex.IXVIVEL.UI.Forms.FrmHtmlEditor;
                                        obj.isNewTextWindow = true;
                                        frm.Close();
                                        break;
                                    }
                                }
                            }

                            try
                            {
                                // This follows the same flag pattern as ViewReport: the flag is
                                // true only for the load, false during generation, and true again
                                // before the restore.
                                i.Classes.CommonData.ApplyLoadRestoreSettings = true;
                                i.Classes.CommonData.LoadOptimizedSettings();
                                i.Classes.CommonData.ApplyLoadRestoreSettings = false;
                                ProgressForm pf = null;
                                // Passes GenerateAGMCopy as the work delegate. Both the title and
                                // the detail message are empty strings.
                                pf = new ProgressForm(GenerateAGMCopy, string.Empty, "Generating AGM Copy", string.Empty, "Generating AGM Copy", true);
                                pf.RunProgressForm();
                            }
                            catch
                            {

                            }
                            finally
                            {
                                i.Classes.CommonData.ApplyLoadRestoreSettings = true;
                                i.Classes.CommonData.RestoreSettings();
                            }
                            break;
                        }
                    case "SourceDocument":
                        {
                            try
                            {
                                // Clearing wksSheet makes the finally block skip reselecting the
                                // starting sheet, so Excel stays on whichever sheet is active
                                // after the import.
                                wksSheet = null;
                                ActionAutoTag task = new ActionAutoTag();
                                // Any exception from the import is swallowed here and is not
                                // reported through GEN_02.
                                task.LaunchImportSourceDcument();
                            }
                            catch 
                            {
                                
                            }
                            break;
                        }
                    case "PriorYearData":
                        {
                            PriorYearData();
                            break;
                        }
                    case "ClearRichText":
                        {
                            // Sheet names are compared exactly and case-sensitively. The rich-text
                            // commands block only Introduction and Content Page, while the
                            // footnote, move, decimal, untagged-row and label or serial show/hide
                            // commands also block FilingInformation. A blocked command shows
                            // BP06_10_EM31 and does nothing else.
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            ClearSelectedRichText();
                            break;
                        }
                    case "ShowFootNoteEditor":
                        {
                            // The footnote editor is refused on all three fixed sheets.
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            ShowFootNoteEditor();
                            break;
                        }
                    case "DeleteSelectedFootnote":
                        {
                            // Deleting a footnote uses the same three-sheet rule as the editor.
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            DeleteSelectedFootNote();
                            break;
                        }
                    case "ShowRichTextEditor":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            ShowRichTextEditor();
                            break;
                        }
                    case "MoveUpElements":
                        {
                            // Moving elements up or down is refused on all three fixed sheets.
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            MoveUpElements();
                            break;
                        }
                    case "MoveDownElements":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            MoveDownElements();
                            break;
                        }
                    case "ShowXbrlDetails":
                        {
                            // This and the domain and tuple cases that follow have no sheet check.
                            // They run on any active sheet, including Introduction.
                            ShowXbrlDetails();
                            break;
                        }
                    case "DeleteCurrentDomain":
                        {
                            DeleteCurrentDomain();
                            break;
                        }
                    case "AddDom":
                        {
                            AddDom();
                            break;
                        }
                    case "SaveDomainCombination":
                        {
                            SaveDomainCombination();
                            break;
                        }
                    case "AddCustomDate":
                        {
                            // The custom-date commands block only Introduction and Content Page,
                            // and they report with BP03_01_EM15 rather than BP06_10_EM31.
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page")
                            {
                                MsgBox.Show(MessageResource.BP03_01_EM15, MessageBoxIcon.Error);
                                break;
                            }
                            AddCustomDate();
                            break;
                        }
                    case "EditCustomDate":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page")
                            {
                                MsgBox.Show(MessageResource.BP03_01_EM15, MessageBoxIcon.Error);
                                break;
                            }
                            EditCustomDate();
                            break;
                        }
                    case "DeleteCustomDate":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page")
                            {
                                MsgBox.Show(MessageResource.BP03_01_EM15, MessageBoxIcon.Error);
                                break;
                            }
                            DeleteCustomDate();
                            break;
                        }
                    case "SetRestatedDomain":
                        {
                            // The restated and consolidated domain commands block only
                            // Introduction and Content Page.
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            SetRestatedDomain();
                            break;
                        }
                    case "ClearRestatedDomain":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            ClearRestatedDomain();
                            break;
                        }
                    case "AddConsoilidatedDomain":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            AddConsoilidatedDomain();
                            break;
                        }
                    case "DeleteConsolidatedDomain":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            DeleteConsolidatedDomain();
                            break;
                        }
                    case "AddTuple":
                        {
                            AddTuple();
                            break;
                        }
                    case "DeleteTuple":
                        {
                            DeleteTuple();
                            break;
                        }
                    case "ShowUserLabel":
                        {
                            // Showing and hiding user labels and serial-to-note markers uses a
                            // three-sheet rule. Each of these four cases wraps its work with
                            // screen updating switched off.
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            try
                            {
                                ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ScreenUpdating = false;
                                // ShowUserLabel runs only when CheckAtleastOneLayoutIsHidden
                                // returns false for the active sheet. Screen updating is switched
                                // back on in the finally block, even if either call throws into
                                // the empty catch.
                                if (!CheckAtleastOneLayoutIsHidden(i.Classes.CommonData._WORKBOOK.ActiveSheet as Worksheet))
                                    ShowUserLabel();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ScreenUpdating = true;
                            }
                            break;
                        }
                    case "HideUserLabel":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            try
                            {
                                ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ScreenUpdating = false;
                                // Same gate as ShowUserLabel: HideUserLabel runs only when no
                                // layout is reported hidden.
                                if (!CheckAtleastOneLayoutIsHidden(i.Classes.CommonData._WORKBOOK.ActiveSheet as Worksheet))
                                    HideUserLabel();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ScreenUpdating = true;
                            }
                            break;
                        }
                    case "DeleteUserLabel":
                        {
                            // Unlike showing and hiding labels, deleting a label is allowed on
                            // FilingInformation. The case calls DeleteSelectedCompanyLabel.
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            DeleteSelectedCompanyLabel();
                            break;
                        }
                    case "ShowSerialToNote":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            try
                            {
                                ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ScreenUpdating = false;
                                // ShowSerialToNote is gated on CheckAtleastOneLayoutIsHidden, just
                                // like the label commands.
                                if (!CheckAtleastOneLayoutIsHidden(i.Classes.CommonData._WORKBOOK.ActiveSheet as Worksheet))
                                    ShowSerialToNote();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ScreenUpdating = true;
                            }
                            break;
                        }
                    case "HideSerialToNote":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            try
                            {
                                ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ScreenUpdating = false;
                                // HideSerialToNote uses the same hidden-layout gate and
                                // screen-updating guard.
                                if (!CheckAtleastOneLayoutIsHidden(i.Classes.CommonData._WORKBOOK.ActiveSheet as Worksheet))
                                    HideSerialToNote();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ScreenUpdating = true;
                            }
                            break;
                        }
                    case "IncDecimal":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            // Increasing and decreasing decimals are refused on all three fixed
                            // sheets.
                            IncDecimal();
                            break;
                        }
                    case "DecDecimal":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            DecDecimal();
                            break;
                        }

                    case "ClearSheetData":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            // Only an answer of No cancels. Any other result from the question box
                            // continues to the clear.
                            if (MsgBox.Show(MessageResource.BP06_10_EM02, MessageBoxIcon.Question) == DialogResult.No)
                                break;
                            // The flag is true only around LoadOptimizedSettings. It is set true
                            // again just before RestoreSettings.
                            i.Classes.CommonData.ApplyLoadRestoreSettings = true;
                            i.Classes.CommonData.LoadOptimizedSettings();
                            i.Classes.CommonData.ApplyLoadRestoreSettings = false;
                            ProgressForm pf = null;
                            // Passes ClearSheetData as the work delegate and uses the overload
                            // without the trailing true that the generate cases pass.
                            pf = new ProgressForm(ClearSheetData, string.Empty, "Clearing template data", string.Empty, "Clearing template data");
                            pf.RunProgressForm();
                            i.Classes.CommonData.ApplyLoadRestoreSettings = true;
                            i.Classes.CommonData.RestoreSettings();
                            break;
                        }

                    case "HideSelectedUntaggedRows":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            // The untagged-row commands are refused on all three fixed sheets.
                            HideSelectedUntaggedRows();
                            break;
                        }
                    case "HideUntaggedRows":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            HideUntaggedRows();
                            break;
                        }
                    case "ShowUntaggedRows":
                        {
                            if (wksSheet.Name == "Introduction" || wksSheet.Name == "Content Page" || wksSheet.Name == "FilingInformation")
                            {
                                MsgBox.Show(MessageResource.BP06_10_EM31, MessageBoxIcon.Error);
                                break;
                            }
                            ShowUntaggedRows();
                            break;
                        }
                    case "EditRuleRepository":
                        {
                            // Editing, exporting and printing have no sheet checks.
                            EditRuleRepository();
                            break;
                        }
                    case "ImportRuleRepo":
                        {
                            // Importing checks CheckForRuleRepository first, and exporting does
                            // not. A true result returns inside the outer try, so the outer
                            // finally still runs.
                            if (this.CheckForRuleRepository())
                                return;

                            ActionImportExportRepo obj = new ActionImportExportRepo();
                            obj.ImportRuleRepo();
                            break;
                        }
                    case "ExportRuleRepo":
                        {
                            ActionImportExportRepo obj = new ActionImportExportRepo();
                            obj.ExportRuleRepo();
                            break;
                        }
                    case "Print":
                        {
                            PrintTemplate();
                            break;
                        }
                    case "AutoSaveWorkBook":
                        {
                            SetAutoSaveTime();
                            break;
                        }
                    case "FreezePane":
                        {
                            // Records whether the actions pane is visible before the freeze is
                            // changed, so the pane can be hidden and restored around the change.
                            bool isContentShow = false;
                            if (i.Classes.CommonData._WORKBOOK.ActionsPane.Visible)
                            {
                                isContentShow = true;
                            }

                            ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ActiveWindow.Activate();

                            // When panes are already frozen, the freeze is moved to the current
                            // active cell. On Content Page with the actions pane visible, the
                            // document action task pane is hidden during the move and shown again
                            // afterwards.
                            if (((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ActiveWindow.FreezePanes == true)
                            {
                                if (isContentShow)
                                {
                                    if (wksSheet.Name == "Content Page")
                                        ((Microsoft.Office.Interop.Excel._Application)wksSheet.Application).DisplayDocumentActionTaskPane = false;
                                }
                                ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ActiveWindow.FreezePanes = false;
                                // Excel freezes the rows above and the columns to the left of the
                                // active cell. For example, with C5 active, rows 1 to 4 and
                                // columns A and B stay fixed.
                                rng = ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ActiveWindow.ActiveCell;
                                rng.Activate();
                                ((Microsoft.Office.Interop.Excel._Application)rng.Application).ActiveWindow.FreezePanes = true;

                                if (isContentShow)
                                {
                                    if (wksSheet.Name == "Content Page")
                                        ((Microsoft.Office.Interop.Excel._Application)wksSheet.Application).DisplayDocumentActionTaskPane = true;
                                }

                                break;
                            }

                            ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ActiveWindow.FreezePanes = false;
                            ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ActiveWindow.FreezePanes = true;

                            break;
                            
                        }
                    case "UnfreezePane":
                        {
                            ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ActiveWindow.Activate();
                            ((Excel.Application)i.Classes.CommonData._WORKBOOK.Application).ActiveWindow.FreezePanes = false;
                            break;
                        }
                }




            }
            catch (Exception ex)
            {
                // Any exception that escapes a case's own handling is reported here, with GEN_02
                // and the exception.
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
            finally
            {
                // This runs on every path that entered the main try, including the early returns
                // in GenerateDocument and ImportRuleRepo.
                i.Classes.Startup.IssAppRun = false;
                // The sheet is looked up again by name in the workbook's Worksheets collection and
                // selected. This step is skipped when wksSheet is null, as after SourceDocument.
                if (wksSheet != null)
                {
                    (i.Classes.CommonData._WORKBOOK.Worksheets[wksSheet.Name] as Worksheet).Select(Type.Missing);
                }

                // Walks OpenForms by index and skips null or disposed forms. A form titled Human
                // Readable Output is restored to Normal and activated only when the key is
                // ViewReport or ViewAGMReport, isAgmFsh is false, and the form's Name is neither
                // frmAGMCopy nor frmReviewCopy. For example, ViewAGMReport on an fsh taxonomy
                // activates nothing.
                for (int x = 0; x < System.Windows.Forms.Application.OpenForms.Count; ++x)
                {
                    Form objForm = System.Windows.Forms.Application.OpenForms[x];
                    if (objForm != null && !objForm.IsDisposed)
                    {
                        if (objForm.Text == "Human Readable Output")
                        {
                            if (!isAgmFsh)
                                if (ActionKey.Equals("ViewReport") || ActionKey.Equals("ViewAGMReport"))
                                    if (!objForm.Name.Equals("frmAGMCopy") && !objForm.Name.Equals("frmReviewCopy"))
                                    {
                                        objForm.WindowState = FormWindowState.Normal;
                                        objForm.Activate();
                                    }
                        }
                    }
                }
                // flagIsStart is cleared last, after the sheet and window handling, so it stays
                // raised for the whole command.
                flagIsStart = false;
            }
        }

    }
}
