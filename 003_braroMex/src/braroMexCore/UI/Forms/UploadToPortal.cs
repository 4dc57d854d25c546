/*
 * Takes the portal login, stores it in CommonData, runs the caller's instance generation, then
 * lets the user pick a zip and posts it to the portal's validation endpoint, showing the parsed
 * answer in NewValidationWindow. The choice between the test portal and the main portal depends on
 * the checkbox's visibility, which ToCheckShowUATPanelOrNot sets from the app settings.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using braroMex.IXVIVEL.Classes;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// Generates the instance and uploads its zip to the filing portal for validation (app settings MiriNiaPortalURL, and
    /// UATPortalURL for the test portal). The portal login is remembered (CommonData.UploadUsername / UploadEmail).
    /// </summary>
    public partial class UploadToPortal : Form
    {
        /// <summary>
        /// Called on every click of the upload button, before the file dialog opens.
        /// </summary>
        private readonly Action generateInstance;

        public UploadToPortal(Action generateInstance)
        {
            InitializeComponent();
            this.generateInstance = generateInstance;
            // The fields start with the login saved by the previous upload.
            txtUsername.Text = CommonData.UploadUsername;
            txtEmail.Text = CommonData.UploadEmail;
        }

        #region Methods

        /// <summary>
        /// The choice of the test (UAT) portal is offered only when a test portal is configured
        /// </summary>
        public void ToCheckShowUATPanelOrNot()
        {
            // btnUpload_Click reads this visibility: a hidden box sends the upload to the main
            // portal even if it is ticked.
            chkUat.Visible = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["UATPortalURL"]);
        }

        /// <summary>
        /// The machine's first IPv4 address
        /// </summary>
        public static string GetIPAddress()
        {
            try
            {
                // Only IPv4 addresses count, so a host with only IPv6 addresses gives an empty
                // string.
                IPAddress address = Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                return address == null ? string.Empty : address.ToString();
            }
            catch (SocketException)
            {
                // A failed host lookup gives an empty string instead of an exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// The physical address of the first network interface that is up
        /// </summary>
        public static string GetMACAddress()
        {
            // Loopback interfaces are skipped; the first match follows the order that
            // GetAllNetworkInterfaces returns.
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            return nic == null ? string.Empty : nic.GetPhysicalAddress().ToString();
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            // The login is saved before generation, so it is kept even if the user cancels the
            // dialog or the upload fails.
            CommonData.UploadUsername = txtUsername.Text;
            CommonData.UploadEmail = txtEmail.Text;
            generateInstance();

            OpenFileDialog dialog = new OpenFileDialog { Title = "Select the generated instance zip", Filter = "Zip folder(*.zip)|*.zip" };
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            // With UATPortalURL set and the box ticked, the test portal is used; otherwise
            // MiriNiaPortalURL is used.
            string portal = ConfigurationManager.AppSettings[chkUat.Visible && chkUat.Checked ? "UATPortalURL" : "MiriNiaPortalURL"];
            if (string.IsNullOrEmpty(portal))
            {
                MessageBox.Show("No filing portal is configured.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.QueryString.Add("userName", txtUsername.Text);
                    client.QueryString.Add("email", txtEmail.Text);
                    client.QueryString.Add(Constant.UploadPortal.PrepToolSPH, Constant.UploadPortal.PrepToolPH1);
                    // TrimEnd leaves exactly one slash between the base URL and the endpoint,
                    // whether or not the setting ends with a slash.
                    byte[] response = client.UploadFile(portal.TrimEnd('/') + "/" + Constant.UploadPortal.MultiUploadFileForValidation, dialog.FileName);
                    // The response bytes are decoded as UTF-8 before ReturnValidationResult parses
                    // them.
                    using (NewValidationWindow result = new NewValidationWindow(ReturnValidationResult.Read(System.Text.Encoding.UTF8.GetString(response))))
                    {
                        result.ShowDialog(this);
                    }
                }
                // The form closes only after the validation window is dismissed; on a WebException
                // it stays open so the upload can be tried again.
                this.Close();
            }
            catch (WebException ex)
            {
                MessageBox.Show("The upload failed: " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}
