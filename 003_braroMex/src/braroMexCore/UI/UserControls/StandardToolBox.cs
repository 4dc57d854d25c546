using System;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.UI.Forms;

namespace braroMex.braroMexCore.UI.UserControls
{
    /// <summary>
    /// The toolbox of the actions pane: buttons for the add-in's main commands
    /// </summary>
    public partial class StandardToolBox : UserControl
    {
        #region Data members

        private static StandardToolBox instance;

        #endregion

        private StandardToolBox()
        {
            InitializeComponent();
        }

        #region Methods

        public static StandardToolBox GetStandardToolbox()
        {
            if (instance == null || instance.IsDisposed)
                instance = new StandardToolBox();
            return instance;
        }

        /// <summary>
        /// Runs a toolbox command: "XbrlToolBox" shows the toolbox in the actions pane; the others are its buttons; false for a command it does not know
        /// </summary>
        public bool ExecuteCommand(string command)
        {
            switch (command)
            {
                case "XbrlToolBox":
                    if (!CommonData._WORKBOOK.ActionsPane.Controls.Contains(this))
                    {
                        this.Dock = DockStyle.Top;
                        CommonData._WORKBOOK.ActionsPane.Controls.Add(this);
                    }
                    CommonData._WORKBOOK.ActionsPane.Visible = true;
                    CommonData._WORKBOOK.ActionsPane.Show();
                    break;
                case "SheetSelector":
                    new Startup().DoPackageStartup();
                    break;
                case "TaxonomyViewer":
                    new TaxonomyHelper().LoadTaxonomyViewer();
                    break;
                case "GenerateDocument":
                    GenerateInstance instToGenerate = new GenerateInstance(true);
                    new BackgroundForm(instToGenerate.CreateInstance, LngLbl.Get("Generating instance data")).RunBackgroundForm();
                    break;
                case "Legend":
                    new FrmLegend().Show();
                    break;
                default:
                    return false;
            }
            return true;
        }

        private void ToolButton_Click(object sender, EventArgs e)
        {
            ExecuteCommand(Convert.ToString(((Control)sender).Tag));
        }

        #endregion
    }
}
