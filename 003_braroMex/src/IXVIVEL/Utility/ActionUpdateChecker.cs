using System;
using System.Configuration;
using System.Diagnostics;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// Tells the user whether a newer version of the add-in is published: the version AppConf announces (Version) against the
    /// add-in's own (app setting AppVersion), with the publisher's address to get it from
    /// </summary>
    public class ActionUpdateChecker
    {
        #region Methods

        public void CheckForUpdate()
        {
            Version installed, published;
            if (CommonData._APPCONFIG == null || !Version.TryParse(CommonData._APPCONFIG.Version, out published)
                || !Version.TryParse(ConfigurationManager.AppSettings["AppVersion"], out installed))
            {
                MessageBox.Show("The version of the add-in cannot be checked.", "braroMex", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (published <= installed)
            {
                MessageBox.Show("You have the latest version (" + installed + ").", "braroMex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBox.Show("Version " + published + " is available (you have " + installed + "). Open " + CommonData._APPCONFIG.PublisherUrl + "?",
                "braroMex", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes && !string.IsNullOrEmpty(CommonData._APPCONFIG.PublisherUrl))
                Process.Start(CommonData._APPCONFIG.PublisherUrl);
        }

        #endregion
    }
}
