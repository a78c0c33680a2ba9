namespace MileNor.Integrations.Core.Forms {
    partial class ImportDiagramFieldMarkersForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDiagramFieldMarkersForm));
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlFooter = new DevExpress.XtraEditors.PanelControl();
            this.chkRO = new DevExpress.XtraEditors.CheckButton();
            this.chkRI = new DevExpress.XtraEditors.CheckButton();
            this.chkRH = new DevExpress.XtraEditors.CheckButton();
            this.chk10 = new DevExpress.XtraEditors.CheckButton();
            this.chkLOS = new DevExpress.XtraEditors.CheckButton();
            this.chkLH = new DevExpress.XtraEditors.CheckButton();
            this.chkLI = new DevExpress.XtraEditors.CheckButton();
            this.chkLO = new DevExpress.XtraEditors.CheckButton();
            this.lblMousePosition = new DevExpress.XtraEditors.LabelControl();
            this.num10 = new DevExpress.XtraEditors.SpinEdit();
            this.numLOS = new DevExpress.XtraEditors.SpinEdit();
            this.numRO = new DevExpress.XtraEditors.SpinEdit();
            this.numRI = new DevExpress.XtraEditors.SpinEdit();
            this.numRH = new DevExpress.XtraEditors.SpinEdit();
            this.numLH = new DevExpress.XtraEditors.SpinEdit();
            this.numLI = new DevExpress.XtraEditors.SpinEdit();
            this.numLO = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.panelControlMainPadding = new DevExpress.XtraEditors.PanelControl();
            this.picBackground = new DevExpress.XtraEditors.PictureEdit();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).BeginInit();
            this.panelControlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num10.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLOS.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRO.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRI.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLI.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLO.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMainPadding)).BeginInit();
            this.panelControlMainPadding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBackground.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(486, 139);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(405, 139);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // panelControlFooter
            // 
            this.panelControlFooter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlFooter.Controls.Add(this.chkRO);
            this.panelControlFooter.Controls.Add(this.chkRI);
            this.panelControlFooter.Controls.Add(this.chkRH);
            this.panelControlFooter.Controls.Add(this.chk10);
            this.panelControlFooter.Controls.Add(this.chkLOS);
            this.panelControlFooter.Controls.Add(this.chkLH);
            this.panelControlFooter.Controls.Add(this.chkLI);
            this.panelControlFooter.Controls.Add(this.chkLO);
            this.panelControlFooter.Controls.Add(this.lblMousePosition);
            this.panelControlFooter.Controls.Add(this.num10);
            this.panelControlFooter.Controls.Add(this.numLOS);
            this.panelControlFooter.Controls.Add(this.numRO);
            this.panelControlFooter.Controls.Add(this.numRI);
            this.panelControlFooter.Controls.Add(this.numRH);
            this.panelControlFooter.Controls.Add(this.numLH);
            this.panelControlFooter.Controls.Add(this.numLI);
            this.panelControlFooter.Controls.Add(this.numLO);
            this.panelControlFooter.Controls.Add(this.labelControl10);
            this.panelControlFooter.Controls.Add(this.labelControl7);
            this.panelControlFooter.Controls.Add(this.labelControl8);
            this.panelControlFooter.Controls.Add(this.labelControl9);
            this.panelControlFooter.Controls.Add(this.labelControl6);
            this.panelControlFooter.Controls.Add(this.labelControl5);
            this.panelControlFooter.Controls.Add(this.labelControl4);
            this.panelControlFooter.Controls.Add(this.labelControl3);
            this.panelControlFooter.Controls.Add(this.labelControl2);
            this.panelControlFooter.Controls.Add(this.labelControl1);
            this.panelControlFooter.Controls.Add(this.btnOk);
            this.panelControlFooter.Controls.Add(this.btnCancel);
            this.panelControlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControlFooter.Location = new System.Drawing.Point(0, 291);
            this.panelControlFooter.Name = "panelControlFooter";
            this.panelControlFooter.Size = new System.Drawing.Size(573, 177);
            this.panelControlFooter.TabIndex = 2;
            // 
            // chkRO
            // 
            this.chkRO.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkRO.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.chkRO.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("chkRO.ImageOptions.SvgImage")));
            this.chkRO.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.chkRO.Location = new System.Drawing.Point(533, 97);
            this.chkRO.Name = "chkRO";
            this.chkRO.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.chkRO.Size = new System.Drawing.Size(28, 28);
            this.chkRO.TabIndex = 28;
            this.chkRO.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chkRI
            // 
            this.chkRI.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkRI.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.chkRI.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("chkRI.ImageOptions.SvgImage")));
            this.chkRI.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.chkRI.Location = new System.Drawing.Point(533, 62);
            this.chkRI.Name = "chkRI";
            this.chkRI.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.chkRI.Size = new System.Drawing.Size(28, 28);
            this.chkRI.TabIndex = 27;
            this.chkRI.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chkRH
            // 
            this.chkRH.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkRH.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.chkRH.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("chkRH.ImageOptions.SvgImage")));
            this.chkRH.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.chkRH.Location = new System.Drawing.Point(533, 28);
            this.chkRH.Name = "chkRH";
            this.chkRH.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.chkRH.Size = new System.Drawing.Size(28, 28);
            this.chkRH.TabIndex = 26;
            this.chkRH.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chk10
            // 
            this.chk10.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chk10.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.chk10.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("chk10.ImageOptions.SvgImage")));
            this.chk10.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.chk10.Location = new System.Drawing.Point(303, 101);
            this.chk10.Name = "chk10";
            this.chk10.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.chk10.Size = new System.Drawing.Size(28, 28);
            this.chk10.TabIndex = 25;
            this.chk10.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chkLOS
            // 
            this.chkLOS.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.chkLOS.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.chkLOS.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("chkLOS.ImageOptions.SvgImage")));
            this.chkLOS.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.chkLOS.Location = new System.Drawing.Point(303, 32);
            this.chkLOS.Name = "chkLOS";
            this.chkLOS.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.chkLOS.Size = new System.Drawing.Size(28, 28);
            this.chkLOS.TabIndex = 24;
            this.chkLOS.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chkLH
            // 
            this.chkLH.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.chkLH.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("chkLH.ImageOptions.SvgImage")));
            this.chkLH.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.chkLH.Location = new System.Drawing.Point(142, 97);
            this.chkLH.Name = "chkLH";
            this.chkLH.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.chkLH.Size = new System.Drawing.Size(28, 28);
            this.chkLH.TabIndex = 23;
            this.chkLH.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chkLI
            // 
            this.chkLI.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.chkLI.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("chkLI.ImageOptions.SvgImage")));
            this.chkLI.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.chkLI.Location = new System.Drawing.Point(142, 62);
            this.chkLI.Name = "chkLI";
            this.chkLI.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.chkLI.Size = new System.Drawing.Size(28, 28);
            this.chkLI.TabIndex = 22;
            this.chkLI.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // chkLO
            // 
            this.chkLO.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.chkLO.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("chkLO.ImageOptions.SvgImage")));
            this.chkLO.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.chkLO.Location = new System.Drawing.Point(142, 28);
            this.chkLO.Name = "chkLO";
            this.chkLO.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.chkLO.Size = new System.Drawing.Size(28, 28);
            this.chkLO.TabIndex = 21;
            this.chkLO.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // lblMousePosition
            // 
            this.lblMousePosition.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblMousePosition.Location = new System.Drawing.Point(9, 149);
            this.lblMousePosition.Name = "lblMousePosition";
            this.lblMousePosition.Size = new System.Drawing.Size(233, 19);
            this.lblMousePosition.TabIndex = 20;
            // 
            // num10
            // 
            this.num10.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.num10.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.bindingSource, "TenYards", true));
            this.num10.EditValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.num10.Location = new System.Drawing.Point(232, 101);
            this.num10.Name = "num10";
            this.num10.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.num10.Properties.IsFloatValue = false;
            this.num10.Properties.MaskSettings.Set("mask", "F0");
            this.num10.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.num10.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.num10.Properties.UseMaskAsDisplayFormat = true;
            this.num10.Size = new System.Drawing.Size(67, 20);
            this.num10.TabIndex = 19;
            this.num10.Tag = "Y";
            // 
            // numLOS
            // 
            this.numLOS.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.numLOS.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.bindingSource, "LineOfScrimmage", true));
            this.numLOS.EditValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numLOS.Location = new System.Drawing.Point(232, 32);
            this.numLOS.Name = "numLOS";
            this.numLOS.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.numLOS.Properties.IsFloatValue = false;
            this.numLOS.Properties.MaskSettings.Set("mask", "F0");
            this.numLOS.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numLOS.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numLOS.Properties.UseMaskAsDisplayFormat = true;
            this.numLOS.Size = new System.Drawing.Size(67, 20);
            this.numLOS.TabIndex = 18;
            this.numLOS.Tag = "Y";
            // 
            // numRO
            // 
            this.numRO.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numRO.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.bindingSource, "RightOutsideNumber", true));
            this.numRO.EditValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numRO.Location = new System.Drawing.Point(461, 97);
            this.numRO.Name = "numRO";
            this.numRO.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.numRO.Properties.IsFloatValue = false;
            this.numRO.Properties.MaskSettings.Set("mask", "F0");
            this.numRO.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numRO.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRO.Properties.UseMaskAsDisplayFormat = true;
            this.numRO.Size = new System.Drawing.Size(67, 20);
            this.numRO.TabIndex = 17;
            this.numRO.Tag = "X";
            // 
            // numRI
            // 
            this.numRI.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numRI.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.bindingSource, "RightInsideNumber", true));
            this.numRI.EditValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numRI.Location = new System.Drawing.Point(461, 62);
            this.numRI.Name = "numRI";
            this.numRI.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.numRI.Properties.IsFloatValue = false;
            this.numRI.Properties.MaskSettings.Set("mask", "F0");
            this.numRI.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numRI.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRI.Properties.UseMaskAsDisplayFormat = true;
            this.numRI.Size = new System.Drawing.Size(67, 20);
            this.numRI.TabIndex = 16;
            this.numRI.Tag = "X";
            // 
            // numRH
            // 
            this.numRH.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numRH.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.bindingSource, "RightHash", true));
            this.numRH.EditValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numRH.Location = new System.Drawing.Point(461, 28);
            this.numRH.Name = "numRH";
            this.numRH.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.numRH.Properties.IsFloatValue = false;
            this.numRH.Properties.MaskSettings.Set("mask", "F0");
            this.numRH.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numRH.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRH.Properties.UseMaskAsDisplayFormat = true;
            this.numRH.Size = new System.Drawing.Size(67, 20);
            this.numRH.TabIndex = 15;
            this.numRH.Tag = "X";
            // 
            // numLH
            // 
            this.numLH.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.bindingSource, "LeftHash", true));
            this.numLH.EditValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numLH.Location = new System.Drawing.Point(71, 97);
            this.numLH.Name = "numLH";
            this.numLH.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.numLH.Properties.IsFloatValue = false;
            this.numLH.Properties.MaskSettings.Set("mask", "F0");
            this.numLH.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numLH.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numLH.Properties.UseMaskAsDisplayFormat = true;
            this.numLH.Size = new System.Drawing.Size(67, 20);
            this.numLH.TabIndex = 14;
            this.numLH.Tag = "X";
            // 
            // numLI
            // 
            this.numLI.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.bindingSource, "LeftInsideNumber", true));
            this.numLI.EditValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numLI.Location = new System.Drawing.Point(71, 62);
            this.numLI.Name = "numLI";
            this.numLI.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.numLI.Properties.IsFloatValue = false;
            this.numLI.Properties.MaskSettings.Set("mask", "F0");
            this.numLI.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numLI.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numLI.Properties.UseMaskAsDisplayFormat = true;
            this.numLI.Size = new System.Drawing.Size(67, 20);
            this.numLI.TabIndex = 13;
            this.numLI.Tag = "X";
            // 
            // numLO
            // 
            this.numLO.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.bindingSource, "LeftOutsideNumber", true));
            this.numLO.EditValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numLO.Location = new System.Drawing.Point(71, 28);
            this.numLO.Name = "numLO";
            this.numLO.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.numLO.Properties.IsFloatValue = false;
            this.numLO.Properties.MaskSettings.Set("mask", "F0");
            this.numLO.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numLO.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numLO.Properties.UseMaskAsDisplayFormat = true;
            this.numLO.Size = new System.Drawing.Size(67, 20);
            this.numLO.TabIndex = 12;
            this.numLO.Tag = "X";
            // 
            // labelControl10
            // 
            this.labelControl10.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl10.Location = new System.Drawing.Point(259, 82);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(46, 13);
            this.labelControl10.TabIndex = 11;
            this.labelControl10.Text = "10 Yards:";
            // 
            // labelControl7
            // 
            this.labelControl7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl7.Location = new System.Drawing.Point(403, 35);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(28, 13);
            this.labelControl7.TabIndex = 10;
            this.labelControl7.Text = "Hash:";
            // 
            // labelControl8
            // 
            this.labelControl8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl8.Location = new System.Drawing.Point(403, 69);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(44, 13);
            this.labelControl8.TabIndex = 9;
            this.labelControl8.Text = "Inside #:";
            // 
            // labelControl9
            // 
            this.labelControl9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl9.Location = new System.Drawing.Point(403, 104);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(52, 13);
            this.labelControl9.TabIndex = 8;
            this.labelControl9.Text = "Outside #:";
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(13, 104);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(28, 13);
            this.labelControl6.TabIndex = 7;
            this.labelControl6.Text = "Hash:";
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(13, 69);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(44, 13);
            this.labelControl5.TabIndex = 6;
            this.labelControl5.Text = "Inside #:";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(13, 35);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(52, 13);
            this.labelControl4.TabIndex = 5;
            this.labelControl4.Text = "Outside #:";
            // 
            // labelControl3
            // 
            this.labelControl3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl3.Location = new System.Drawing.Point(403, 6);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(29, 13);
            this.labelControl3.TabIndex = 4;
            this.labelControl3.Text = "Right:";
            // 
            // labelControl2
            // 
            this.labelControl2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl2.Location = new System.Drawing.Point(237, 13);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(90, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "Line of Scrimmage:";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(13, 6);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(23, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Left:";
            // 
            // panelControlMainPadding
            // 
            this.panelControlMainPadding.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlMainPadding.Controls.Add(this.picBackground);
            this.panelControlMainPadding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlMainPadding.Location = new System.Drawing.Point(0, 0);
            this.panelControlMainPadding.Name = "panelControlMainPadding";
            this.panelControlMainPadding.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.panelControlMainPadding.Size = new System.Drawing.Size(573, 291);
            this.panelControlMainPadding.TabIndex = 3;
            // 
            // picBackground
            // 
            this.picBackground.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.picBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBackground.Location = new System.Drawing.Point(10, 0);
            this.picBackground.Name = "picBackground";
            this.picBackground.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.picBackground.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.picBackground.Size = new System.Drawing.Size(553, 291);
            this.picBackground.TabIndex = 0;
            this.picBackground.Click += new System.EventHandler(this.picBackground_Click);
            this.picBackground.MouseLeave += new System.EventHandler(this.picBackground_MouseLeave);
            this.picBackground.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picBackground_MouseMove);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(MileNor.Core.Models.BackgroundSettings);
            // 
            // ImportDiagramFieldMarkersForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(573, 468);
            this.Controls.Add(this.panelControlMainPadding);
            this.Controls.Add(this.panelControlFooter);
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ImportDiagramFieldMarkersForm.IconOptions.Image")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(575, 500);
            this.Name = "ImportDiagramFieldMarkersForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Set Field Background Markers";
            ((System.ComponentModel.ISupportInitialize)(this.panelControlFooter)).EndInit();
            this.panelControlFooter.ResumeLayout(false);
            this.panelControlFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num10.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLOS.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRO.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRI.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLI.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLO.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMainPadding)).EndInit();
            this.panelControlMainPadding.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBackground.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.PanelControl panelControlFooter;
        private DevExpress.XtraEditors.PanelControl panelControlMainPadding;
        private DevExpress.XtraEditors.PictureEdit picBackground;
        private System.Windows.Forms.BindingSource bindingSource;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SpinEdit numLO;
        private DevExpress.XtraEditors.SpinEdit numLH;
        private DevExpress.XtraEditors.SpinEdit numLI;
        private DevExpress.XtraEditors.SpinEdit num10;
        private DevExpress.XtraEditors.SpinEdit numLOS;
        private DevExpress.XtraEditors.SpinEdit numRO;
        private DevExpress.XtraEditors.SpinEdit numRI;
        private DevExpress.XtraEditors.SpinEdit numRH;
        private DevExpress.XtraEditors.LabelControl lblMousePosition;
        private DevExpress.XtraEditors.CheckButton chkLO;
        private DevExpress.XtraEditors.CheckButton chkLH;
        private DevExpress.XtraEditors.CheckButton chkLI;
        private DevExpress.XtraEditors.CheckButton chk10;
        private DevExpress.XtraEditors.CheckButton chkLOS;
        private DevExpress.XtraEditors.CheckButton chkRO;
        private DevExpress.XtraEditors.CheckButton chkRI;
        private DevExpress.XtraEditors.CheckButton chkRH;
    }
}
