// Stands in for the outside "Advanced Taxonomy Editor" program: a plain read-only window over one taxonomy,
// loaded with the project's own TaxonomyLoader: its roles (ELRs) with their presentation trees, and a grid of elements.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TaxonomyLoader;

namespace TaxonomyEditor
{
    class EditorForm : Form
    {
        const string PresentationRef = "http://www.xbrl.org/2003/role/presentationLinkbaseRef";
        const string LabelRole = "http://www.xbrl.org/2003/role/label";

        readonly string entry;
        readonly TreeView roles = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells, BackgroundColor = SystemColors.Window
        };
        readonly Label status = new Label { Dock = DockStyle.Bottom, Height = 22, TextAlign = ContentAlignment.MiddleLeft };
        TaxonomyManaging tm;
        List<XsdElement> schemaElements = new List<XsdElement>();

        public EditorForm(string entry, string mode)
        {
            this.entry = entry;
            // "1" (the only value the add-in passes) is taken as view mode; every mode is shown read-only here.
            Text = Path.GetFileName(entry) + " - Taxonomy Editor (read-only)";
            Size = new Size(1200, 720);
            StartPosition = FormStartPosition.CenterScreen;
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(roles);
            split.Panel2.Controls.Add(grid);
            Controls.Add(split);
            Controls.Add(status);
            foreach (string col in new[] { "Name", "Label", "Type", "Period type", "Balance", "Substitution group", "Abstract" })
                grid.Columns.Add(col.Replace(" ", ""), col);
            roles.AfterSelect += (s, e) => ShowElementsOf(e.Node);
            Load += (s, e) => { split.SplitterDistance = 340; LoadTaxonomy(); };
        }

        void LoadTaxonomy()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                string folder = Path.GetDirectoryName(entry) + Path.DirectorySeparatorChar;
                new TaxonomyLoading(folder, null, null).LoadEntireTaxonomy(entry, true, true, false);
                tm = new TaxonomyManaging();
                schemaElements = tm.GetSchemaElements(Path.GetFileName(entry));
                if (schemaElements.Count == 0)
                    schemaElements = tm.GetSchemaElements(""); // an entry point without elements of its own: the whole DTS
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                MessageBox.Show(this, "The taxonomy could not be loaded:\n" + entry + "\n\n" + ex.Message, "Taxonomy Editor",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                status.Text = "Not loaded: " + entry;
                return;
            }
            Cursor = Cursors.Default;

            roles.BeginUpdate();
            TreeNode all = roles.Nodes.Add("All elements of " + Path.GetFileName(entry));
            List<TaxonomyManaging.ExtendedLink> links = tm.GetExtendedLinks(PresentationRef);
            links.Sort((a, b) => string.CompareOrdinal(a.Title, b.Title));
            foreach (TaxonomyManaging.ExtendedLink link in links)
            {
                TreeNode roleNode = roles.Nodes.Add(link.Title);
                roleNode.Tag = link.RoleUri;
                roleNode.ToolTipText = link.RoleUri;
                AddPresentation(roleNode, tm.GetPresentationArcs(link.RoleUri));
                roleNode.ExpandAll();
            }
            roles.EndUpdate();
            roles.ShowNodeToolTips = true;
            roles.SelectedNode = all;
            status.Text = "  " + entry + "   |   " + links.Count + " roles, " + schemaElements.Count + " elements   |   read-only view";
        }

        // The presentation tree of a role: each arc's target under its source, roots first.
        void AddPresentation(TreeNode roleNode, List<PresentationArc> arcs)
        {
            if (arcs == null) return;
            Dictionary<string, TreeNode> roots = new Dictionary<string, TreeNode>();
            foreach (PresentationArc arc in arcs)
            {
                TreeNode parent = roleNode;
                if (!string.IsNullOrEmpty(arc.FromHref))
                {
                    if (!roots.TryGetValue(arc.FromHref, out parent))
                    {
                        parent = ConceptNode(arc.FromHref, null);
                        roots.Add(arc.FromHref, parent);
                        roleNode.Nodes.Add(parent);
                    }
                }
                AddArc(parent, arc, 0);
            }
        }

        void AddArc(TreeNode parent, PresentationArc arc, int depth)
        {
            TreeNode node = ConceptNode(arc.ToHref, arc.PreferredLabel);
            parent.Nodes.Add(node);
            if (arc.Children == null || depth > 50) return;
            foreach (PresentationArc child in arc.Children)
                AddArc(node, child, depth + 1);
        }

        TreeNode ConceptNode(string href, string preferredLabel)
        {
            string label = LabelOf(href, string.IsNullOrEmpty(preferredLabel) ? LabelRole : preferredLabel);
            if (label == "" && !string.IsNullOrEmpty(preferredLabel)) label = LabelOf(href, LabelRole);
            TreeNode node = new TreeNode(label == "" ? href : label) { Tag = href, ToolTipText = href };
            return node;
        }

        // GetLabelValue answers the href itself when there is no label.
        string LabelOf(string href, string role)
        {
            string label = tm.GetLabelValue(href, role);
            return label == href ? "" : label;
        }

        void ShowElementsOf(TreeNode node)
        {
            List<XsdElement> elements = new List<XsdElement>();
            List<string> hrefs = new List<string>();
            if (node.Tag == null)
                elements = schemaElements;
            else if (node.Parent == null)
                CollectHrefs(node, hrefs); // a role: the elements of its presentation tree
            else
                hrefs.Add((string)node.Tag);
            foreach (string href in hrefs)
            {
                XsdElement el = tm.GetElementDetailByHref(href);
                if (el != null && !elements.Contains(el)) elements.Add(el);
            }
            grid.Rows.Clear();
            foreach (XsdElement el in elements)
            {
                string href = SchemaFileOf(el) + "#" + el.Id;
                grid.Rows.Add(el.Name, LabelOf(href, LabelRole), Prefixed(el.Type), el.PeriodType, el.Balance,
                    Prefixed(el.SubstitutionGroup), el.IsAbstract ? "true" : "false");
            }
        }

        // The loader keeps types and substitution groups as "namespace:name"; show the usual prefixes instead.
        static string Prefixed(string qname)
        {
            if (qname == null) return "";
            return qname.Replace("http://www.xbrl.org/2003/instance:", "xbrli:").Replace("http://xbrl.org/2005/xbrldt:", "xbrldt:");
        }

        static void CollectHrefs(TreeNode node, List<string> hrefs)
        {
            foreach (TreeNode child in node.Nodes)
            {
                if (child.Tag is string href && !hrefs.Contains(href)) hrefs.Add(href);
                CollectHrefs(child, hrefs);
            }
        }

        static string SchemaFileOf(XsdElement el)
        {
            foreach (XsdSchema xsd in TaxonomyManaging._DTS.XsdSchemas)
                if (xsd.Elements != null && xsd.Elements.Contains(el)) return xsd.FileName;
            return "";
        }
    }
}
