using MileNor.Core.Controls;

namespace MileNor.Core.Pages
{
    /// <summary>
    /// Wizard page shown once the licence is activated: it shows the add-in's "SuccessMessage"
    /// text and moves on to the library installs.
    /// </summary>
    public class ActivateSuccessPage : WizardMessagePage
    {
        public ActivateSuccessPage(MultiViewControl multiViewControl)
            : base(multiViewControl, "ActivateSuccessPage", "SUCCESS!", "Continue")
        {
            if (ServiceRegistry.AddInEnvironment.TryGetText("SuccessMessage", out string message))
                lblMessage.Text = message;
            else
                lblMessage.Text = $"Your {ServiceRegistry.AddInEnvironment.AppName} license is activated.";
        }
    }
}
