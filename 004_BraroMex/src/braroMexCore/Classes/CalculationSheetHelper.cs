using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// One child of a total in the calculation linkbase: the child (ElHref), its total (LabelRole) and the arc's weight
    /// </summary>
    internal class CalculationPart
    {
        public string ElHref = string.Empty;
        public string LabelRole = string.Empty;
        public double Multiplier = 1;
    }

    /// <summary>
    /// The summation-item arcs of a sheet's extended link, per layout of the sheet (the children the layout shows)
    /// </summary>
    internal class CalculationSheetHelper
    {
        #region Declarations

        private const string SummationItem = "http://www.xbrl.org/2003/arcrole/summation-item";
        private TaxonomyManaging txm = new TaxonomyManaging();

        /// <summary>
        /// The period-start label word (Constant's), for the callers that find this class first
        /// </summary>
        public static string PeriodStartWord
        {
            get { return braroMex.IXVIVEL.Classes.Constant.CalculationSheetHelper.PeriodStartWord; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Layout index -> the calculation children among the layout's line items, with their totals and weights
        /// </summary>
        public Dictionary<int, List<CalculationPart>> GetMultiplierForLayout(Worksheet ws)
        {
            Dictionary<int, List<CalculationPart>> parts = new Dictionary<int, List<CalculationPart>>();
            SheetDetails sheet = new SheetEditorBL().GetSheetDetails(ws.Name, true, true);
            // An empty dictionary comes back when the sheet has no details, no extended link or no
            // calculation arcs.
            if (sheet == null || string.IsNullOrEmpty(sheet.ExtendedLink) || txm.GetCalculationArcs(sheet.ExtendedLink) == null)
                return parts;
            // Only summation-item arcs count; other calculation arcs are dropped here.
            List<CalculationArc> arcs = txm.GetFlatCalculationArcs(sheet.ExtendedLink, false).Where(a => a.ArcRole == SummationItem).ToList();
            foreach (LayoutDetails lyt in sheet.Layouts)
            {
                List<CalculationPart> lytParts = new List<CalculationPart>();
                List<string> shown = lyt.ReadLayoutPrimaryElements(ws, lyt);
                // An arc is kept when its child is shown in the layout; its total need not be.
                // LabelRole receives the total's href.
                foreach (CalculationArc arc in arcs.Where(a => shown.Contains(a.ToHref)))
                    lytParts.Add(new CalculationPart { ElHref = arc.ToHref, LabelRole = arc.FromHref, Multiplier = arc.Weight });
                // Every layout gets an entry, which is empty when none of its line items is a
                // child. Layouts that share an index overwrite each other, so the last one wins.
                parts[lyt.LayoutIndex] = lytParts;
            }
            return parts;
        }

        #endregion
    }
}
