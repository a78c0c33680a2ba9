using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Controls;

namespace MileNor.Core.Pages
{
    /// <summary>
    /// Wizard page shown once the licence is activated: it shows the add-in's "SuccessMessage"
    /// text and moves on to the library installs.
    /// </summary>
    public class ActivateSuccessPage : MultiViewPage
    {
        private readonly MultiViewControl _multiViewControl;
        private TableLayoutPanel contentPanel;
        private PanelControl panelControl;
        private PageHeader pageHeader1;
        private LabelControl titleLabel;
        private LabelControl lblMessage;
        private SimpleButton btnContinue;

        public ActivateSuccessPage(MultiViewControl multiViewControl)
        {
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            InitializeComponent();
            ServiceRegistry.FontAndStyleService.SetFontAndStyle(Controls);

            if (ServiceRegistry.AddInEnvironment.TryGetText("SuccessMessage", out string message))
                lblMessage.Text = message;
            else
                lblMessage.Text = $"Your {ServiceRegistry.AddInEnvironment.AppName} license is activated.";
        }

        public override void ViewActivated()
        {
            pageHeader1.Reload();
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            _multiViewControl.SetOkView();
        }

        private void InitializeComponent()
        {
            contentPanel = new TableLayoutPanel();
            panelControl = new PanelControl();
            pageHeader1 = new PageHeader();
            titleLabel = new LabelControl();
            lblMessage = new LabelControl();
            btnContinue = new SimpleButton();
            SuspendLayout();

            titleLabel.Appearance.Font = new Font("Tahoma", 20.25F, FontStyle.Bold);
            titleLabel.Appearance.Options.UseFont = true;
            titleLabel.Text = "SUCCESS!";
            lblMessage.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lblMessage.Name = "lblMessage";
            btnContinue.Name = "btnContinue";
            btnContinue.Text = "Continue";
            btnContinue.Click += btnContinue_Click;

            contentPanel.ColumnCount = 1;
            contentPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            contentPanel.Dock = DockStyle.Fill;
            contentPanel.Name = "contentPanel";
            foreach (Control control in new Control[] { pageHeader1, titleLabel, lblMessage, btnContinue })
            {
                control.Dock = DockStyle.Fill;
                control.Margin = new Padding(10, 5, 10, 5);
                contentPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                contentPanel.Controls.Add(control);
            }
            contentPanel.RowCount = contentPanel.Controls.Count;

            panelControl.Controls.Add(contentPanel);
            panelControl.Dock = DockStyle.Fill;
            panelControl.Name = "panelControl";

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelControl);
            Name = "ActivateSuccessPage";
            Size = new Size(352, 696);
            ResumeLayout(false);
        }
    }
}
