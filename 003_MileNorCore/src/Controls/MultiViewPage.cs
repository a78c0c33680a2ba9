/*
 * Base class for hosted pages. Each virtual hook does nothing until overridden, and HandleKeyDown
 * reports keys as unhandled unless a subclass says otherwise.
 */
using DevExpress.XtraEditors;

namespace MileNor.Core.Controls
{
    public class MultiViewPage : XtraUserControl
    {
        private System.ComponentModel.IContainer components = null;

        public MultiViewPage()
        {
            InitializeComponent();
        }

        public virtual void Showing() {}
        public virtual void Reload() {}
        public virtual void ViewActivated() { }

        public virtual void SetParam<T>(T value) {}

        public virtual void Hiding() { }

        public virtual bool HandleKeyDown(int keyDown) { return false; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
