/*
 * Turns sheet definitions from the table configuration into Excel worksheets. Each definition
 * whose link name matches a presentation link role in the loaded taxonomy gets a new worksheet,
 * and that role's presentation tree is split into groups that become layouts stacked down the
 * sheet. Tuple groups are drawn by TupleLayout. Other groups get date, unit-scale, primary-item
 * and dimension placeholders left of or above a data table, after CombinePrimaryValues,
 * CreateDomainCombinations and CombineAllValuesWithDomainValues expand their value lists so
 * parallel lists line up cell by cell. The running startRow carries the vertical position between
 * layouts, and shared state comes from TaxonomyManaging._DTS, CommonData._WORKBOOK and
 * GenerateTemplate.selsheet.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Holds no fields. Create builds its helper objects locally, and the private helpers pass all
    /// their state through parameters, most of them by ref, so callers see their lists grow in
    /// place.
    /// </summary>
    class GenerateSheet
    {
        /// <summary>
        /// Walks the link names of shtXml in order, adds one worksheet per matched role, then
        /// writes one layout per hypercube group of that role, advancing startRow after each. Calls
        /// run in a fixed order. AddWorksheet must run before the worksheet is looked up by name. A
        /// layout must be printed before labels, indents and hidden rows are applied to its cells.
        /// Formatting, titles, images and validation run once per sheet, after all its layouts.
        /// </summary>
        public void Create(List<SheetTablesSheet> shtXml)
        {

            TaxonomyManaging _taxMgr = new TaxonomyManaging();
            GenerateFormat _generateFormat = new GenerateFormat();
            FormatSheets _formatSheets = new FormatSheets();
            ValidateCalculation _validateCAl = new ValidateCalculation();
            // SheetBl is only used to add each worksheet, placing it after the sheet name that
            // GetAfterSheet returns.
            SheetEditorBL SheetBl = new SheetEditorBL();

            //Get Only role from sheet xml
            List<string> roles = new List<string>();
            // With a null list the roles stay empty, so the role loop never runs and the later
            // loop over shtXml is never reached.
            if (shtXml != null)
            {
                foreach (SheetTablesSheet shtxmltable in shtXml)
                {

                    // Duplicate link names are kept, so a repeated name gives a second worksheet
                    // pass that matches the same first entry found in the search below.
                    roles.Add(shtxmltable.LinkName);
                }
            }

            // One SheetDetails instance serves every role; each pass overwrites its name,
            // mandatory option, active flag, extended link and id before AddWorksheet reads it.
            SheetDetails _Sheet = new SheetDetails();

            SheetTablesSheet _sheetXmlsheet = null;

            foreach (string presenttionRole in roles)
            {
                PresentationLink _presLink = null;
                // The inner break only leaves the current linkbase, so when several linkbases hold
                // the same role, _presLink ends up as the match from the last of them.
                foreach (PresentationLinkbase presLinkBase in TaxonomyManaging._DTS.PresentationLinkbases)
                {
                    foreach (PresentationLink presLnk in presLinkBase.PresentationLinks)
                    {
                        if (presLnk.Role == presenttionRole)
                        {
                            _presLink = presLnk;
                            break;
                        }
                    }

                    //no break becz for one presentation role we can have serveral layouts.
                }

                // Roles that no presentation link in the taxonomy carries get no worksheet at all.
                if (_presLink == null) continue;//means role not in taxonomy


                // Picks the first sheet definition whose link name equals the matched role; later
                // entries with the same name are not looked at.
                foreach (SheetTablesSheet shtxmltable in shtXml)
                {

                    if (shtxmltable.LinkName == _presLink.Role)
                    {

                        _sheetXmlsheet = shtxmltable;
                        break;

                    }
                }

                if (_sheetXmlsheet == null) continue;//means role not in sheet


                //Fill sheet details
                _Sheet.SheetName = _sheetXmlsheet.SheetName;
                // A true IsMandatory gives the sheet the rule that at least one value must be
                // present in any layout; anything else marks it not mandatory.
                if (Convert.ToBoolean(_sheetXmlsheet.IsMandatory))
                {
                    _Sheet.MandatoryOption = SheetMandatoryOptions.AtleastOneValueInAnyLayout;
                }
                else
                {
                    _Sheet.MandatoryOption = SheetMandatoryOptions.NotMandatory;
                }
                _Sheet.IsActive = true;
                _Sheet.ExtendedLink = _presLink.Role;
                // A fresh GUID per sheet, so ids differ even when the same definition is processed
                // twice.
                _Sheet.SheetID = Guid.NewGuid().ToString();

                string aftSheet = "";
                // aftSheet is the selected sheet listed just before this one, or empty when this
                // sheet is first; AddWorksheet uses it to place the new sheet.
                aftSheet = GetAfterSheet(_sheetXmlsheet.SheetName);
                SheetBl.AddWorksheet(_Sheet, aftSheet);
                // The first layout starts four rows below this value, at row 9; each later layout
                // moves it to the previous layout's end row plus 4 (tuple) or plus 5 (table
                // layout).
                int startRow = 5;


                // The presentation tree for the sheet's extended link is the input from which all
                // layout groups are cut.
                TreeNode _Vwpresentation = TaxVwSelect.GetTreeForExtendedLink(_Sheet.ExtendedLink);
                // Works on a copy, so the later calls that take and replace nodes by ref leave the
                // tree that GetTreeForExtendedLink returned as it was.
                _Vwpresentation = (TreeNode)_Vwpresentation.Clone();


                List<string> hyclst = new List<string>();
                // nodes holds one tree per layout group, and hyclst is filled in parallel with it.
                // Entry intCntr of hyclst is split on "@@" below: part 0 becomes the layout's
                // abstract href, and part 1 is read as a line-item count in the table branch.
                List<TreeNode> nodes = TaxVwSelect.GetExtendedLinksByHypercube(_Vwpresentation, ref hyclst);



                if (nodes.Count > 1)
                {
                    if (_sheetXmlsheet == null) continue;//multiple hcubes not defined in sheet xml
                }

                // The worksheet added above is fetched by its name; the as cast gives null if that
                // name resolves to something other than a Worksheet.
                Worksheet _wrksht = CommonData._WORKBOOK.Sheets[_Sheet.SheetName] as Worksheet;

                // One layout per group; layouts are named after the sheet with a 1-based counter,
                // for example a sheet "BS" gets BS_1, BS_2.
                for (int intCntr = 0; intCntr < nodes.Count; intCntr++)
                {

                    //Get Hypercube
                    string hyc = "";
                    Dictionary<string, List<string>> dimDomArcs = null;
                    Dictionary<string, string> DomainLabels = null;

                    // Scans the group's direct children for the first whose element is an XBRL
                    // hypercube item. When none is found, hyc stays empty and dimDomArcs and
                    // DomainLabels stay null.
                    foreach (TreeNode childNode in nodes[intCntr].Nodes)
                    {

                        PresentationArc childArc = childNode.Tag as PresentationArc;
                        XsdElement DimChildElement = _taxMgr.GetElementDetailByHref(childArc.ToHref);
                        // Compares against the XBRL Dimensions substitution group URI as an exact
                        // string.
                        if (DimChildElement.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                        {

                            hyc = childArc.ToHref;

                            DomainLabels = new Dictionary<string, string>();
                            // Fills DomainLabels by ref while returning, per dimension href, its
                            // list of member hrefs; both are consumed later when domain
                            // placeholders are built.
                            dimDomArcs = TaxVwSelect.GetDimensionDomainArcsFromTree(childNode, ref DomainLabels);
                            break;
                        }
                    }


                    //need to get a tuple nodes

                    XsdElement tupleElement = null;
                    // A group node without a Tag cannot be a tuple and goes to the table branch.
                    if (nodes[intCntr].Tag != null)
                    {
                        PresentationArc TupleArc = nodes[intCntr].Tag as PresentationArc;
                        XsdElement Element = _taxMgr.GetElementDetailByHref(TupleArc.ToHref);
                        // Only an element in the XBRL instance tuple substitution group switches
                        // this group to the tuple layout.
                        if (Element.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
                        {
                            tupleElement = Element;

                        }
                    }
                    if (tupleElement != null)
                    {



                        //New Code Tuple

                        LayoutEditorBL LayoutBLDataTable = new LayoutEditorBL();
                        LayoutDetails _currentLayout = new LayoutDetails();
                        _currentLayout.LayoutID = Guid.NewGuid().ToString();

                        _currentLayout.LayoutName = _Sheet.SheetName + "_" + (intCntr + 1).ToString();
                        _currentLayout.MandatoryOption = LayoutMandatoryOptions.NotMandatory;
                        _currentLayout.IsActive = true;
                        _currentLayout.LayoutHycHref = hyc;

                        // The tuple layout starts at column D, four rows below the running
                        // startRow, matching the StartCol and StartRow stored on the layout.
                        TupleLayout layoutGen = new TupleLayout(_wrksht, "D".Asc(), startRow + 4);
                        _currentLayout.StartCol = "D";
                        _currentLayout.StartRow = startRow + 4;
                        // Only the href before "@@" is kept for tuple layouts; the number after it
                        // is not needed here.
                        string[] AbsandRowNos = Regex.Split(hyclst[intCntr], "@@");
                        _currentLayout.LayoutAbsPrHref = AbsandRowNos[0];

                        // The tuple layout is filled first, then ids are generated, then meta info
                        // and layout information are written, each step reading what the previous
                        // one set on _currentLayout.
                        layoutGen.GenerateTupleChildLayout(tupleElement, null, ref _currentLayout); //pass tuple element


                        layoutGen.GenerateIdsForLayout(_currentLayout);
                        _generateFormat.WhiteLayoutMetaInfo(_wrksht, _currentLayout);
                        _currentLayout.WriteLayoutInformation(ref _wrksht);


                        // The next layout begins four rows after this one ends, and another four
                        // rows lower once startRow + 4 is applied.
                        startRow = _currentLayout.EndRow + 4;

                    }
                    else
                    {




                        //New code hypercube
                        TreeNode tn = nodes[intCntr];
                        // Replaces tn by ref with its primary-item tree, which the primary lists
                        // below are read from.
                        TaxVwSelect.GetPrimaryTreeFromTreeNode(ref tn);

                        SheetTablesSheetLayout _SheetxmlSheetLayout = null;

                        // Uses the first configured layout whose Hypercube equals this group's
                        // hypercube href.
                        if (_sheetXmlsheet.Layout != null)
                        {
                            foreach (SheetTablesSheetLayout _sheetLayout1 in _sheetXmlsheet.Layout)
                            {
                                if (_sheetLayout1.Hypercube == hyc)
                                {
                                    _SheetxmlSheetLayout = _sheetLayout1;
                                    break;
                                }
                            }
                        }
                        // Groups with a hypercube but no configured layout are skipped entirely.
                        // Only groups without a hypercube get a default layout: primary items on
                        // the left, a single date entry without a previous year, no dimensions and
                        // an empty hypercube.
                        if (_SheetxmlSheetLayout == null)
                        {
                            if (hyc != "") continue;//No default Layout for Extendedlink with heccube
                            _SheetxmlSheetLayout = new SheetTablesSheetLayout();
                            _SheetxmlSheetLayout.Primary = new SheetTablesSheetLayoutPrimary[1];
                            _SheetxmlSheetLayout.Primary[0] = new SheetTablesSheetLayoutPrimary();
                            _SheetxmlSheetLayout.Primary[0].Position = PlaceholderType.Left;
                            _SheetxmlSheetLayout.Date = new SheetTablesSheetLayoutDate[1];
                            _SheetxmlSheetLayout.Date[0] = new SheetTablesSheetLayoutDate();
                            _SheetxmlSheetLayout.Date[0].HasPrevYr = "false";
                            _SheetxmlSheetLayout.Hypercube = "";

                        }

                        //seperate where domains to show
                        List<string> lftDoms = new List<string>();
                        List<string> topDoms = new List<string>();
                        if (_SheetxmlSheetLayout.Dimension != null)
                        {
                            foreach (string dimhref in dimDomArcs.Keys)
                            {
                                foreach (SheetTablesSheetLayoutDimension dim in _SheetxmlSheetLayout.Dimension)
                                {
                                    if (dim.Name == dimhref)
                                    {
                                        if (dim.Position == PlaceholderType.Left) lftDoms.Add(dim.Name);
                                        else if (dim.Position == PlaceholderType.Top) topDoms.Add(dim.Name);
                                        break;
                                    }
                                }
                            }
                        }

                        Dictionary<string, List<string>> allPlcValueLeft = new Dictionary<string, List<string>>();
                        // With dates on the left, the start-date list is "Current Year" plus
                        // "Previous Year" when HasPrevYr is true, so it holds one or two rows.
                        if (_SheetxmlSheetLayout.Date[0].Position == PlaceholderType.Left)
                        {
                            List<string> _dates = new List<string>();
                            _dates.Add("Current Year");
                            if (Convert.ToBoolean(_SheetxmlSheetLayout.Date[0].HasPrevYr)) _dates.Add("Previous Year");

                            allPlcValueLeft.Add(Placeholder.S_StartDate, _dates);
                        }

                        List<string> lftPrimtag = new List<string>();
                        List<int> lftPrimIndent = new List<int>();
                        // GetPrimaryListsFromTreenode fills three parallel lists: tags, display
                        // texts and indents. CombinePrimaryValues then repeats each date entry
                        // once per primary item and repeats the primary lists once per date.
                        // Example: dates [Current Year, Previous Year] and items [A, B, C] give
                        // dates CY, CY, CY, PY, PY, PY beside A, B, C, A, B, C.
                        if (_SheetxmlSheetLayout.Primary[0].Position == PlaceholderType.Left)
                        {
                            List<string> primarytags = new List<string>();
                            TaxVwSelect.GetPrimaryListsFromTreenode(tn, ref lftPrimtag, ref primarytags, ref lftPrimIndent, true);
                            CombinePrimaryValues(ref allPlcValueLeft, primarytags, ref lftPrimIndent, ref lftPrimtag);
                        }

                        List<string> DomainTagsLeft = new List<string>();
                        // Domain values for left dimensions are built separately, then merged so
                        // every existing left row is repeated once per domain row and the domain
                        // values cycle fastest.
                        if (lftDoms.Count > 0)
                        {

                            Dictionary<string, List<string>> allDomPlcValuesLeft = new Dictionary<string, List<string>>();
                            CreateDomainCombinations(hyc, dimDomArcs, DomainLabels, lftDoms, ref DomainTagsLeft, ref allDomPlcValuesLeft, true, false);


                            CombineAllValuesWithDomainValues(ref allPlcValueLeft, allDomPlcValuesLeft, ref DomainTagsLeft, ref lftPrimIndent, ref lftPrimtag);
                        }

                        Dictionary<string, List<string>> allPlcValueTop = new Dictionary<string, List<string>>();
                        // Dates on top give two value lists: start-date texts and start-end texts,
                        // each holding one or two entries depending on HasPrevYr.
                        if (_SheetxmlSheetLayout.Date[0].Position == PlaceholderType.Top)
                        {
                            List<string> _dates = new List<string>();
                            _dates.Add("Current Year");
                            if (Convert.ToBoolean(_SheetxmlSheetLayout.Date[0].HasPrevYr)) _dates.Add("Previous Year");

                            allPlcValueTop.Add(Placeholder.S_StartDate, _dates);

                            List<string> _enddates = new List<string>();
                            _enddates.Add("Current Year - Current Year");
                            if (Convert.ToBoolean(_SheetxmlSheetLayout.Date[0].HasPrevYr)) _enddates.Add("Previous Year - Previous Year");

                            allPlcValueTop.Add(Placeholder.S_StartEndDate, _enddates);
                        }
                        // The unit-scale list is added whether or not dates are on top and has one
                        // entry, or two when HasPrevYr is true, so a top primary list is combined
                        // with it as well.
                        List<string> unitcurr = new List<string>();
                        unitcurr.Add("Unit - Scale");
                        if (Convert.ToBoolean(_SheetxmlSheetLayout.Date[0].HasPrevYr)) unitcurr.Add("Unit - Scale");

                        allPlcValueTop.Add(Placeholder.S_UnitScale, unitcurr);

                        List<string> topPrimtag = new List<string>();
                        List<int> topPrimIndent = new List<int>();
                        // Same expansion as on the left, but GetPrimaryListsFromTreenode is called
                        // with false and the results run across columns.
                        if (_SheetxmlSheetLayout.Primary[0].Position == PlaceholderType.Top)
                        {
                            List<string> primarytags = new List<string>();
                            TaxVwSelect.GetPrimaryListsFromTreenode(tn, ref topPrimtag, ref primarytags, ref topPrimIndent, false);
                            CombinePrimaryValues(ref allPlcValueTop, primarytags, ref topPrimIndent, ref topPrimtag);
                        }


                        List<string> DomainTagsTop = new List<string>();
                        if (topDoms.Count > 0)
                        {

                            Dictionary<string, List<string>> allDomPlcValuesTop = new Dictionary<string, List<string>>();
                            CreateDomainCombinations(hyc, dimDomArcs, DomainLabels, topDoms, ref DomainTagsTop, ref allDomPlcValuesTop, true, false);


                            CombineAllValuesWithDomainValues(ref allPlcValueTop, allDomPlcValuesTop, ref DomainTagsTop, ref topPrimIndent, ref topPrimtag);
                        }

                        // From here the table layout is assembled. Placeholders are appended left
                        // to right and top to bottom in a fixed order: dates, then primary, then
                        // left domains, then top domains. Each new placeholder takes the column or
                        // row after those already placed.
                        LayoutDetails _currentLayout = new LayoutDetails();
                        _currentLayout.LayoutID = Guid.NewGuid().ToString();

                        _currentLayout.LayoutName = _Sheet.SheetName + "_" + (intCntr + 1).ToString();
                        _currentLayout.MandatoryOption = LayoutMandatoryOptions.NotMandatory;
                        _currentLayout.IsActive = true;
                        _currentLayout.LayoutHycHref = hyc;
                        // Each hyclst entry must hold "@@" followed by an integer, or the split
                        // and conversion here fail. The integer seeds the number of table rows
                        // hidden at the end.
                        string[] Hyc0 = Regex.Split(hyclst[intCntr], "@@");
                        bool primLeft = false;

                        int lineitemIndex = System.Convert.ToInt32(Hyc0[1]);
                        _currentLayout.LayoutAbsPrHref = Hyc0[0];
                        _currentLayout.StartCol = "D";
                        _currentLayout.StartRow = startRow + 4;

                        List<Placeholder> TopPlaceholders = new List<Placeholder>();
                        List<Placeholder> LeftPlaceholders = new List<Placeholder>();
                        Dictionary<string, List<string>> placeholderLeft = new Dictionary<string, List<string>>();
                        Dictionary<int, List<string>> placeholderTop = new Dictionary<int, List<string>>();
                        // An empty Date position means no date placeholders at all; Left and Top
                        // are the only positions that add any.
                        bool v_date = true;
                        if (_SheetxmlSheetLayout.Date[0].Position == "") v_date = false;

                        if (v_date)
                        {
                            //Create Date Place holders
                            if (_SheetxmlSheetLayout.Date[0].Position == PlaceholderType.Left)
                            {


                                Placeholder _lplcholder = new Placeholder();
                                _lplcholder.PlaceholderId = Placeholder.S_StartDate;

                                // Left placeholders take successive columns from StartCol by
                                // Asc/Chr arithmetic on the letter: the start date at D and the
                                // end date at the next column.
                                _lplcholder.StartCol = ExtensionMethods.Chr(ExtensionMethods.Asc(_currentLayout.StartCol) + LeftPlaceholders.Count);
                                _lplcholder.EndCol = _lplcholder.StartCol;

                                LeftPlaceholders.Add(_lplcholder);
                                placeholderLeft.Add(_lplcholder.StartCol, allPlcValueLeft[Placeholder.S_StartDate]);

                                _lplcholder = new Placeholder();
                                _lplcholder.PlaceholderId = Placeholder.S_EndDate;

                                _lplcholder.StartCol = ExtensionMethods.Chr(ExtensionMethods.Asc(_currentLayout.StartCol) + LeftPlaceholders.Count);
                                _lplcholder.EndCol = _lplcholder.StartCol;

                                LeftPlaceholders.Add(_lplcholder);
                                // The end-date column is given the start-date list, so both date
                                // columns show the same Current Year and Previous Year texts.
                                placeholderLeft.Add(_lplcholder.StartCol, allPlcValueLeft[Placeholder.S_StartDate]);

                            }
                            else if (_SheetxmlSheetLayout.Date[0].Position == PlaceholderType.Top)
                            {

                                // Dates on top use four successive rows from StartRow: start-end
                                // date, unit-scale, start date and end date. With StartRow 9 these
                                // are rows 9, 10, 11 and 12. placeholderTop is keyed by these row
                                // numbers, so no key repeats.
                                Placeholder _lplcholder = new Placeholder();
                                _lplcholder.PlaceholderId = Placeholder.S_StartEndDate;

                                _lplcholder.StartRow = _currentLayout.StartRow + TopPlaceholders.Count;
                                _lplcholder.EndRow = _lplcholder.StartRow;

                                TopPlaceholders.Add(_lplcholder);
                                placeholderTop.Add(_lplcholder.StartRow, allPlcValueTop[Placeholder.S_StartEndDate]);

                                _lplcholder = new Placeholder();
                                _lplcholder.PlaceholderId = Placeholder.S_UnitScale;

                                _lplcholder.StartRow = _currentLayout.StartRow + TopPlaceholders.Count;
                                _lplcholder.EndRow = _lplcholder.StartRow;

                                TopPlaceholders.Add(_lplcholder);
                                placeholderTop.Add(_lplcholder.StartRow, allPlcValueTop[Placeholder.S_UnitScale]);


                                _lplcholder = new Placeholder();
                                _lplcholder.PlaceholderId = Placeholder.S_StartDate;

                                _lplcholder.StartRow = _currentLayout.StartRow + TopPlaceholders.Count;
                                _lplcholder.EndRow = _lplcholder.StartRow;

                                TopPlaceholders.Add(_lplcholder);
                                placeholderTop.Add(_lplcholder.StartRow, allPlcValueTop[Placeholder.S_StartDate]);


                                _lplcholder = new Placeholder();
                                _lplcholder.PlaceholderId = Placeholder.S_EndDate;

                                _lplcholder.StartRow = _currentLayout.StartRow + TopPlaceholders.Count;
                                _lplcholder.EndRow = _lplcholder.StartRow;

                                TopPlaceholders.Add(_lplcholder);
                                // The end-date row reuses the start-date list, just as the left
                                // end-date column does.
                                placeholderTop.Add(_lplcholder.StartRow, allPlcValueTop[Placeholder.S_StartDate]);




                            }
                        }




                        Placeholder _plcholder = new Placeholder();
                        // The primary placeholder takes the next free column on the left or the
                        // next free row on top, and primLeft records the left case for the row
                        // hiding below.
                        if (_SheetxmlSheetLayout.Primary[0].Position == PlaceholderType.Left)
                        {
                            _plcholder.PlaceholderId = Placeholder.S_Primary;

                            _plcholder.StartCol = ExtensionMethods.Chr(ExtensionMethods.Asc(_currentLayout.StartCol) + LeftPlaceholders.Count);
                            _plcholder.EndCol = _plcholder.StartCol;
                            LeftPlaceholders.Add(_plcholder);

                            primLeft = true;
                            placeholderLeft.Add(_plcholder.StartCol, allPlcValueLeft[Placeholder.S_Primary]);
                        }
                        else if (_SheetxmlSheetLayout.Primary[0].Position == PlaceholderType.Top)
                        {
                            _plcholder.PlaceholderId = Placeholder.S_Primary;

                            _plcholder.StartRow = _currentLayout.StartRow + TopPlaceholders.Count;
                            _plcholder.EndRow = _plcholder.StartRow;
                            TopPlaceholders.Add(_plcholder);

                            placeholderTop.Add(_plcholder.StartRow, allPlcValueTop[Placeholder.S_Primary]);

                        }


                        // domStrs maps a left domain's column letter, or a top domain's row number
                        // as text, to its dimension href, so header labels can be looked up per
                        // placeholder later.
                        Dictionary<string, string> domStrs = new Dictionary<string, string>();
                        if (_SheetxmlSheetLayout.Dimension != null)
                        {

                            foreach (string dimlst in lftDoms)
                            {
                                _plcholder = new Placeholder();

                                _plcholder.PlaceholderId = Placeholder.S_Domain;

                                _plcholder.StartCol = ExtensionMethods.Chr(ExtensionMethods.Asc(_currentLayout.StartCol) + LeftPlaceholders.Count);
                                _plcholder.EndCol = _plcholder.StartCol;

                                domStrs.Add(_plcholder.StartCol, dimlst);

                                LeftPlaceholders.Add(_plcholder);
                                // allPlcValueLeft must hold a list under each left dimension href,
                                // which CombineAllValuesWithDomainValues adds only when the domain
                                // lists are non-empty.
                                placeholderLeft.Add(_plcholder.StartCol, allPlcValueLeft[dimlst]);
                            }

                            foreach (string dimlst in topDoms)
                            {
                                _plcholder = new Placeholder();

                                _plcholder.PlaceholderId = Placeholder.S_Domain;

                                _plcholder.StartRow = _currentLayout.StartRow + TopPlaceholders.Count;
                                _plcholder.EndRow = _plcholder.StartRow;
                                domStrs.Add(_plcholder.StartRow.ToString(), dimlst);
                                TopPlaceholders.Add(_plcholder);
                                placeholderTop.Add(_plcholder.StartRow, allPlcValueTop[dimlst]);
                            }
                        }

                        int tableLeftItems = 0;
                        int tableTopItems = 0;

                        // The table's row count comes from the first left list and its column
                        // count from the first top list; the expansion steps above are what make
                        // every list on a side the same length.
                        if (placeholderLeft.Count > 0)
                        {
                            tableLeftItems = placeholderLeft[new List<string>(placeholderLeft.Keys)[0]].Count;
                        }
                        if (placeholderTop.Count > 0)
                        {
                            tableTopItems = placeholderTop[new List<int>(placeholderTop.Keys)[0]].Count;
                        }

                        // The table starts one row below the last top placeholder and one column
                        // right of the last left placeholder. That leaves a header row above the
                        // table and a header column beside it. Example: StartRow 9, four top rows,
                        // one left column at D and 10 left items give table rows 14 to 23 starting
                        // at column F.
                        _currentLayout.TablePlaceholder.StartRow = _currentLayout.StartRow + TopPlaceholders.Count + 1;
                        _currentLayout.TablePlaceholder.EndRow = _currentLayout.TablePlaceholder.StartRow + tableLeftItems - 1;
                        _currentLayout.TablePlaceholder.StartCol = ExtensionMethods.Chr(ExtensionMethods.Asc(_currentLayout.StartCol) + LeftPlaceholders.Count + 1);
                        // With no top lists the table is a single column wide.
                        if (tableTopItems > 0)
                            _currentLayout.TablePlaceholder.EndCol = ExtensionMethods.Chr(ExtensionMethods.Asc(_currentLayout.TablePlaceholder.StartCol) + tableTopItems - 1);
                        else
                            _currentLayout.TablePlaceholder.EndCol = _currentLayout.TablePlaceholder.StartCol;

                        // Left placeholders are stretched over the table's rows and their columns
                        // widened to 35.
                        foreach (Placeholder plcHolder in LeftPlaceholders)
                        {
                            plcHolder.StartRow = _currentLayout.TablePlaceholder.StartRow;
                            plcHolder.EndRow = _currentLayout.TablePlaceholder.EndRow;

                            _wrksht.Range[plcHolder.StartCol + plcHolder.StartRow, plcHolder.StartCol + plcHolder.EndRow].EntireColumn.ColumnWidth = 35;
                        }

                        // Top placeholders are stretched over the table's columns. Primary and
                        // domain header rows get height 50 for longer labels; date and unit rows
                        // get 20.
                        foreach (Placeholder plcHolder in TopPlaceholders)
                        {
                            plcHolder.StartCol = _currentLayout.TablePlaceholder.StartCol;
                            plcHolder.EndCol = _currentLayout.TablePlaceholder.EndCol;
                            if (plcHolder.PlaceholderId == Placeholder.S_Primary || plcHolder.PlaceholderId == Placeholder.S_Domain)
                                _wrksht.Range[plcHolder.StartCol + plcHolder.StartRow, plcHolder.EndCol + plcHolder.StartRow].EntireRow.RowHeight = 50;
                            else
                                _wrksht.Range[plcHolder.StartCol + plcHolder.StartRow, plcHolder.EndCol + plcHolder.StartRow].EntireRow.RowHeight = 20;
                        }

                        for (int i = _currentLayout.TablePlaceholder.StartCol.Asc(); i <= _currentLayout.TablePlaceholder.EndCol.Asc(); i++)
                        {
                            _wrksht.Range[i.Chr() + _currentLayout.TablePlaceholder.StartRow].EntireColumn.ColumnWidth = 20;
                        }
                        _currentLayout.Placeholders.AddRange(LeftPlaceholders);
                        _currentLayout.Placeholders.AddRange(TopPlaceholders);

                        // The layout's end is one row below and one column right of the table; the
                        // end row feeds the next startRow.
                        _currentLayout.EndRow = _currentLayout.TablePlaceholder.EndRow + 1;
                        _currentLayout.EndCol = ExtensionMethods.Chr(ExtensionMethods.Asc(_currentLayout.TablePlaceholder.EndCol) + 1);

                        LayoutEditorBL LayoutBLDataTable = new LayoutEditorBL();
                        // The layout is printed to the sheet before meta info is written and
                        // before any labels are placed into its cells.
                        LayoutBLDataTable.PrintLayoutToTheSheet(_currentLayout, _Sheet.SheetName);
                        _generateFormat.WhiteLayoutMetaInfo(_wrksht, _currentLayout);
                        string startLetter = "";
                        int startLineNo = 0;

                        //Fill Labels with Values
                        if (lftPrimtag.Count > 0)
                        {
                            startLetter = _currentLayout.GetLeftPrimaryCol();//Sheet
                            for (int p = _currentLayout.TablePlaceholder.StartRow; p <= _currentLayout.TablePlaceholder.EndRow; p++)
                            {
                                _wrksht.Range[startLetter + p].Value2 = lftPrimtag[p - _currentLayout.TablePlaceholder.StartRow];
                            }
                        }

                        // Top primary tags go one per table column in the top primary row.
                        if (topPrimtag.Count > 0)
                        {
                            startLineNo = _currentLayout.GetTopPrimaryRow();//Sheet
                            for (int p = ExtensionMethods.Asc(_currentLayout.TablePlaceholder.StartCol); p <= ExtensionMethods.Asc(_currentLayout.TablePlaceholder.EndCol); p++)
                            {
                                _wrksht.Range[p.Chr() + startLineNo].Value2 = topPrimtag[p - ExtensionMethods.Asc(_currentLayout.TablePlaceholder.StartCol)];
                            }
                        }

                        // The cell above the first table row in the domain column is cleared
                        // before the domain tags are written one per row.
                        if (DomainTagsLeft.Count > 0)
                        {
                            startLetter = _currentLayout.GetLeftDomainCol();//Sheet
                            _wrksht.Range[startLetter + (_currentLayout.TablePlaceholder.StartRow - 1)].Value2 = "";
                            for (int p = _currentLayout.TablePlaceholder.StartRow; p <= _currentLayout.TablePlaceholder.EndRow; p++)
                            {
                                _wrksht.Range[startLetter + p].Value2 = DomainTagsLeft[p - _currentLayout.TablePlaceholder.StartRow];
                            }
                        }

                        if (DomainTagsTop.Count > 0)
                        {
                            startLineNo = _currentLayout.GetTopDomainRow();//Sheet
                            for (int p = ExtensionMethods.Asc(_currentLayout.TablePlaceholder.StartCol); p <= ExtensionMethods.Asc(_currentLayout.TablePlaceholder.EndCol); p++)
                            {
                                _wrksht.Range[p.Chr() + startLineNo].Value2 = DomainTagsTop[p - ExtensionMethods.Asc(_currentLayout.TablePlaceholder.StartCol)];
                            }
                        }

                        // Each left list is written down its column, one entry per table row.
                        // Afterwards the vertical placeholder at that column is found so primary
                        // and domain columns can get their extra formatting.
                        foreach (string str in placeholderLeft.Keys)
                        {
                            List<string> objs = placeholderLeft[str];

                            if (objs.Count > 0)
                            {
                                for (int p = _currentLayout.TablePlaceholder.StartRow; p <= _currentLayout.TablePlaceholder.EndRow; p++)
                                {
                                    _wrksht.Range[str + p].Value2 = objs[p - _currentLayout.TablePlaceholder.StartRow];
                                }
                            }

                            Placeholder plc = null;
                            foreach (Placeholder plchlder in _currentLayout.Placeholders)
                            {
                                if (_currentLayout.IsPlaceholderVertical(plchlder) && plchlder.StartCol == str)
                                {
                                    plc = plchlder;

                                    break;//Break required because we need to add primary indent available in lftPrimIndent
                                }
                            }
                            if (plc != null)
                            {
                                // Primary columns take per-row indent levels from lftPrimIndent,
                                // which was expanded in step with the primary values, and a bold
                                // header cell above the table.
                                if (plc.PlaceholderId == Placeholder.S_Primary)//Add the primary indent
                                {
                                    for (int p = plc.StartRow; p <= plc.EndRow; p++)
                                    {
                                        int indLevel = lftPrimIndent[p - plc.StartRow];
                                        _wrksht.Range[plc.StartCol + p].IndentLevel = indLevel;
                                    }
                                    _wrksht.Range[plc.StartCol + (plc.StartRow - 1)].Font.Bold = true;
                                }
                                else if (plc.PlaceholderId == Placeholder.S_Domain)
                                {
                                    _wrksht.Range[plc.StartCol + (plc.StartRow - 1)].WrapText = true;
                                    _wrksht.Range[plc.StartCol + (plc.StartRow - 1)].Value2 = _taxMgr.GetLabelValue(domStrs[str], "http://www.xbrl.org/2003/role/label");
                                    _wrksht.Range[plc.StartCol + (plc.StartRow - 1)].Font.Bold = true;

                                    _wrksht.Range[plc.StartCol + _currentLayout.GetTopDomainRow()].Value2 = hyc + DomainElement.S_HycDimDom + domStrs[str];//To distinguish between members, mems are repeated
                                }
                            }
                        }

                        // Top lists are written across the table columns in their row. The header
                        // cell for a top primary or domain row is the one just left of the table's
                        // first column, set bold and right-aligned.
                        foreach (int intKey in placeholderTop.Keys)
                        {
                            List<string> objs = placeholderTop[intKey];

                            if (objs.Count > 0)
                            {
                                for (int p = ExtensionMethods.Asc(_currentLayout.TablePlaceholder.StartCol); p <= ExtensionMethods.Asc(_currentLayout.TablePlaceholder.EndCol); p++)
                                {
                                    _wrksht.Range[p.Chr() + intKey].Value2 = objs[p - ExtensionMethods.Asc(_currentLayout.TablePlaceholder.StartCol)];
                                }
                            }
                            Placeholder plc = null;
                            foreach (Placeholder plchlder in _currentLayout.Placeholders)
                            {
                                if (_currentLayout.IsPlaceholderHorizontal(plchlder) && plchlder.StartRow == intKey)
                                {
                                    plc = plchlder;

                                    break;
                                }
                            }
                            if (plc != null)
                            {
                                if (plc.PlaceholderId == Placeholder.S_Primary)
                                {
                                    _wrksht.Range[(ExtensionMethods.Chr(ExtensionMethods.Asc(plc.StartCol) - 1)) + plc.StartRow].Font.Bold = true;
                                    _wrksht.Range[(ExtensionMethods.Chr(ExtensionMethods.Asc(plc.StartCol) - 1)) + plc.StartRow].HorizontalAlignment = XlHAlign.xlHAlignRight;
                                }
                                else if (plc.PlaceholderId == Placeholder.S_Domain)
                                {
                                    _wrksht.Range[(ExtensionMethods.Chr(ExtensionMethods.Asc(plc.StartCol) - 1)) + plc.StartRow].WrapText = true;
                                    _wrksht.Range[(ExtensionMethods.Chr(ExtensionMethods.Asc(plc.StartCol) - 1)) + plc.StartRow].Font.Bold = true;
                                    _wrksht.Range[(ExtensionMethods.Chr(ExtensionMethods.Asc(plc.StartCol) - 1)) + plc.StartRow].HorizontalAlignment = XlHAlign.xlHAlignRight;
                                    // The header shows the dimension's standard label, looked up
                                    // through the row number stored as text in domStrs.
                                    _wrksht.Range[(ExtensionMethods.Chr(ExtensionMethods.Asc(plc.StartCol) - 1)) + plc.StartRow].Value2 = _taxMgr.GetLabelValue(domStrs[intKey.ToString()], "http://www.xbrl.org/2003/role/label");
                                    _wrksht.Range[_currentLayout.GetLeftDomainCol() + plc.StartRow].Value2 = hyc + DomainElement.S_HycDimDom + domStrs[intKey.ToString()];//To distinguish between members, mems are repeated
                                }
                            }
                        }

                        for (int i = _currentLayout.TablePlaceholder.StartCol.Asc(); i <= _currentLayout.TablePlaceholder.EndCol.Asc(); i++)
                        {
                            _wrksht.Range[i.Chr() + _currentLayout.TablePlaceholder.StartRow].EntireColumn.ColumnWidth = 20;
                        }
                        // Moves the next layout's start five rows below this layout's end row,
                        // which puts it nine rows lower after startRow + 4.
                        startRow = _currentLayout.EndRow + 5;
                        // Applies only when primary items are on the left. If the layout also has
                        // a top domain and a left primary placeholder, finding a cell in StartCol
                        // ending with "[line items]" adds one to the count. That many table rows
                        // are then hidden from the first table row down; for example, a count of 2
                        // hides the first two table rows.
                        if (primLeft)
                        {
                            if (_currentLayout.GetPlaceholderInRegion(Placeholder.S_Domain, PlaceholderType.Top).Count > 0)
                            {
                                if (_currentLayout.GetPlaceholderInRegion(Placeholder.S_Primary, PlaceholderType.Left).Count > 0)
                                {
                                    for (int rowCntr = _currentLayout.StartRow; rowCntr <= _currentLayout.EndRow; rowCntr++)
                                    {
                                        string strCellvalue = _wrksht.Range[_currentLayout.StartCol + rowCntr].Value2.ToNullString();
                                        if (strCellvalue != null)
                                        {
                                            if (strCellvalue.EndsWith("[line items]"))
                                            {
                                                lineitemIndex++;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            while (lineitemIndex > 0)
                            {
                                _wrksht.Range[_currentLayout.TablePlaceholder.StartCol + (_currentLayout.TablePlaceholder.StartRow + lineitemIndex - 1)].EntireRow.Hidden = true;
                                lineitemIndex--;
                            }
                        }

                        // With dates on top, the start-date and end-date rows are hidden, leaving
                        // the start-end date and unit-scale rows visible.
                        if (_SheetxmlSheetLayout.Date[0].Position == PlaceholderType.Top)
                        {
                            foreach (Placeholder plc in _currentLayout.TopPlaceholders())
                            {

                                if (plc.PlaceholderId == Placeholder.S_StartDate || plc.PlaceholderId == Placeholder.S_EndDate)
                                {
                                    _wrksht.Range[_currentLayout.GetActualStartCol() + plc.StartRow].EntireRow.Hidden = true;
                                }
                            }
                        }

                        //Release managed objects.
                        _Vwpresentation = null;


                        // Forcing a collection and waiting for finalizers lets the
                        // runtime-callable wrappers of Excel objects that are no longer referenced
                        // be released before the next layout.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                        //FreezePanes For only the first layout of STATEMENTS
                        if (intCntr == 0 && _sheetXmlsheet.Group.ToUpper() == "STATEMENTS")
                        {
                            Microsoft.Office.Interop.Excel.Range linsRe;
                            linsRe = _wrksht.Range[_currentLayout.GetActualStartCol() + _currentLayout.TablePlaceholder.StartRow, _currentLayout.GetActualEndCol() + _currentLayout.TablePlaceholder.StartRow].EntireRow;
                            linsRe.Select();

                            CommonData._WORKBOOK.Application.ActiveWindow.FreezePanes = true;
                        }
                    }
                }

                // Runs once per sheet after all its layouts, so formatting, titles, images and
                // validation see every layout already written.
                _generateFormat.Format(_wrksht, string.Empty);
                _formatSheets.WriteTitleForAllSheets(_wrksht);
                GenerateTemplate.InsertImangesInTemplate(new List<string> { _wrksht.Name });

                _validateCAl.ValidateAll(_wrksht);

            }
        }

        /// <summary>
        /// Repeats each entry of every existing left list lengthRow times, taking lengthRow from
        /// the first domain list, and then tiles the domain tags and domain lists to the new row
        /// count. Example: existing rows [A, B] and three domain rows give A, A, A, B, B, B beside
        /// m1, m2, m3, m1, m2, m3. For the primary key, the indent and tag lists are widened at the
        /// same positions. An exception ends the method with the lists as far as they got.
        /// </summary>
        private void CombineAllValuesWithDomainValues(ref Dictionary<string, List<string>> allValuesLeft, Dictionary<string, List<string>> allLftDomPlcValues, ref List<string> DomainTagsLeft, ref List<int> lftPrimIndent, ref List<string> PrimaryTagsLeft)
        {
            try
            {
                List<string> lftValKeys = new List<string>(allValuesLeft.Keys);
                int lengthRow = 0;
                // lengthRow is the row count of whichever domain list the dictionary yields first;
                // an empty domain result returns without touching any list.
                if (allLftDomPlcValues.Count > 0) { lengthRow = allLftDomPlcValues[new List<string>(allLftDomPlcValues.Keys)[0]].Count; }

                if (lengthRow == 0)
                    return;

                List<string> lftDomKeys = new List<string>(allLftDomPlcValues.Keys);

                foreach (string strKey in lftValKeys)
                {
                    List<string> strVals = allValuesLeft[strKey];

                    for (int i = 0; i < strVals.Count; i++)
                    {
                        // Inserts lengthRow - 1 copies in front of entry i, so it appears
                        // lengthRow times. The index is then set to the last copy, and the loop's
                        // increment moves to the next original entry.
                        for (int j = lengthRow; j > 1; j--)
                        {
                            if (strKey == Placeholder.S_Primary)
                            {
                                // Indent and tag lists grow at the same index as the primary
                                // values, so the three stay aligned row by row.
                                lftPrimIndent.Insert(i, lftPrimIndent[i]);
                                PrimaryTagsLeft.Insert(i, PrimaryTagsLeft[i]);
                            }
                            strVals.Insert(i, strVals[i]);
                        }
                        i = (i - 1) + lengthRow;
                    }
                    allValuesLeft[strKey] = strVals;
                }

                int val = 0;
                 // val is the original row count, the expanded length divided by lengthRow. With
                 // no existing lists it stays 0 and the domain lists are added unrepeated.
                 if (lftValKeys.Count > 0) val = allValuesLeft[lftValKeys[0]].Count/lengthRow;

                if (val > 1)
                {
                    List<string> domTags = new List<string>();
                    foreach (string str in DomainTagsLeft)
                    {
                        string strD = str;
                        domTags.Add(strD);
                    }
                    // DomainTagsLeft is appended with copies of itself until it holds val rounds,
                    // matching the expanded rows.
                    for (; val > 1; val--)
                    {
                        if (DomainTagsLeft.Count > 0)
                        {
                            DomainTagsLeft.AddRange(domTags);
                        }
                    }
                }
                
                // Each domain list is tiled val times and added under its dimension key. A key
                // that already exists makes Add throw, which the catch absorbs.
                foreach (string strKey in lftDomKeys)
                {
                    List<string> domTags = allLftDomPlcValues[strKey];
                    val = 0;
                    if (lftValKeys.Count > 0) val = allValuesLeft[lftValKeys[0]].Count / lengthRow;
                    if (val > 1)
                    {
                        List<string> domTagsorg = new List<string>();
                        foreach (string str in domTags)
                        {
                            string strD = str;
                            domTagsorg.Add(strD);
                        }
                        for (; val > 1; val--)
                        {
                            domTags.AddRange(domTagsorg);
                        }
                    }
                    allValuesLeft.Add(strKey, domTags);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Repeats each entry of every list already in the dictionary once per primary value, then
        /// tiles the primary values, tags and indents to the same total length and adds the values
        /// under the primary key. Example: a date list [CY, PY] and primaries [A, B, C] give CY,
        /// CY, CY, PY, PY, PY beside A, B, C, A, B, C. prvals is the caller's list and is extended
        /// in place.
        /// </summary>
        private void CombinePrimaryValues(ref Dictionary<string, List<string>> allValuesLeft, List<string> prvals, ref List<int> lftPrimIndent, ref List<string> primTagValues)
        {
            try
            {
                // With no primary values nothing is changed, and no primary key is added.
                if (prvals.Count == 0) return;
                List<string> lftValKeys = new List<string>(allValuesLeft.Keys);
                foreach (string strKey in lftValKeys)
                {
                    List<string> strVals = allValuesLeft[strKey];

                    // Inserts prvals.Count - 1 copies in front of entry i. The step expression
                    // then moves i past all copies of the current entry: i + Count - 1 is the last
                    // copy, plus one.
                    for (int i = 0; i < strVals.Count; i = (i + prvals.Count) - 1, i++)
                    {
                        for (int j = prvals.Count; j > 1; j--)
                        {
                            strVals.Insert(i, strVals[i]);
                        }
                    }
                    allValuesLeft[strKey] = strVals;
                }
                int val = 0;
                // val is the number of rounds needed, the expanded length divided by the primary
                // count; it stays 0 when the dictionary was empty, so the primary lists are added
                // unrepeated.
                if (lftValKeys.Count > 0) val =  allValuesLeft[lftValKeys[0]].Count / prvals.Count;
                if (val > 1)
                {
                    List<string> primList = new List<string>();
                    foreach (string str in prvals)
                    {
                        string strD = str;
                        primList.Add(strD);
                    }
                    List<string> primTag = new List<string>();
                    foreach (string str in primTagValues)
                    {
                        string strD = str;
                        primTag.Add(strD);
                    }
                    List<int> primindList = new List<int>();
                    foreach (int str in lftPrimIndent) primindList.Add(str);
                    // Copies taken before the loop are appended, so each round adds exactly one
                    // original set rather than doubling the growing list. Empty tag or indent
                    // lists stay empty.
                    for (; val > 1; val--)
                    {
                        prvals.AddRange(primList);
                        if (primTagValues.Count > 0)
                        {
                            primTagValues.AddRange(primTag);
                        }
                        if (lftPrimIndent.Count > 0)
                        {
                            lftPrimIndent.AddRange(primindList);
                        }
                    }
                }
                allValuesLeft.Add(Placeholder.S_Primary, prvals);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Builds, for the given dimension hrefs, one label list per dimension plus a parallel list
        /// of domain tags in which later dimensions vary fastest and every list ends up the same
        /// length. Dimensions without members get blank rows and a "0" segment in each tag.
        /// allPlcValues and domainTags are replaced with new objects, not reused from the caller.
        /// An exception, such as a member missing from dimLabels, ends the method with partial
        /// results.
        /// </summary>
        public void CreateDomainCombinations(string hycName, Dictionary<string, List<string>> dimDomArcs, Dictionary<string, string> dimLabels, List<string> dimHrefs, ref List<string> domainTags, ref Dictionary<string, List<string>> allPlcValues, bool singleDim, bool firstDim)
        {
            try
            {
                allPlcValues = new Dictionary<string, List<string>>();
                int length = 0;
                domainTags = new List<string>();
                List<string> noMemDoms = new List<string>();
                foreach (string strVal in dimHrefs)
                {
                    string dimFirst = strVal;

                    List<string> domVals = new List<string>();
                    List<string> memLabels = new List<string>();

                    // With singleDim true and firstDim false, as Create passes them, a dimension
                    // gets no member values here and is handled at the end as a member-less
                    // dimension. Otherwise its members from dimDomArcs become tags of the form
                    // hypercube, dimension, member joined by S_HycDimDom, with labels looked up in
                    // dimLabels.
                    if (singleDim && !firstDim)
                    {

                    }
                    else
                    {
                        List<string> objs = dimDomArcs[dimFirst];
                        foreach (string val in objs)
                        {
                            string memVal = val;
                            domVals.Add(hycName + DomainElement.S_HycDimDom + dimFirst + DomainElement.S_HycDimDom + memVal);
                            memLabels.Add(dimLabels[memVal]);
                        }
                    }
                    // After the first dimension, firstDim is always false, so with singleDim true
                    // only the first dimension can take the member branch.
                    firstDim = false;
                    if (memLabels.Count == 0)
                    {
                        noMemDoms.Add(dimFirst);
                    }
                    else
                    {
                        // Each entry of every earlier dimension's list gets memLabels.Count extra
                        // copies, one more than the member count, to leave room for the blank
                        // member added below. Example: earlier [x, y] and members [p, q] give x,
                        // x, x, y, y, y. Domain tags are widened with the first list only, since
                        // assigned is cleared after it.
                        length = 0;

                        bool assigned = false;
                        if (domainTags.Count > 0) assigned = true;



                        foreach (string strKey in new List<string>(allPlcValues.Keys))
                        {
                            List<string> strLst = allPlcValues[strKey];
                            for (int i = 0; i < strLst.Count; i++)
                            {
                                for (int k = memLabels.Count; k > 0; k--)
                                {
                                    strLst.Insert(i, strLst[i]);

                                    if (assigned) domainTags.Insert(i, domainTags[i]);
                                }
                                i = i + memLabels.Count;
                            }
                            assigned = false;
                            length = strLst.Count;
                            allPlcValues[strKey] = strLst;
                        }

                        // A blank label with tag "0" is added only when earlier dimensions exist.
                        // The member list is then repeated to the earlier length: [p, q, ""]
                        // repeated twice matches six rows.
                        if (length > 0)
                        {


                            memLabels.Add("");//Outside of Member of Dimension, but within dimlist
                            domVals.Add("0");

                            int val3 = length / memLabels.Count;

                            List<string> memLabelslst = new List<string>();
                            foreach (string str in memLabels)
                            {
                                string strD = str;
                                memLabelslst.Add(strD);
                            }
                            List<string> domVallst = new List<string>();
                            foreach (string str in domVals)
                            {
                                string strD = str;
                                domVallst.Add(strD);
                            }
                            for (; val3 > 1; val3--)
                            {
                                memLabels.AddRange(memLabelslst);
                                if (domVals.Count > 0)
                                {
                                    domVals.AddRange(domVallst);
                                }
                            }
                        }

                        length = memLabels.Count;

                        allPlcValues.Add(dimFirst, memLabels);


                        // The first dimension's tags become domainTags directly. Each later
                        // dimension appends its tag at the same index, joined by S_DimCom, which
                        // needs both lists to be the same length after the expansion above.
                        if (domVals.Count > 0)
                        {
                            if (domainTags.Count == 0) domainTags = domVals;
                            else
                            {
                                List<string> temp = domainTags;
                                for (int i = 0; i < temp.Count; i++)
                                {
                                    temp[i] = (temp[i] + DomainElement.S_DimCom + domVals[i]);
                                }
                                domainTags = temp;
                            }
                        }

                    }
                }

                // With more than two dimensions, rows where an empty member is followed by a real
                // member in a later dimension are removed from the tags and from every label list
                // at the same index. The index and length are stepped back so the next row is not
                // skipped.
                if (dimHrefs.Count > 2)
                {
                    for (int i = 0; i < domainTags.Count; i++)
                    {
                        List<DomainElement> lstDomain = DomainElement.GetDomainList(domainTags[i]);
                        bool reqNewCol = false;
                        bool firstMemberWasNull = false;
                        for (int x = 1/* no need to check first item which is always a hypercube*/; x < lstDomain.Count; x++)
                        {
                            if (lstDomain[x].IsDomainElementEmpty())
                            {
                                //Means - it has a dimension but no member
                                firstMemberWasNull = true;
                                continue;
                            }
                            else if (firstMemberWasNull && !lstDomain[x].IsDomainElementEmpty())
                            {
                                //Since we had a dimension that had no members in the list of domains (lstDomain) and we got the next set of members
                                //in the list of domains
                                reqNewCol = true;//So we need to create new column
                                break;
                            }
                        }
                        if (reqNewCol)
                        {
                            domainTags.RemoveAt(i);
                            List<string> objs = new List<string>(allPlcValues.Keys);
                            for (int x = 0; x < objs.Count; x++)
                            {
                                List<string> memObj = allPlcValues[objs[x]];
                                memObj.RemoveAt(i);
                                allPlcValues[objs[x]] = memObj;
                            }
                            length--;
                            i--;
                        }

                    }
                }

                // Each member-less dimension gets as many blank labels as the current row count,
                // at least one. Its position in dimHrefs becomes the place where "0" is inserted
                // into every tag.
                foreach (string str in noMemDoms)
                {
                    int count = 0;
                    foreach (string val in dimHrefs)
                    {
                        string dimFirst = val;
                        if (str == dimFirst)
                        {
                            //Add empty as much as there are systems
                            if (length == 0) length = 1;
                            allPlcValues.Add(dimFirst, new List<string>());
                            for (int i = length; i > 0; i--)
                            {
                                allPlcValues[dimFirst].Add("");
                            }
                            break;
                        }
                        count++;
                    }


                    // With no tags yet, a single "0" stands for this dimension. Otherwise every
                    // tag is split on S_DimCom, given "0" at the dimension's position and joined
                    // again.
                    if (domainTags.Count == 0) domainTags.Add("0");
                    else
                    {
                        List<string> split = new List<string>(Regex.Split(domainTags[0], DomainElement.S_DimCom));
                        for (int i = 0; i < domainTags.Count; i++)
                        {
                            split = new List<string>(Regex.Split(domainTags[i], DomainElement.S_DimCom));
                            split.Insert(count, "0");
                            domainTags[i] = string.Join(DomainElement.S_DimCom, split.ToArray());
                        }
                    }
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Returns the selected sheet listed just before sheetName in GenerateTemplate.selsheet.
        /// Example: a list [A, B, C] gives B for C and an empty string for A. When sheetName is not
        /// in the list, the last entry is returned, and an empty list gives an empty string.
        /// </summary>
        public string GetAfterSheet(string sheetName)
        {
            string aftSheet = "";
            List<string> selctedSheets = new List<string>();
            SheetTables st = SheetTables.GetTableXml(CommonData.GetPath("Tablexml"));
            SheetTablesSheet templateSheet = new List<SheetTablesSheet>(st.Items).Find(p => p.SheetName == sheetName);
            
           
            foreach (string _sel in GenerateTemplate.selsheet)
            {
                if (_sel != sheetName ) {
                    aftSheet = _sel;
                }
                else
                {
                    break;
                }
            }

            return aftSheet;
        }
    }
}
