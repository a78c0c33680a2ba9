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

        /// <summary>
        /// Lays a wizard page out as its rows one under another, each as tall as it needs except
        /// fill (may be null), which takes the height left; the panel holding them fills the page.
        /// </summary>
        internal static void LayOut(MultiViewPage page, string name, Control fill, params Control[] rows)
        {
            var contentPanel = new TableLayoutPanel { ColumnCount = 1, Dock = DockStyle.Fill, Name = "contentPanel" };
            contentPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            foreach (Control control in rows)
            {
                control.Dock = DockStyle.Fill;
                control.Margin = new Padding(10, 5, 10, 5);
                contentPanel.RowStyles.Add(control == fill ? new RowStyle(SizeType.Percent, 100F) : new RowStyle(SizeType.AutoSize));
                contentPanel.Controls.Add(control);
            }
            contentPanel.RowCount = contentPanel.Controls.Count;

            var panelControl = new PanelControl { Dock = DockStyle.Fill, Name = "panelControl" };
            panelControl.Controls.Add(contentPanel);

            page.AutoScaleDimensions = new SizeF(6F, 13F);
            page.AutoScaleMode = AutoScaleMode.Font;
            page.Controls.Add(panelControl);
            page.Name = name;
            page.Size = new Size(352, 696);
        }

        private void InitializeComponent(string name, string title, string buttonText)
        {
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

            LayOut(this, name, null, pageHeader1, titleLabel, lblMessage, btnContinue);
            ResumeLayout(false);
        }
    }
}
