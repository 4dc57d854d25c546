/*
 * Shows the add-in's description, version and publisher in the About dialog's labels, falling back
 * to a fixed name, the assembly version or an empty publisher when the settings lack them.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// About the add-in: its description, version and publisher (from AppConf and the add-in's settings)
    /// </summary>
    public partial class AboutiFile : Form
    {
        public AboutiFile()
        {
            // Must come first: the labels set below exist only once this creates them.
            InitializeComponent();
            // An AppVersion setting takes precedence over the executing assembly's own version
            // number.
            string version = ConfigurationManager.AppSettings["AppVersion"] ?? Assembly.GetExecutingAssembly().GetName().Version.ToString();
            lblProduct.Text = (CommonData._APPCONFIG != null && !string.IsNullOrEmpty(CommonData._APPCONFIG.AppDesc) ? CommonData._APPCONFIG.AppDesc : "braroMex");
            lblVersion.Text = "Version " + version;
            lblPublisher.Text = CommonData._APPCONFIG != null ? CommonData._APPCONFIG.PublisherUrl : string.Empty;
        }
    }
}
