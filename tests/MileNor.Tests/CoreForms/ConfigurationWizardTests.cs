/*
 * Drives the configuration wizard's pages inside a MultiViewControl on a shown form and checks two
 * routes through them. With the local Application host running, a refused activation must leave
 * the wizard on GetStartedPage and show a message. An install page that the licence does not cover
 * must be passed over on the way to the completion page. Each test first calls Start, which
 * registers unconfigured settings with a Dev Application host and puts the control on the form,
 * before the views are set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Forms;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Core.Pages;
using MileNor.PlayEditor.Services;
using MileNor.Servers;
using Xunit;

namespace MileNor.Tests.CoreForms
{
    /// <summary>The first-run and configuration wizard pages behind the licence check, whose server stand-in refuses.</summary>
    public class ConfigurationWizardTests
    {
        /// <summary>
        /// IsConfigured is false, so the add-in counts as not yet configured, which is the state
        /// the wizard pages run under.
        /// </summary>
        private sealed class Settings : AddInSettings
        {
            public override void Save() { }
            protected override Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets() => new Dictionary<string, List<JALRITECColumnSet>>();
            public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders) { }
            protected override bool IsConfigured => false;
        }

        /// <summary>The services as the Play Editor add-in's start registers them in PowerPoint.</summary>
        private static MultiViewControl Start(Form form)
        {
            var settings = new Settings();
            // The Application host is set to Dev before Registry.Start, so the services are
            // registered with that environment.
            settings.HostEnvironments["Application"] = "Dev";
            Registry.Start(settings);

            var multiView = new MultiViewControl { Dock = DockStyle.Fill };
            form.Controls.Add(multiView);
            // The form is shown so that the control's pages are created and their controls can be
            // found and clicked.
            form.Show();
            return multiView;
        }

        [Fact]
        public void RefusedActivationKeepsTheWizardOnTheActivationPage()
        {
            using (var server = new HostServer())
            using (var form = new Form())
            {
                server.Start("Application");
                var multiView = Start(form);
                // Each ViewDefinition names a page, gives a factory for it, and names the page to
                // move to next, so here GetStartedPage leads to ActivateSuccessPage.
                multiView.SetViews(new[]
                {
                    new ViewDefinition("GetStartedPage", () => new GetStartedPage(multiView), "ActivateSuccessPage"),
                    new ViewDefinition("ActivateSuccessPage", () => new ActivateSuccessPage(multiView)),
                });
                multiView.StartActivation();

                // StartActivation puts a page up at once, and the page's controls are then looked
                // up by name, searching nested controls too.
                Assert.True(multiView.TryGetActiveUserControl(out var page));
                Control Find(string name) => page.Controls.Find(name, true).Single();
                Find("txtEmail").Text = "coach@example.org";
                Find("txtKey").Text = "ABCD-1234";

                // The refusal is reported in a modal message: close it as the user would.
                void OnIdle(object sender, EventArgs e)
                {
                    // ToList copies the visible message forms first, because closing one changes
                    // Application.OpenForms while the loop runs.
                    foreach (var message in Application.OpenForms.OfType<MessageViewForm>().Where(f => f.Visible).ToList())
                        message.Close();
                }
                // The handler is hooked only around the click, whose modal message runs its own
                // loop and raises Idle. It is unhooked in finally so it cannot fire in later
                // tests.
                Application.Idle += OnIdle;
                try { ((SimpleButton)Find("btnActivate")).PerformClick(); }
                finally { Application.Idle -= OnIdle; }

                // After the refusal no licence is held, the wizard stays on its first page, and
                // lblMessage holds the reason.
                Assert.False(ServiceRegistry.LicensingService.IsLicensed);
                Assert.Equal("GetStartedPage", multiView.GetActiveView());
                Assert.NotEmpty(Find("lblMessage").Text);
            }
        }

        [Fact]
        public void AnInstallPageThatTheLicenceDoesNotCoverIsSkipped()
        {
            using (var form = new Form())
            {
                var multiView = Start(form);
                // The second argument names ActivateSuccessPage as the view the wizard starts
                // from.
                multiView.SetViews(new[]
                {
                    new ViewDefinition("ActivateSuccessPage", () => new ActivateSuccessPage(multiView), "TemplateInstall"),
                    // Templates need the Accel extension, which no licence holds here.
                    new ViewDefinition("TemplateInstall", () => new InstallPage(multiView, "Templates", "Template"), "ConfigurationCompletePage"),
                    new ViewDefinition("ConfigurationCompletePage", () => new ConfigurationCompletePage(multiView)),
                }, "ActivateSuccessPage");
                multiView.StartWizard();

                // SetOkView moves on from ActivateSuccessPage. TemplateInstall is the next view
                // but is skipped, so ConfigurationCompletePage becomes active.
                multiView.SetOkView();

                Assert.Equal("ConfigurationCompletePage", multiView.GetActiveView());
            }
        }
    }
}
