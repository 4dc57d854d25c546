/*
 * Prepares an imported prior-year instance and writes it into the workbook's worksheets, and
 * separately collects the element tags of the scoping presentation link. GetFilingInfoTags finds
 * the first presentation link whose role contains the configured ELR, then
 * GetAllTagsInPresentationLink flattens its arcs into a tag list. PopulateImportedDataInSheet
 * edits insData in place: it reformats typed date members, moves some elements to contexts a year
 * later, turns country names into codes and negates values in configured contexts. It then sets
 * the shared period-string fields, unlocks the sheets, repeats sheet population for up to five
 * passes, relocks the sheets and may reverse separate members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Configuration;
using System.Runtime.Serialization.Formatters.Binary;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.UI.Forms;

namespace braroMex.braroMexCore.Classes
{
    internal partial class PriorYearData
    {
        #region fields

        #endregion

        #region methods

        /// <summary>
        /// Returns null when no DTS is loaded or when no link matches, and otherwise the flattened
        /// tags of the first matching link. The search stops at the first linkbase that holds a
        /// match.
        /// </summary>
        internal List<string> GetFilingInfoTags()
        {
            List<string> listOfCoAttributes = null;
            if (TaxonomyLoader.TaxonomyManaging._DTS != null)
            {
                TaxonomyLoader.PresentationLink reqLink = null;
                foreach (TaxonomyLoader.PresentationLinkbase prLinkbase in TaxonomyLoader.TaxonomyManaging._DTS.PresentationLinkbases)
                    if (prLinkbase != null && prLinkbase.PresentationLinks != null && prLinkbase.PresentationLinks.Count > 0)
                    {
                        reqLink = prLinkbase.PresentationLinks.Find(delegate (TaxonomyLoader.PresentationLink prLink)
                        {
                            // Only the role is upper-cased, so the configured ELR matches only
                            // where its own text is in upper case.
                            return (prLink.Role.ToUpper().Contains(GetScopingQuestionExtendedLinkName())) ;
                        });
                        if (reqLink != null)
                            break;
                    }
                if (reqLink != null)
                    listOfCoAttributes = GetAllTagsInPresentationLink(reqLink.PresArcs);
            }
            return listOfCoAttributes;
        }

        /// <summary>
        /// Returns an empty string when the config object, its Scoping or its ELR is missing or
        /// empty.
        /// </summary>
        private string GetScopingQuestionExtendedLinkName()
        {
            return (IXVIVEL.Classes.DataStructure.CustomConfigureAppObject != null && IXVIVEL.Classes.DataStructure.CustomConfigureAppObject.Scoping != null && !string.IsNullOrEmpty(IXVIVEL.Classes.DataStructure.CustomConfigureAppObject.Scoping.ELR)) ? IXVIVEL.Classes.DataStructure.CustomConfigureAppObject.Scoping.ELR : string.Empty;
        }

        /// <summary>
        /// Sorts the caller's list in place with PresentationArc_SortByOrderID, then walks it
        /// depth-first. The predicate always returns false, so Find visits every arc. Arcs A
        /// (children B, C) and then D give A, B, C, D.
        /// </summary>
        private List<string> GetAllTagsInPresentationLink(List<TaxonomyLoader.PresentationArc> listOfArcs)
        {
            List<string> tags = new List<string>();
            PresentationArc_SortByOrderID prArcSorter = new PresentationArc_SortByOrderID();
            listOfArcs.Sort(prArcSorter);
            listOfArcs.Find(delegate (TaxonomyLoader.PresentationArc prArc)
            {
                // The parent's tag is added before the recursive call, so each tag comes before
                // its descendants.
                tags.Add(prArc.ToHref.ElementId());
                if (prArc.Children != null &&
                                prArc.Children.Count > 0)
                    tags.AddRange(GetAllTagsInPresentationLink(prArc.Children));
                return false;
            });
            return tags;
        }

        /// <summary>
        /// _args must be an ImportPriorYearArgs; any other type leaves args null, and the next line
        /// then throws.
        /// </summary>
        private void PopulateImportedDataInSheet(object _args)
        {
            ProgressForm prForm = ProgressForm.ActiveInstance();
            ImportPriorYearArgs args = _args as ImportPriorYearArgs;
            ToImportAll = args.flagImportAll;

            PriorYearDataHelper helper = new PriorYearDataHelper();

            // Typed dimension members whose type resolves to xs:date are rewritten in the
            // configured dateFormat. Values that TryParse rejects are left unchanged.
            for (int contIndx = 0; contIndx < insData.insCtxs.Count; contIndx++)
                for (int i = 0; i < insData.insCtxs[contIndx].explicitMembers.Count; i++)
                    if (insData.insCtxs[contIndx].explicitMembers[i].TypedDomian != null)
                    {
                        string imp_Tp = "";
                        TaxonomyLoader.SimpleRestriction res = TaxonomyLoader.XbrlType.GetSimpleRestrictionForType(insData.insCtxs[contIndx].explicitMembers[i].TypedDtName, insData.insCtxs[contIndx].explicitMembers[i].TypedDtNs, ref imp_Tp);
                        if (imp_Tp == "http://www.w3.org/2001/XMLSchema:date")
                        {
                            DateTime tempDate = DateTime.MinValue;
                            if (DateTime.TryParse(insData.insCtxs[contIndx].explicitMembers[i].TypedDomian, out tempDate))
                                insData.insCtxs[contIndx].explicitMembers[i].TypedDomian = Convert.ToDateTime(tempDate, dtfi).ToString(ConfigurationSettings.AppSettings["dateFormat"]);
                        }
                    }

            // Keeps the text after the first underscore of each NegatedDomainMember, so "x_Prev"
            // gives "Prev". An entry with no underscore throws IndexOutOfRange, which is
            // swallowed, and the entry is skipped.
            List<string> negValues = new List<string>();
            for (int i = 0; i < CommonData._APPCONFIG.NegatedDomainMember.Count; i++)
            {
                try
                {
                    negValues.Add(CommonData._APPCONFIG.NegatedDomainMember[i].Split('_')[1]);
                }
                catch
                {
                }
            }
            for (int insIndx = 0; insIndx < insData.insEls.Count; insIndx++)
            {
                // The context is deep-copied by a BinaryFormatter round trip before its dates are
                // shifted, so the original context, which other elements may share, keeps its
                // period.
                if (CommonData._APPCONFIG.DurationPreviousElements.Contains(insData.insEls[insIndx].ElementId))
                {
                    #region SET_TO_PREV_YEAR
                    TaxonomyLoader.InstanceContext _TemporaryContext = null;
                    TaxonomyLoader.InstanceContext _UpdatedContext = null;
                    foreach (TaxonomyLoader.InstanceContext _Context in insData.insCtxs)
                    {
                        if (_Context.Id == insData.insEls[insIndx].contextRef)
                        {
                            _UpdatedContext = _Context;
                            break;
                        }
                    }
                    MemoryStream theStream = new MemoryStream();
                    BinaryFormatter theFormatter = new BinaryFormatter();
                    theFormatter.Serialize(theStream, _UpdatedContext);
                    theStream.Seek(0, SeekOrigin.Begin);
                    BinaryFormatter bFormatter = new BinaryFormatter();
                    _TemporaryContext = bFormatter.Deserialize(theStream) as TaxonomyLoader.InstanceContext;
                    // Both period dates move one year later.
                    _TemporaryContext.PeriodStartDate = _TemporaryContext.PeriodStartDate.AddYears(1);
                    _TemporaryContext.PeriodEndDate = _TemporaryContext.PeriodEndDate.AddYears(1);

                    bool IsUpdate = false;
                    // The copy is appended only when SetID sets IsUpdate. In either case the
                    // element is pointed at the copy's Id.
                    _TemporaryContext.SetID(insData.insCtxs, ref IsUpdate);
                    if (IsUpdate)
                    {
                        insData.insCtxs.Add(_TemporaryContext);
                    }
                    insData.insEls[insIndx].contextRef = _TemporaryContext.Id;
                    #endregion
                }

                #region Exclude Country Code
                // Values longer than two characters are treated as country names and replaced by
                // the _COUNTRY key whose value equals them. With no match the value becomes null.
                // Exceptions, including from a null value, are swallowed.
                if (CommonData._COUNTRYELEMENT.Contains(insData.insEls[insIndx].ElementId))
                {
                    try
                    {
                        string countryCode = insData.insEls[insIndx].value;
                        if (countryCode.Length > 2)
                        {
                            countryCode = CommonData._COUNTRY.Where(x => x.Value.Equals(countryCode)).Select(key => key.Key).FirstOrDefault();

                            insData.insEls[insIndx].value = countryCode;
                        }

                    }
                    catch
                    {
                    }
                }
                #endregion
                #region NEGATE_PREV_YEAR

                // This runs after any context shift, so it tests the element's current contextRef.
                // Only the first non-empty entry whose "_" + entry appears in it applies, so
                // "1500" becomes "-1500". A non-numeric value stays unchanged but still ends the
                // loop.
                foreach (string val in negValues)
                {
                    if (string.IsNullOrEmpty(val))
                        continue;
                    if (insData.insEls[insIndx].contextRef.Contains("_" + val))
                    {
                        try
                        {
                            insData.insEls[insIndx].value = (Convert.ToDouble(insData.insEls[insIndx].value) * -1).ToString();
                        }
                        catch
                        {
                        }
                        break;
                    }
                }
                #endregion
            }

            // Runs only after every element has been edited, so the helper sees the shifted
            // contexts and the negated values.
            helper.InstanceModifyByStartup(ref insData, args.flagImportPrior, args.OldTemplateDate, args.NewTemplateDate);

            negativeElementIds = txm.GetNegativeMultiplierElementIds();

            // Each period string is a start date and an end date in dd/MM/yyyy form, joined by
            // '@'.
            _StEnDateStr = GetPlaceholderValue.GlobalCurrentStartDate().ToString("dd/MM/yyyy") + '@' + GetPlaceholderValue.GlobalCurrentEndDate().ToString("dd/MM/yyyy");

            // For a first-year IPO the previous-period fields are not set here and keep their
            // earlier values.
            if (!CommonData._IsFirstyrIPO)
            {
                _PrvStEnDateStr = GetPlaceholderValue.GlobalPreviousStartDate().ToString("dd/MM/yyyy") + '@' + GetPlaceholderValue.GlobalPreviousEndDate().ToString("dd/MM/yyyy");

                _PrvToPrvStEnDate = GetPlaceholderValue.GlobalPreviousToPreviousStartDate().ToString("dd/MM/yyyy") + '@' + GetPlaceholderValue.GlobalPreviousToPreviousEndDate().ToString("dd/MM/yyyy");
            }

            // When the previous period equals the current one, both previous strings are cleared,
            // so no second period is populated.
            if (_StEnDateStr == _PrvStEnDateStr)
            {
                _PrvStEnDateStr = null;
                _PrvToPrvStEnDate = null;
            }

            // The old previous-to-previous range runs from one year before the old previous start
            // date to the day before that start date.
            if (_gpOldDate != null && _gpOldDate.PreviousStartDate != DateTime.MinValue)
            {
                _OldPrvStEnDateStr = _gpOldDate.PreviousStartDate.ToString("dd/MM/yyyy") + '@' + _gpOldDate.PreviousEndDate.ToString("dd/MM/yyyy");

                DateTime PrvStartDate = _gpOldDate.PreviousStartDate;

                DateTime Prv2EndDate = PrvStartDate.AddYears(-1);

                _OldPrvToPrvStEnDate = Prv2EndDate.ToString("dd/MM/yyyy") + '@' + PrvStartDate.AddDays(-1).ToString("dd/MM/yyyy");
            }

            // As above, an old previous period equal to the current one is dropped.
            if (_StEnDateStr == _OldPrvStEnDateStr)
            {
                _OldPrvStEnDateStr = null;
                _OldPrvToPrvStEnDate = null;
            }

            // Sheets stay unlocked until LockAllSheets below. Only sheets that are not in
            // _LOCKEDSHEETNAMES and have active SheetDetails are queued.
            Startup.UnlockAllSheets(string.Empty);
            List<string> shNames = new List<string>();
            foreach (Worksheet ws in CommonData._WORKBOOK.Sheets)
            {
                if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                    continue;
                SheetDetails shtDet = shtBl.GetSheetDetails(ws.Name, false, false);
                if (shtDet == null || shtDet.IsActive == false)
                    continue;
                shNames.Add(ws.Name);
            }

            int retryCount = 0;
            Exception ex = null;

            // Footnotes without text are gathered only on the toolbox prior-year path.
            if (EditXbrlData.FromToolboxPriorYear)
            {
                fnsWithoutText = FootNotes.GetAllFootnotesWithoutText(true);
            }

            // CallPopulateImportedData returns the sheets that still need work and sets ex. After
            // five passes, any remaining sheets are logged and reported with their names joined by
            // commas.
            while (retryCount < 5 && shNames.Count > 0)
            {
                shNames = CallPopulateImportedData(shNames, args, ref ex);

                retryCount++;
            }
            if (shNames.Count > 0)
            {
                ApplicationLog.WriteLog(ex);
                MsgBox.Show(MessageResource.GEN_02 + Environment.NewLine + "Import Instance failed for: " + Environment.NewLine + string.Join(",", shNames.ToArray()), ex);
            }

            Startup.LockAllSheets(string.Empty);
            // Separate members are reversed only when the instance's nature-of-report value is
            // non-empty and equals the configured value.
            string NatureReportValue = helper.GetNatureofReportElementValue(insData);
            string NatureReport = GroupCompanyConstant.GetInstanceValueFor(CommonData._NatureofReport);
            if (!string.IsNullOrEmpty(NatureReportValue) && !string.IsNullOrEmpty(NatureReport) && NatureReportValue == NatureReport)
            {
                helper.ReverseSeperateMember(ref insData);
            }
        }
        #endregion



    }
}
