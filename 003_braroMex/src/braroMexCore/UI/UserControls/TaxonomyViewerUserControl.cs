using System;
using System.Collections.Generic;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.UI.Forms;
using TaxonomyLoader;

namespace braroMex.braroMexCore.UI.UserControls
{
    /// <summary>
    /// Shows the extended link roles of the loaded taxonomy and, for the role selected, its presentation, calculation and
    /// definition trees; double-clicking an element shows its details.
    /// The template generation selects a role here and reads its presentation tree (TaxVwSelect.GetTreeForExtendedLink).
    /// </summary>
    public partial class TaxonomyViewerUserControl : UserControl
    {
        private const string StandardLabelRole = "http://www.xbrl.org/2003/role/label";

        public TaxonomyViewerUserControl()
        {
            InitializeComponent();
            if (TaxonomyManaging._DTS != null)
            {
                TaxonomyManaging txm = new TaxonomyManaging();
                List<TaxonomyManaging.ExtendedLink> links = txm.GetExtendedLinks("");
                cmbxPrsLink.DisplayMember = "Title";
                cmbxPrsLink.DataSource = links;
                // the first role is shown, so that the role in the box and the trees below always agree
                cmbxPrsLink.SelectedIndex = links.Count > 0 ? 0 : -1;
            }
        }

        #region Methods

        private static void ShowTree(TreeView view, TreeNode tree)
        {
            view.BeginUpdate();
            view.Nodes.Clear();
            if (tree != null)
            {
                foreach (TreeNode node in tree.Nodes)
                {
                    view.Nodes.Add((TreeNode)node.Clone());
                }
                view.ExpandAll();
                if (view.Nodes.Count > 0)
                    view.Nodes[0].EnsureVisible();
            }
            view.EndUpdate();
        }

        #endregion

        #region Events

        private void cmbxPrsLink_SelectedIndexChanged(object sender, EventArgs e)
        {
            TaxonomyManaging.ExtendedLink link = cmbxPrsLink.SelectedItem as TaxonomyManaging.ExtendedLink;
            if (link == null)
            {
                ShowTree(tvPresentation, null);
                ShowTree(tvCalculation, null);
                ShowTree(tvDefinition, null);
                return;
            }
            // a role need not have a link of each kind: the helper's trees are built only for the links the role has
            TaxonomyManaging txm = new TaxonomyManaging();
            TaxonomyHelper helper = new TaxonomyHelper();
            TreeNode tree = txm.GetPresentationArcs(link.RoleUri) != null ? helper.GetPresentationTree(link.RoleUri) : null;
            if (TaxVwSelect.FromTaxVwSelect)
            {
                TaxVwSelect.ReferenceTreeNode = tree;
            }
            ShowTree(tvPresentation, tree);
            ShowTree(tvCalculation, txm.GetCalculationArcs(link.RoleUri) != null ? helper.GetCalculationTree(link.RoleUri) : null);
            ShowTree(tvDefinition, txm.GetDefinitionArcs(link.RoleUri) != null ? helper.GetDefinitionTree(link.RoleUri) : null);
        }

        private void tvElement_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            PrimaryElement element = new PrimaryElement();
            if (e.Node.Tag is PresentationArc)
            {
                element.ElHref = (e.Node.Tag as PresentationArc).ToHref;
                element.LabelRole = (e.Node.Tag as PresentationArc).PreferredLabel;
            }
            else if (e.Node.Tag is CalculationArc)
            {
                element.ElHref = (e.Node.Tag as CalculationArc).ToHref;
                element.LabelRole = StandardLabelRole;
            }
            else if (e.Node.Tag is DefinitionArc)
            {
                element.ElHref = (e.Node.Tag as DefinitionArc).ToHref;
                element.LabelRole = StandardLabelRole;
            }
            else
                return;
            using (TaxonomyElementDetails details = new TaxonomyElementDetails(element, string.Empty))
            {
                details.ShowDialog(this);
            }
        }

        #endregion
    }
}
