/*
 * Shows a read-only two-column grid of property and value rows for one taxonomy element. Both
 * constructors pass an href and a label role to FillDetails, which asks a new TaxonomyManaging for
 * the element's labels, schema attributes and reference. Every row goes through AddDetail, which
 * drops empty values. The domain-member constructor always uses the standard label role and adds a
 * Dimension row after the rest.
 */
using System;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using TaxonomyLoader;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// The XBRL details of the taxonomy element behind a line item (PrimaryElement) or a domain member (DomainElement):
    /// the cell's text, the element's labels, schema properties and its first reference
    /// </summary>
    public partial class TaxonomyElementDetails : Form
    {
        private const string StandardLabelRole = "http://www.xbrl.org/2003/role/label";

        public TaxonomyElementDetails(PrimaryElement pel, string cellValue)
        {
            InitializeComponent();
            // A line item brings its own label role, which FillDetails shows only when it differs
            // from the standard role.
            FillDetails(pel.ElHref, pel.LabelRole, cellValue);
        }

        public TaxonomyElementDetails(DomainElement del, string cellValue)
        {
            InitializeComponent();
            FillDetails(del.DomHref, StandardLabelRole, cellValue);
            // The Dimension row lands after the reference because FillDetails has already filled
            // the grid; a member without a DimHref gets no such row.
            if (!string.IsNullOrEmpty(del.DimHref))
                AddDetail("Dimension", new TaxonomyManaging().GetLabelValue(del.DimHref, StandardLabelRole));
        }

        #region Methods

        private void FillDetails(string href, string labelRole, string cellValue)
        {
            TaxonomyManaging taxonomy = new TaxonomyManaging();
            AddDetail("Cell text", cellValue);
            AddDetail("Href", href);
            // Without an href there is nothing to look up, so the grid keeps at most the cell text
            // row, since AddDetail also skips the empty Href.
            if (string.IsNullOrEmpty(href))
                return;
            AddDetail("Standard label", taxonomy.GetLabelValue(href, StandardLabelRole));
            // A role equal to the standard role skips both rows, so the same label is not shown
            // twice.
            if (!string.IsNullOrEmpty(labelRole) && labelRole != StandardLabelRole)
            {
                AddDetail("Label role", labelRole);
                AddDetail("Label", taxonomy.GetLabelValue(href, labelRole));
            }
            XsdElement element = taxonomy.GetElementDetailByHref(href);
            if (element != null)
            {
                AddDetail("Name", element.Name);
                AddDetail("Id", element.Id);
                AddDetail("Type", element.Type);
                AddDetail("Substitution group", element.SubstitutionGroup);
                AddDetail("Period type", element.PeriodType);
                AddDetail("Balance", element.Balance);
                // Booleans always give "True" or "False", so these two rows appear whenever the
                // element is found, unlike string rows, which vanish when empty.
                AddDetail("Abstract", element.IsAbstract.ToString());
                AddDetail("Nillable", element.Nillable.ToString());
                AddDetail("Typed domain", element.TypedDomainRef);
            }
            ReferenceNode reference = taxonomy.GetReferenceDetailByHref(href);
            if (reference != null)
            {
                // Trim removes only the spaces left at the ends by empty first or last parts; when
                // every part is empty the text is empty and AddDetail adds no row.
                AddDetail("Reference", string.Join(" ", new[] { reference.Publisher, reference.Name, reference.Number, reference.IssueDate,
                    reference.Chapter, reference.Section, reference.Paragraph }).Trim());
            }
        }

        private void AddDetail(string property, string value)
        {
            if (!string.IsNullOrEmpty(value))
                dgDetails.Rows.Add(property, value);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
