/*
 * Builds a page whose only content is a "Loading..." label in 12-point Tahoma that fills the whole
 * view; the constructor lays it out first and then keeps the multi-view control it was given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Controls;

namespace MileNor.Integrations.Core.Pages
{
    /// <summary>
    /// Default view of the integration pane: shown until the UI controller sets the view of the
    /// integration that was asked for.
    /// </summary>
    public class LoadingPage : MultiViewPage
    {
        readonly MultiViewControl _multiViewControl;
        LabelControl lblLoading;

        public LoadingPage(MultiViewControl multiViewControl)
        {
            InitializeComponent();

            _multiViewControl = multiViewControl;
        }

        private void InitializeComponent()
        {
            lblLoading = new LabelControl();
            SuspendLayout();

            lblLoading.Appearance.Font = new Font("Tahoma", 12F);
            lblLoading.Appearance.Options.UseFont = true;
            lblLoading.AutoSizeMode = LabelAutoSizeMode.None;
            lblLoading.Dock = DockStyle.Fill;
            lblLoading.Name = "lblLoading";
            lblLoading.Text = "Loading...";

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lblLoading);
            Name = "LoadingPage";
            Size = new Size(352, 696);
            ResumeLayout(false);
        }
    }
}
