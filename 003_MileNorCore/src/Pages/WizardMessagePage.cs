using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Controls;

namespace MileNor.Core.Pages
{
    /// <summary>
    /// A wizard page that shows a title and a message under the page header, and moves on to the
    /// wizard's next view with its one button (ActivateSuccessPage, ConfigurationCompletePage).
    /// </summary>
    public abstract class WizardMessagePage : MultiViewPage
    {
        private readonly MultiViewControl _multiViewControl;
        private TableLayoutPanel contentPanel;
        private PanelControl panelControl;
        private PageHeader pageHeader1;
        private LabelControl titleLabel;
        protected LabelControl lblMessage;
        private SimpleButton btnContinue;

        protected WizardMessagePage(MultiViewControl multiViewControl, string name, string title, string buttonText)
        {
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            InitializeComponent(name, title, buttonText);
            ServiceRegistry.FontAndStyleService.SetFontAndStyle(Controls);
        }

        public override void ViewActivated()
        {
            pageHeader1.Reload();
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            _multiViewControl.SetOkView();
        }

        private void InitializeComponent(string name, string title, string buttonText)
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
            titleLabel.Text = title;
            lblMessage.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lblMessage.Name = "lblMessage";
            btnContinue.Name = "btnContinue";
            btnContinue.Text = buttonText;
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
            Name = name;
            Size = new Size(352, 696);
            ResumeLayout(false);
        }
    }
}
