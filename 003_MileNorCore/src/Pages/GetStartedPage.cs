/*
 * Collects an email and licence key and passes them to the licensing service's Activate call, with
 * a wait panel shown while it runs. ViewActivated clears the last message and re-checks the button
 * state on each visit. The Activate button stays enabled only while both boxes hold non-blank
 * text. A thrown exception is reported through the message service and then handled like a
 * refusal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Controls;

namespace MileNor.Core.Pages
{
    /// <summary>
    /// Activation page of the first-run wizard. The account email and licence key go to
    /// LicensingService.Activate; only an activated licence moves the wizard on, a refused one
    /// keeps the page and says so.
    /// </summary>
    public class GetStartedPage : MultiViewPage
    {
        private readonly MultiViewControl _multiViewControl;
        private PageHeader pageHeader1;
        private LabelControl titleLabel;
        private LabelControl lblEmail;
        private TextEdit txtEmail;
        private LabelControl lblKey;
        private TextEdit txtKey;
        private LabelControl lblMessage;
        private SimpleButton btnActivate;
        private SimpleButton btnSupport;

        public GetStartedPage(MultiViewControl multiViewControl)
        {
            // The control is kept so a successful activation can move the wizard to its OK view; a
            // null one is refused here rather than at the click.
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            InitializeComponent();
            // Runs after InitializeComponent, since it styles the controls that method creates.
            ServiceRegistry.FontAndStyleService.SetFontAndStyle(Controls);
        }

        public override void ViewActivated()
        {
            pageHeader1.Reload();
            lblMessage.Text = string.Empty;
            // The Office account's email is only a suggestion; a typed email is kept.
            if (string.IsNullOrEmpty(txtEmail.Text) && ServiceRegistry.AddInEnvironment.TryGetUserEmail(out string email))
                txtEmail.Text = email;
            UpdateUI();
        }

        private void UpdateUI()
        {
            // Whitespace counts as empty: email "a@b" with key "   " leaves the button disabled.
            btnActivate.Enabled = !string.IsNullOrWhiteSpace(txtEmail.Text) && !string.IsNullOrWhiteSpace(txtKey.Text);
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            // Starts false so that an exception from Activate falls through to the refusal text
            // after the error is reported.
            bool activated = false;
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Activating your " + ServiceRegistry.AddInEnvironment.AppName + " License");
                activated = ServiceRegistry.LicensingService.Activate(txtEmail.Text, txtKey.Text);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Failed to activate the license.", ex);
            }
            finally
            {
                // In finally so the wait panel closes even when Activate throws.
                ServiceRegistry.WaitingService.Hide();
            }

            if (activated)
                _multiViewControl.SetOkView();
            else
                lblMessage.Text = "The license could not be activated. Check the email and license key, or contact support.";
        }

        private void btnSupport_Click(object sender, EventArgs e)
        {
            ServiceRegistry.WindowService.OpenSupportBrowser();
        }

        private void InitializeComponent()
        {
            pageHeader1 = new PageHeader();
            titleLabel = new LabelControl();
            lblEmail = new LabelControl();
            txtEmail = new TextEdit();
            lblKey = new LabelControl();
            txtKey = new TextEdit();
            lblMessage = new LabelControl();
            btnActivate = new SimpleButton();
            btnSupport = new SimpleButton();
            SuspendLayout();

            titleLabel.Appearance.Font = new Font("Tahoma", 20.25F, FontStyle.Bold);
            titleLabel.Appearance.Options.UseFont = true;
            titleLabel.Text = "GET STARTED";
            lblEmail.Text = "Email";
            lblKey.Text = "License Key";
            txtEmail.Name = "txtEmail";
            txtEmail.TextChanged += (s, e) => UpdateUI();
            txtKey.Name = "txtKey";
            txtKey.TextChanged += (s, e) => UpdateUI();
            lblMessage.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lblMessage.Name = "lblMessage";
            btnActivate.Name = "btnActivate";
            btnActivate.Text = "Activate";
            btnActivate.Click += btnActivate_Click;
            btnSupport.Name = "btnSupport";
            btnSupport.Text = "Contact Support";
            btnSupport.Click += btnSupport_Click;

            WizardMessagePage.LayOut(this, "GetStartedPage", null, pageHeader1, titleLabel, lblEmail, txtEmail, lblKey, txtKey, btnActivate, lblMessage, btnSupport);
            ResumeLayout(false);
        }
    }
}
