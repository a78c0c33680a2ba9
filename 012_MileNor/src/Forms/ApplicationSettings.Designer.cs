namespace MileNor.Forms
{
    using System;

    partial class ApplicationSettings
    {
        private System.Windows.Forms.GroupBox groupBoxPageTemplates;
        private System.Windows.Forms.Button btnTemplateLocation;
        private System.Windows.Forms.TextBox txtTemplateLocation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBoxPage;
        private System.Windows.Forms.CheckBox cbResetNumberingAllPages;
        private System.Windows.Forms.GroupBox groupBoxPlay;
        private System.Windows.Forms.CheckBox cbUseFilenameforTitle;
        private System.Windows.Forms.CheckBox cbDoNotResizeFont;
        private System.Windows.Forms.ComboBox cmbAlign;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnPlayLocation;
        private System.Windows.Forms.TextBox txtPlayLocation;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox cbUsePlayTitleStyle;
        private System.Windows.Forms.ComboBox cmbDefaultTemplate;
        private System.Windows.Forms.CheckBox cbUseDefaultTemplate;
        private System.Windows.Forms.GroupBox gbPerformance;
        private System.Windows.Forms.CheckBox cbEnablePerformance;
        private System.Windows.Forms.CheckBox cbSkipMarginResize;
        private System.Windows.Forms.CheckedListBox checkedListBoxStencils;
        private System.Windows.Forms.GroupBox gbStencils;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnVideosLocation;
        private System.Windows.Forms.TextBox txtVideosLocation;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnImagesLocation;
        private System.Windows.Forms.TextBox txtImagesLocation;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox cbPlayVideoFullScreen;
        private System.Windows.Forms.GroupBox gbPPTSettings;
        private System.Windows.Forms.Button C;
        private System.Windows.Forms.CheckBox cbAddBackGroundImage;
        private System.Windows.Forms.TextBox txtBackgroundImage;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.CheckBox cbLegacy;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbDrawingZOrder;
        private System.Windows.Forms.CheckBox cbxShowPreview;
        private System.Windows.Forms.GroupBox gbxThunderHubGateway;
        private System.Windows.Forms.CheckBox cbxPrefixHubImageNames;
        private System.Windows.Forms.CheckBox cbExcludeBackgroundImage;
        private System.Windows.Forms.GroupBox gbxVideoEditing;
        private System.Windows.Forms.CheckBox cbUseShellExecute;
        private System.Windows.Forms.CheckBox cbLogVideo;
        private System.Windows.Forms.CheckBox cbUseRemote;
        private System.Windows.Forms.CheckBox cbShowRefresh;
        private System.Windows.Forms.CheckBox cbEnsureLineStyle;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationSettings));
            this.groupBoxPageTemplates = new System.Windows.Forms.GroupBox();
            this.cmbDefaultTemplate = new System.Windows.Forms.ComboBox();
            this.cbUseDefaultTemplate = new System.Windows.Forms.CheckBox();
            this.btnTemplateLocation = new System.Windows.Forms.Button();
            this.txtTemplateLocation = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxPage = new System.Windows.Forms.GroupBox();
            this.cbResetNumberingAllPages = new System.Windows.Forms.CheckBox();
            this.groupBoxPlay = new System.Windows.Forms.GroupBox();
            this.cbxShowPreview = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbDrawingZOrder = new System.Windows.Forms.ComboBox();
            this.cbUsePlayTitleStyle = new System.Windows.Forms.CheckBox();
            this.btnPlayLocation = new System.Windows.Forms.Button();
            this.txtPlayLocation = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbAlign = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbDoNotResizeFont = new System.Windows.Forms.CheckBox();
            this.cbUseFilenameforTitle = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbPerformance = new System.Windows.Forms.GroupBox();
            this.cbShowRefresh = new System.Windows.Forms.CheckBox();
            this.cbLegacy = new System.Windows.Forms.CheckBox();
            this.cbSkipMarginResize = new System.Windows.Forms.CheckBox();
            this.cbEnablePerformance = new System.Windows.Forms.CheckBox();
            this.checkedListBoxStencils = new System.Windows.Forms.CheckedListBox();
            this.gbStencils = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbPlayVideoFullScreen = new System.Windows.Forms.CheckBox();
            this.btnVideosLocation = new System.Windows.Forms.Button();
            this.txtVideosLocation = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnImagesLocation = new System.Windows.Forms.Button();
            this.txtImagesLocation = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gbPPTSettings = new System.Windows.Forms.GroupBox();
            this.cbExcludeBackgroundImage = new System.Windows.Forms.CheckBox();
            this.C = new System.Windows.Forms.Button();
            this.cbAddBackGroundImage = new System.Windows.Forms.CheckBox();
            this.txtBackgroundImage = new System.Windows.Forms.TextBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.gbxThunderHubGateway = new System.Windows.Forms.GroupBox();
            this.cbxPrefixHubImageNames = new System.Windows.Forms.CheckBox();
            this.gbxVideoEditing = new System.Windows.Forms.GroupBox();
            this.cbUseRemote = new System.Windows.Forms.CheckBox();
            this.cbUseShellExecute = new System.Windows.Forms.CheckBox();
            this.cbLogVideo = new System.Windows.Forms.CheckBox();
            this.cbEnsureLineStyle = new System.Windows.Forms.CheckBox();
            this.groupBoxPageTemplates.SuspendLayout();
            this.groupBoxPage.SuspendLayout();
            this.groupBoxPlay.SuspendLayout();
            this.gbPerformance.SuspendLayout();
            this.gbStencils.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbPPTSettings.SuspendLayout();
            this.gbxThunderHubGateway.SuspendLayout();
            this.gbxVideoEditing.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxPageTemplates
            // 
            this.groupBoxPageTemplates.Controls.Add(this.cmbDefaultTemplate);
            this.groupBoxPageTemplates.Controls.Add(this.cbUseDefaultTemplate);
            this.groupBoxPageTemplates.Controls.Add(this.btnTemplateLocation);
            this.groupBoxPageTemplates.Controls.Add(this.txtTemplateLocation);
            this.groupBoxPageTemplates.Controls.Add(this.label1);
            this.groupBoxPageTemplates.Location = new System.Drawing.Point(12, 12);
            this.groupBoxPageTemplates.Name = "groupBoxPageTemplates";
            this.groupBoxPageTemplates.Size = new System.Drawing.Size(571, 73);
            this.groupBoxPageTemplates.TabIndex = 0;
            this.groupBoxPageTemplates.TabStop = false;
            this.groupBoxPageTemplates.Text = "Page Templates";
            // 
            // cmbDefaultTemplate
            // 
            this.cmbDefaultTemplate.FormattingEnabled = true;
            this.cmbDefaultTemplate.Location = new System.Drawing.Point(122, 42);
            this.cmbDefaultTemplate.Name = "cmbDefaultTemplate";
            this.cmbDefaultTemplate.Size = new System.Drawing.Size(404, 21);
            this.cmbDefaultTemplate.TabIndex = 4;
            this.cmbDefaultTemplate.SelectedIndexChanged += new System.EventHandler(this.cmbDefaultTemplate_SelectedIndexChanged);
            // 
            // cbUseDefaultTemplate
            // 
            this.cbUseDefaultTemplate.AutoSize = true;
            this.cbUseDefaultTemplate.Location = new System.Drawing.Point(9, 44);
            this.cbUseDefaultTemplate.Name = "cbUseDefaultTemplate";
            this.cbUseDefaultTemplate.Size = new System.Drawing.Size(107, 17);
            this.cbUseDefaultTemplate.TabIndex = 3;
            this.cbUseDefaultTemplate.Text = "Default Template";
            this.cbUseDefaultTemplate.UseVisualStyleBackColor = true;
            this.cbUseDefaultTemplate.CheckedChanged += new System.EventHandler(this.cbUseDefaultTemplate_CheckedChanged);
            // 
            // btnTemplateLocation
            // 
            this.btnTemplateLocation.Location = new System.Drawing.Point(532, 16);
            this.btnTemplateLocation.Name = "btnTemplateLocation";
            this.btnTemplateLocation.Size = new System.Drawing.Size(30, 23);
            this.btnTemplateLocation.TabIndex = 2;
            this.btnTemplateLocation.Text = "...";
            this.btnTemplateLocation.UseVisualStyleBackColor = true;
            this.btnTemplateLocation.Click += new System.EventHandler(this.btnTemplateLocation_Click);
            // 
            // txtTemplateLocation
            // 
            this.txtTemplateLocation.Location = new System.Drawing.Point(94, 18);
            this.txtTemplateLocation.Name = "txtTemplateLocation";
            this.txtTemplateLocation.Size = new System.Drawing.Size(432, 20);
            this.txtTemplateLocation.TabIndex = 1;
            this.txtTemplateLocation.TextChanged += new System.EventHandler(this.txtTemplateLocation_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Library Folder:";
            // 
            // groupBoxPage
            // 
            this.groupBoxPage.Controls.Add(this.cbResetNumberingAllPages);
            this.groupBoxPage.Location = new System.Drawing.Point(12, 91);
            this.groupBoxPage.Name = "groupBoxPage";
            this.groupBoxPage.Size = new System.Drawing.Size(571, 49);
            this.groupBoxPage.TabIndex = 1;
            this.groupBoxPage.TabStop = false;
            this.groupBoxPage.Text = "Page";
            // 
            // cbResetNumberingAllPages
            // 
            this.cbResetNumberingAllPages.AutoSize = true;
            this.cbResetNumberingAllPages.Location = new System.Drawing.Point(9, 21);
            this.cbResetNumberingAllPages.Name = "cbResetNumberingAllPages";
            this.cbResetNumberingAllPages.Size = new System.Drawing.Size(155, 17);
            this.cbResetNumberingAllPages.TabIndex = 0;
            this.cbResetNumberingAllPages.Text = "Reset Numbering All Pages";
            this.cbResetNumberingAllPages.UseVisualStyleBackColor = true;
            // 
            // groupBoxPlay
            // 
            this.groupBoxPlay.Controls.Add(this.cbxShowPreview);
            this.groupBoxPlay.Controls.Add(this.label6);
            this.groupBoxPlay.Controls.Add(this.cmbDrawingZOrder);
            this.groupBoxPlay.Controls.Add(this.cbUsePlayTitleStyle);
            this.groupBoxPlay.Controls.Add(this.btnPlayLocation);
            this.groupBoxPlay.Controls.Add(this.txtPlayLocation);
            this.groupBoxPlay.Controls.Add(this.label3);
            this.groupBoxPlay.Controls.Add(this.cmbAlign);
            this.groupBoxPlay.Controls.Add(this.label2);
            this.groupBoxPlay.Controls.Add(this.cbDoNotResizeFont);
            this.groupBoxPlay.Controls.Add(this.cbUseFilenameforTitle);
            this.groupBoxPlay.Location = new System.Drawing.Point(12, 146);
            this.groupBoxPlay.Name = "groupBoxPlay";
            this.groupBoxPlay.Size = new System.Drawing.Size(571, 100);
            this.groupBoxPlay.TabIndex = 2;
            this.groupBoxPlay.TabStop = false;
            this.groupBoxPlay.Text = "Drawing";
            // 
            // cbxShowPreview
            // 
            this.cbxShowPreview.AutoSize = true;
            this.cbxShowPreview.Location = new System.Drawing.Point(482, 72);
            this.cbxShowPreview.Name = "cbxShowPreview";
            this.cbxShowPreview.Size = new System.Drawing.Size(94, 17);
            this.cbxShowPreview.TabIndex = 10;
            this.cbxShowPreview.Text = "Show Preview";
            this.cbxShowPreview.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 73);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(117, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "Adjust Drawing Z-Order";
            // 
            // cmbDrawingZOrder
            // 
            this.cmbDrawingZOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDrawingZOrder.FormattingEnabled = true;
            this.cmbDrawingZOrder.Location = new System.Drawing.Point(129, 70);
            this.cmbDrawingZOrder.Name = "cmbDrawingZOrder";
            this.cmbDrawingZOrder.Size = new System.Drawing.Size(93, 21);
            this.cmbDrawingZOrder.TabIndex = 8;
            // 
            // cbUsePlayTitleStyle
            // 
            this.cbUsePlayTitleStyle.AutoSize = true;
            this.cbUsePlayTitleStyle.Location = new System.Drawing.Point(262, 21);
            this.cbUsePlayTitleStyle.Name = "cbUsePlayTitleStyle";
            this.cbUsePlayTitleStyle.Size = new System.Drawing.Size(136, 17);
            this.cbUsePlayTitleStyle.TabIndex = 6;
            this.cbUsePlayTitleStyle.Text = "Use Drawing Title Style";
            this.cbUsePlayTitleStyle.UseVisualStyleBackColor = true;
            // 
            // btnPlayLocation
            // 
            this.btnPlayLocation.Location = new System.Drawing.Point(532, 42);
            this.btnPlayLocation.Name = "btnPlayLocation";
            this.btnPlayLocation.Size = new System.Drawing.Size(30, 23);
            this.btnPlayLocation.TabIndex = 3;
            this.btnPlayLocation.Text = "...";
            this.btnPlayLocation.UseVisualStyleBackColor = true;
            this.btnPlayLocation.Click += new System.EventHandler(this.btnPlayLocation_Click);
            // 
            // txtPlayLocation
            // 
            this.txtPlayLocation.Location = new System.Drawing.Point(94, 44);
            this.txtPlayLocation.Name = "txtPlayLocation";
            this.txtPlayLocation.Size = new System.Drawing.Size(432, 20);
            this.txtPlayLocation.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(76, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Master Library:";
            // 
            // cmbAlign
            // 
            this.cmbAlign.FormattingEnabled = true;
            this.cmbAlign.Items.AddRange(new object[] {
            "Center",
            "Bottom",
            "Top",
            "Left",
            "Right",
            "No Resize"});
            this.cmbAlign.Location = new System.Drawing.Point(441, 19);
            this.cmbAlign.Name = "cmbAlign";
            this.cmbAlign.Size = new System.Drawing.Size(121, 21);
            this.cmbAlign.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(404, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Align:";
            // 
            // cbDoNotResizeFont
            // 
            this.cbDoNotResizeFont.AutoSize = true;
            this.cbDoNotResizeFont.Location = new System.Drawing.Point(137, 21);
            this.cbDoNotResizeFont.Name = "cbDoNotResizeFont";
            this.cbDoNotResizeFont.Size = new System.Drawing.Size(119, 17);
            this.cbDoNotResizeFont.TabIndex = 1;
            this.cbDoNotResizeFont.Text = "Do Not Resize Font";
            this.cbDoNotResizeFont.UseVisualStyleBackColor = true;
            // 
            // cbUseFilenameforTitle
            // 
            this.cbUseFilenameforTitle.AutoSize = true;
            this.cbUseFilenameforTitle.Location = new System.Drawing.Point(9, 21);
            this.cbUseFilenameforTitle.Name = "cbUseFilenameforTitle";
            this.cbUseFilenameforTitle.Size = new System.Drawing.Size(128, 17);
            this.cbUseFilenameforTitle.TabIndex = 0;
            this.cbUseFilenameforTitle.Text = "Use Filename for Title";
            this.cbUseFilenameforTitle.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(508, 595);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(427, 595);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gbPerformance
            // 
            this.gbPerformance.Controls.Add(this.cbEnsureLineStyle);
            this.gbPerformance.Controls.Add(this.cbShowRefresh);
            this.gbPerformance.Controls.Add(this.cbLegacy);
            this.gbPerformance.Controls.Add(this.cbSkipMarginResize);
            this.gbPerformance.Controls.Add(this.cbEnablePerformance);
            this.gbPerformance.Location = new System.Drawing.Point(12, 427);
            this.gbPerformance.Name = "gbPerformance";
            this.gbPerformance.Size = new System.Drawing.Size(570, 46);
            this.gbPerformance.TabIndex = 5;
            this.gbPerformance.TabStop = false;
            this.gbPerformance.Text = "Performance/Advanced Features";
            // 
            // cbShowRefresh
            // 
            this.cbShowRefresh.AutoSize = true;
            this.cbShowRefresh.Location = new System.Drawing.Point(197, 19);
            this.cbShowRefresh.Name = "cbShowRefresh";
            this.cbShowRefresh.Size = new System.Drawing.Size(93, 17);
            this.cbShowRefresh.TabIndex = 3;
            this.cbShowRefresh.Text = "Show Refresh";
            this.cbShowRefresh.UseVisualStyleBackColor = true;
            // 
            // cbLegacy
            // 
            this.cbLegacy.AutoSize = true;
            this.cbLegacy.Location = new System.Drawing.Point(402, 19);
            this.cbLegacy.Name = "cbLegacy";
            this.cbLegacy.Size = new System.Drawing.Size(159, 17);
            this.cbLegacy.TabIndex = 2;
            this.cbLegacy.Text = "Use Legacy Size Calcuation";
            this.cbLegacy.UseVisualStyleBackColor = true;
            // 
            // cbSkipMarginResize
            // 
            this.cbSkipMarginResize.AutoSize = true;
            this.cbSkipMarginResize.Location = new System.Drawing.Point(74, 19);
            this.cbSkipMarginResize.Name = "cbSkipMarginResize";
            this.cbSkipMarginResize.Size = new System.Drawing.Size(117, 17);
            this.cbSkipMarginResize.TabIndex = 1;
            this.cbSkipMarginResize.Text = "Skip Margin Resize";
            this.cbSkipMarginResize.UseVisualStyleBackColor = true;
            // 
            // cbEnablePerformance
            // 
            this.cbEnablePerformance.AutoSize = true;
            this.cbEnablePerformance.Location = new System.Drawing.Point(9, 19);
            this.cbEnablePerformance.Name = "cbEnablePerformance";
            this.cbEnablePerformance.Size = new System.Drawing.Size(59, 17);
            this.cbEnablePerformance.TabIndex = 0;
            this.cbEnablePerformance.Text = "Enable";
            this.cbEnablePerformance.UseVisualStyleBackColor = true;
            // 
            // checkedListBoxStencils
            // 
            this.checkedListBoxStencils.FormattingEnabled = true;
            this.checkedListBoxStencils.Location = new System.Drawing.Point(6, 19);
            this.checkedListBoxStencils.Name = "checkedListBoxStencils";
            this.checkedListBoxStencils.Size = new System.Drawing.Size(232, 109);
            this.checkedListBoxStencils.TabIndex = 6;
            // 
            // gbStencils
            // 
            this.gbStencils.Controls.Add(this.checkedListBoxStencils);
            this.gbStencils.Location = new System.Drawing.Point(12, 479);
            this.gbStencils.Name = "gbStencils";
            this.gbStencils.Size = new System.Drawing.Size(247, 139);
            this.gbStencils.TabIndex = 7;
            this.gbStencils.TabStop = false;
            this.gbStencils.Text = "Stencils to display when editing a drawing";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbPlayVideoFullScreen);
            this.groupBox1.Controls.Add(this.btnVideosLocation);
            this.groupBox1.Controls.Add(this.txtVideosLocation);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.btnImagesLocation);
            this.groupBox1.Controls.Add(this.txtImagesLocation);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(12, 252);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(571, 92);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Media Folders";
            // 
            // cbPlayVideoFullScreen
            // 
            this.cbPlayVideoFullScreen.AutoSize = true;
            this.cbPlayVideoFullScreen.Location = new System.Drawing.Point(10, 70);
            this.cbPlayVideoFullScreen.Name = "cbPlayVideoFullScreen";
            this.cbPlayVideoFullScreen.Size = new System.Drawing.Size(132, 17);
            this.cbPlayVideoFullScreen.TabIndex = 11;
            this.cbPlayVideoFullScreen.Text = "Play Video Full Screen";
            this.cbPlayVideoFullScreen.UseVisualStyleBackColor = true;
            // 
            // btnVideosLocation
            // 
            this.btnVideosLocation.Location = new System.Drawing.Point(532, 43);
            this.btnVideosLocation.Name = "btnVideosLocation";
            this.btnVideosLocation.Size = new System.Drawing.Size(30, 23);
            this.btnVideosLocation.TabIndex = 10;
            this.btnVideosLocation.Text = "...";
            this.btnVideosLocation.UseVisualStyleBackColor = true;
            this.btnVideosLocation.Click += new System.EventHandler(this.btnVideosLocation_Click);
            // 
            // txtVideosLocation
            // 
            this.txtVideosLocation.Location = new System.Drawing.Point(94, 45);
            this.txtVideosLocation.Name = "txtVideosLocation";
            this.txtVideosLocation.Size = new System.Drawing.Size(432, 20);
            this.txtVideosLocation.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 48);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Videos Folder:";
            // 
            // btnImagesLocation
            // 
            this.btnImagesLocation.Location = new System.Drawing.Point(532, 17);
            this.btnImagesLocation.Name = "btnImagesLocation";
            this.btnImagesLocation.Size = new System.Drawing.Size(30, 23);
            this.btnImagesLocation.TabIndex = 7;
            this.btnImagesLocation.Text = "...";
            this.btnImagesLocation.UseVisualStyleBackColor = true;
            this.btnImagesLocation.Click += new System.EventHandler(this.btnImagesLocation_Click);
            // 
            // txtImagesLocation
            // 
            this.txtImagesLocation.Location = new System.Drawing.Point(94, 19);
            this.txtImagesLocation.Name = "txtImagesLocation";
            this.txtImagesLocation.Size = new System.Drawing.Size(432, 20);
            this.txtImagesLocation.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Images Folder:";
            // 
            // gbPPTSettings
            // 
            this.gbPPTSettings.Controls.Add(this.cbExcludeBackgroundImage);
            this.gbPPTSettings.Controls.Add(this.C);
            this.gbPPTSettings.Controls.Add(this.cbAddBackGroundImage);
            this.gbPPTSettings.Controls.Add(this.txtBackgroundImage);
            this.gbPPTSettings.Location = new System.Drawing.Point(12, 350);
            this.gbPPTSettings.Name = "gbPPTSettings";
            this.gbPPTSettings.Size = new System.Drawing.Size(571, 71);
            this.gbPPTSettings.TabIndex = 9;
            this.gbPPTSettings.TabStop = false;
            this.gbPPTSettings.Text = "PowerPoint Settings";
            // 
            // cbExcludeBackgroundImage
            // 
            this.cbExcludeBackgroundImage.AutoSize = true;
            this.cbExcludeBackgroundImage.Location = new System.Drawing.Point(9, 19);
            this.cbExcludeBackgroundImage.Name = "cbExcludeBackgroundImage";
            this.cbExcludeBackgroundImage.Size = new System.Drawing.Size(157, 17);
            this.cbExcludeBackgroundImage.TabIndex = 7;
            this.cbExcludeBackgroundImage.Text = "Exclude Background Image";
            this.cbExcludeBackgroundImage.UseVisualStyleBackColor = true;
            this.cbExcludeBackgroundImage.CheckedChanged += new System.EventHandler(this.cbExcludeBackgroundImage_CheckedChanged);
            // 
            // C
            // 
            this.C.Location = new System.Drawing.Point(531, 38);
            this.C.Name = "C";
            this.C.Size = new System.Drawing.Size(30, 23);
            this.C.TabIndex = 6;
            this.C.Text = "...";
            this.C.UseVisualStyleBackColor = true;
            this.C.Click += new System.EventHandler(this.btnBackgroundImage_Click);
            // 
            // cbAddBackGroundImage
            // 
            this.cbAddBackGroundImage.AutoSize = true;
            this.cbAddBackGroundImage.Location = new System.Drawing.Point(9, 42);
            this.cbAddBackGroundImage.Name = "cbAddBackGroundImage";
            this.cbAddBackGroundImage.Size = new System.Drawing.Size(138, 17);
            this.cbAddBackGroundImage.TabIndex = 0;
            this.cbAddBackGroundImage.Text = "Add Background Image";
            this.cbAddBackGroundImage.UseVisualStyleBackColor = true;
            this.cbAddBackGroundImage.CheckedChanged += new System.EventHandler(this.cbAddBackGroundImage_CheckedChanged);
            // 
            // txtBackgroundImage
            // 
            this.txtBackgroundImage.Location = new System.Drawing.Point(153, 40);
            this.txtBackgroundImage.Name = "txtBackgroundImage";
            this.txtBackgroundImage.Size = new System.Drawing.Size(372, 20);
            this.txtBackgroundImage.TabIndex = 5;
            this.txtBackgroundImage.TextChanged += new System.EventHandler(this.txtBackgroundImage_TextChanged);
            // 
            // gbxThunderHubGateway
            // 
            this.gbxThunderHubGateway.Controls.Add(this.cbxPrefixHubImageNames);
            this.gbxThunderHubGateway.Location = new System.Drawing.Point(265, 535);
            this.gbxThunderHubGateway.Name = "gbxThunderHubGateway";
            this.gbxThunderHubGateway.Size = new System.Drawing.Size(173, 50);
            this.gbxThunderHubGateway.TabIndex = 10;
            this.gbxThunderHubGateway.TabStop = false;
            this.gbxThunderHubGateway.Text = "Thunder Hub Gateway";
            this.gbxThunderHubGateway.Visible = false;
            // 
            // cbxPrefixHubImageNames
            // 
            this.cbxPrefixHubImageNames.AutoSize = true;
            this.cbxPrefixHubImageNames.Location = new System.Drawing.Point(6, 19);
            this.cbxPrefixHubImageNames.Name = "cbxPrefixHubImageNames";
            this.cbxPrefixHubImageNames.Size = new System.Drawing.Size(154, 17);
            this.cbxPrefixHubImageNames.TabIndex = 0;
            this.cbxPrefixHubImageNames.Text = "Prefix Exported Slide Name";
            this.cbxPrefixHubImageNames.UseVisualStyleBackColor = true;
            // 
            // gbxVideoEditing
            // 
            this.gbxVideoEditing.Controls.Add(this.cbUseRemote);
            this.gbxVideoEditing.Controls.Add(this.cbUseShellExecute);
            this.gbxVideoEditing.Controls.Add(this.cbLogVideo);
            this.gbxVideoEditing.Location = new System.Drawing.Point(265, 479);
            this.gbxVideoEditing.Name = "gbxVideoEditing";
            this.gbxVideoEditing.Size = new System.Drawing.Size(317, 50);
            this.gbxVideoEditing.TabIndex = 31;
            this.gbxVideoEditing.TabStop = false;
            this.gbxVideoEditing.Text = "Video Editing";
            this.gbxVideoEditing.Visible = false;
            // 
            // cbUseRemote
            // 
            this.cbUseRemote.AutoSize = true;
            this.cbUseRemote.Location = new System.Drawing.Point(6, 19);
            this.cbUseRemote.Name = "cbUseRemote";
            this.cbUseRemote.Size = new System.Drawing.Size(85, 17);
            this.cbUseRemote.TabIndex = 2;
            this.cbUseRemote.Text = "Use Remote";
            this.cbUseRemote.UseVisualStyleBackColor = true;
            // 
            // cbUseShellExecute
            // 
            this.cbUseShellExecute.AutoSize = true;
            this.cbUseShellExecute.Location = new System.Drawing.Point(97, 19);
            this.cbUseShellExecute.Name = "cbUseShellExecute";
            this.cbUseShellExecute.Size = new System.Drawing.Size(113, 17);
            this.cbUseShellExecute.TabIndex = 1;
            this.cbUseShellExecute.Text = "Use Shell Execute";
            this.cbUseShellExecute.UseVisualStyleBackColor = true;
            // 
            // cbLogVideo
            // 
            this.cbLogVideo.AutoSize = true;
            this.cbLogVideo.Location = new System.Drawing.Point(216, 19);
            this.cbLogVideo.Name = "cbLogVideo";
            this.cbLogVideo.Size = new System.Drawing.Size(44, 17);
            this.cbLogVideo.TabIndex = 0;
            this.cbLogVideo.Text = "Log";
            this.cbLogVideo.UseVisualStyleBackColor = true;
            // 
            // cbEnsureLineStyle
            // 
            this.cbEnsureLineStyle.AutoSize = true;
            this.cbEnsureLineStyle.Location = new System.Drawing.Point(294, 19);
            this.cbEnsureLineStyle.Name = "cbEnsureLineStyle";
            this.cbEnsureLineStyle.Size = new System.Drawing.Size(102, 17);
            this.cbEnsureLineStyle.TabIndex = 4;
            this.cbEnsureLineStyle.Text = "Force Line Style";
            this.cbEnsureLineStyle.UseVisualStyleBackColor = true;
            // 
            // ApplicationSettings
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 628);
            this.Controls.Add(this.gbxVideoEditing);
            this.Controls.Add(this.gbxThunderHubGateway);
            this.Controls.Add(this.gbPPTSettings);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbStencils);
            this.Controls.Add(this.gbPerformance);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBoxPlay);
            this.Controls.Add(this.groupBoxPage);
            this.Controls.Add(this.groupBoxPageTemplates);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApplicationSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "JALRITEC Application Settings";
            this.groupBoxPageTemplates.ResumeLayout(false);
            this.groupBoxPageTemplates.PerformLayout();
            this.groupBoxPage.ResumeLayout(false);
            this.groupBoxPage.PerformLayout();
            this.groupBoxPlay.ResumeLayout(false);
            this.groupBoxPlay.PerformLayout();
            this.gbPerformance.ResumeLayout(false);
            this.gbPerformance.PerformLayout();
            this.gbStencils.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbPPTSettings.ResumeLayout(false);
            this.gbPPTSettings.PerformLayout();
            this.gbxThunderHubGateway.ResumeLayout(false);
            this.gbxThunderHubGateway.PerformLayout();
            this.gbxVideoEditing.ResumeLayout(false);
            this.gbxVideoEditing.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
