/*
 * Shows a license validation failure with the validator's message and offers three actions. Retry
 * re-runs validation and either refreshes the message or returns to the default view. The other
 * two actions start key activation or open support. The MultiViewControl passed in is what the
 * page uses to navigate away.
 */
using MileNor.Core.Controls;
using System;

namespace MileNor.Core.Pages
{
    public partial class LicenseErrorPage : MultiViewPage
    {
        private MultiViewControl _multiViewControl;

        public LicenseErrorPage(MultiViewControl multiViewControl)
        {
            InitializeComponent();
            // A null control throws at construction, so the button handlers can use the field
            // without checks.
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            ServiceRegistry.FontAndStyleService.SetFontAndStyle(Controls);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The message is built at load rather than in the constructor, so it shows the
            // validation message current when the page appears.
            InitializeErrorMessage();
        }

        private void InitializeErrorMessage()
        {
            string message = "An Error occurred while validating your license: " + ServiceRegistry.LicensingService.ValidationMessage;
            txtErrorMessage.EditValue = message;
        }

        private void btnRetry_Click(object sender, EventArgs e)
        {
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Re-validating your " + ServiceRegistry.AddInEnvironment.AppName + " License");
                ServiceRegistry.LicensingService.ValidateLicense();
                // On failure the message is rebuilt from the new validation result; on success the
                // page hands control back to the default view.
                if (ServiceRegistry.LicensingService.HasError)
                {
                    InitializeErrorMessage();
                }
                else
                {
                    _multiViewControl.SetDefault();
                }
            }
            finally
            {
                // In finally, so the wait panel closes even if ValidateLicense throws.
                ServiceRegistry.WaitingService.Hide();
            }
        }

        private void btnNewKey_Click(object sender, EventArgs e)
        {
            _multiViewControl.StartActivation();
        }

        private void btnSupport_Click(object sender, EventArgs e)
        {
            ServiceRegistry.WindowService.OpenSupportBrowser();
        }
    }
}
