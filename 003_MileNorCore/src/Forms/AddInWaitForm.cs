/*
 * Shows a progress panel with a line animation while work runs. Description text goes to both the
 * base wait form and the panel. A SetMessage command is turned into a SetDescription call, so
 * callers can change the text through the command channel.
 */
using DevExpress.XtraWaitForm;
using MileNor.Core.Enums;

namespace MileNor.Core.Forms
{
    public class AddInWaitForm : WaitForm
    {
        public enum WaitFormCommand{ SetMessage };

        private ProgressPanel progressPanel;
        private System.ComponentModel.IContainer components = null;

        public AddInWaitForm()
        {
            InitializeComponent();
            ServiceRegistry.FontAndStyleService.SetFontAndStyle(this.Controls);
        }

        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            progressPanel.Description = description;
        }

        public override void ProcessCommand(System.Enum cmd, object arg)
        {
            base.ProcessCommand(cmd, arg);

            // cmd must be a WaitFormCommand, because the unboxing cast throws for any other enum
            // type. An arg that is not a string reaches SetDescription as null.
            if ((WaitFormCommand)cmd == WaitFormCommand.SetMessage)
            {
                SetDescription(arg as string);
            }
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.progressPanel = new ProgressPanel();
            this.SuspendLayout();
            // 
            // progressPanel
            // 
            this.progressPanel.AnimationSpeed = 6F;
            this.progressPanel.AnimationToTextDistance = 12;
            this.progressPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.progressPanel.Appearance.ForeColor = System.Drawing.Color.Black;
            this.progressPanel.Appearance.Options.UseBackColor = true;
            this.progressPanel.Appearance.Options.UseFont = true;
            this.progressPanel.Appearance.Options.UseForeColor = true;
            this.progressPanel.AppearanceDescription.Options.UseTextOptions = true;
            this.progressPanel.AppearanceDescription.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.progressPanel.BarAnimationElementThickness = 10;
            this.progressPanel.Caption = "Working";
            this.progressPanel.Location = new System.Drawing.Point(20, 1);
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Padding = new System.Windows.Forms.Padding(0, 0, 9, 0);
            this.progressPanel.Size = new System.Drawing.Size(280, 100);
            this.progressPanel.TabIndex = 0;
            this.progressPanel.WaitAnimationType = DevExpress.Utils.Animation.WaitingAnimatorType.Line;
            // 
            // AddInWaitForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(313, 100);
            this.Controls.Add(this.progressPanel);
            this.Name = "AddInWaitForm";
            this.Text = "AddInWaitForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
