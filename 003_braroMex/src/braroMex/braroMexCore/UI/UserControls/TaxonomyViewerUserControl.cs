using System;
using System.Collections.Generic;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using TaxonomyLoader;

namespace braroMex.braroMexCore.UI.UserControls
{
    /// <summary>
    /// Shows the presentation links of the loaded taxonomy and the element tree of the one selected.
    /// The template generation selects a link here and reads its tree (TaxVwSelect.GetTreeForExtendedLink).
    /// </summary>
    public partial class TaxonomyViewerUserControl : UserControl
    {
        public TaxonomyViewerUserControl()
        {
            InitializeComponent();
            if (TaxonomyManaging._DTS != null)
            {
                TaxonomyManaging txm = new TaxonomyManaging();
                List<TaxonomyManaging.ExtendedLink> links = txm.GetExtendedLinks("");
                cmbxPrsLink.DisplayMember = "Title";
                cmbxPrsLink.DataSource = links;
                cmbxPrsLink.SelectedIndex = -1;
            }
        }

        #region Events

        private void cmbxPrsLink_SelectedIndexChanged(object sender, EventArgs e)
        {
            TaxonomyManaging.ExtendedLink link = cmbxPrsLink.SelectedItem as TaxonomyManaging.ExtendedLink;
            if (link == null)
                return;
            TreeNode tree = new TaxonomyHelper().GetPresentationTree(link.RoleUri);
            if (TaxVwSelect.FromTaxVwSelect)
            {
                TaxVwSelect.ReferenceTreeNode = tree;
            }
            tvPresentation.BeginUpdate();
            tvPresentation.Nodes.Clear();
            foreach (TreeNode node in tree.Nodes)
            {
                tvPresentation.Nodes.Add((TreeNode)node.Clone());
            }
            tvPresentation.EndUpdate();
        }

        #endregion
    }
}
