using MileNor.Core.Controls;

namespace MileNor.Core.Pages
{
    /// <summary>
    /// Last page of the configuration wizard: it says whether the libraries that the add-in needs
    /// are in place (IAddInSettings.IsConfigured) and moves on to the add-in's first page.
    /// </summary>
    public class ConfigurationCompletePage : WizardMessagePage
    {
        public ConfigurationCompletePage(MultiViewControl multiViewControl)
            : base(multiViewControl, "ConfigurationCompletePage", "CONFIGURATION COMPLETE", "Finish")
        {
        }

        public override void ViewActivated()
        {
            base.ViewActivated();
            // Read on each visit, since the install pages before this one change the settings.
            string appName = ServiceRegistry.AddInEnvironment.AppName;
            lblMessage.Text = ServiceRegistry.SettingsService.Default.IsConfigured
                ? $"{appName} is configured and ready to use."
                : $"{appName} still needs its libraries; it will ask for them again the next time it opens.";
        }
    }
}
