using DevExpress.Services;
using Microsoft.Win32;
using MileNor.Core.Controls;
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Models;
using MileNor.Shared;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using CoreHelpers = MileNor.Core.Helpers;
using Message = System.Windows.Forms.Message;

namespace MileNor.Integrations.Core.Pages
{
    public partial class CutupGeneratorPage : MultiViewPage
    {
        #region [ Designer ]

        /// <summary>
        /// Toolbar icons are chosen by ImageIndex into svgImageCollection, so the order of its Add
        /// calls matters; for example, Generate uses 19 ("generate") and Upload Cutups uses 29
        /// ("folder-tree-upload"). Both bars dock into standalone dock controls, so each toolbar
        /// sits above its own split panel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CutupGeneratorPage));
            splitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            treeListHierarchy = new DevExpress.XtraTreeList.TreeList();
            treeListColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            svgImageCollection = new DevExpress.Utils.SvgImageCollection(components);
            standaloneBarDockControlProjects = new DevExpress.XtraBars.StandaloneBarDockControl();
            barManager = new DevExpress.XtraBars.BarManager(components);
            barMain = new DevExpress.XtraBars.Bar();
            barStaticItemPlayList = new DevExpress.XtraBars.BarStaticItem();
            barEditItemDefinition = new DevExpress.XtraBars.BarEditItem();
            repoDefinition = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            barButtonItemManageDefinitions = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemUploadCutupsDropDown = new DevExpress.XtraBars.BarButtonItem();
            popupMenuUpload = new DevExpress.XtraBars.PopupMenu(components);
            barButtonItemUploadCutups = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemViewCutupJobStatus = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemLogout = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemClose = new DevExpress.XtraBars.BarButtonItem();
            standaloneBarDockControl = new DevExpress.XtraBars.StandaloneBarDockControl();
            barProject = new DevExpress.XtraBars.Bar();
            barButtonItemManageProjects = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemGenerate = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            freqGridControl = new MileNor.Integrations.Core.Controls.CutupFrequencyGridControl();
            behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            svgImageFileTypes = new DevExpress.Utils.SvgImageCollection(components);
            ((System.ComponentModel.ISupportInitialize)(splitContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(splitContainer.Panel1)).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(splitContainer.Panel2)).BeginInit();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(treeListHierarchy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(svgImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repoDefinition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(popupMenuUpload)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(freqGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(behaviorManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(svgImageFileTypes)).BeginInit();
            SuspendLayout();
            // 
            // splitContainer
            // 
            splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer.Location = new System.Drawing.Point(0, 0);
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(treeListHierarchy);
            splitContainer.Panel1.Controls.Add(standaloneBarDockControlProjects);
            splitContainer.Panel1.Text = "Panel1";
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(freqGridControl);
            splitContainer.Panel2.Controls.Add(standaloneBarDockControl);
            splitContainer.Panel2.Text = "Panel2";
            splitContainer.ShowSplitGlyph = DevExpress.Utils.DefaultBoolean.True;
            splitContainer.Size = new System.Drawing.Size(980, 279);
            splitContainer.SplitterPosition = 333;
            splitContainer.TabIndex = 0;
            // 
            // treeListHierarchy
            // 
            treeListHierarchy.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { treeListColumnName });
            treeListHierarchy.Dock = System.Windows.Forms.DockStyle.Fill;
            treeListHierarchy.Location = new System.Drawing.Point(0, 32);
            treeListHierarchy.Name = "treeListHierarchy";
            treeListHierarchy.OptionsBehavior.Editable = false;
            treeListHierarchy.OptionsView.ShowColumns = false;
            treeListHierarchy.OptionsView.ShowHorzLines = false;
            treeListHierarchy.OptionsView.ShowIndicator = false;
            treeListHierarchy.OptionsView.ShowVertLines = false;
            treeListHierarchy.Size = new System.Drawing.Size(333, 247);
            treeListHierarchy.StateImageList = svgImageCollection;
            treeListHierarchy.TabIndex = 0;
            treeListHierarchy.BeforeExpand += treeListHierarchy_BeforeExpand;
            treeListHierarchy.BeforeCollapse += treeListHierarchy_BeforeCollapse;
            treeListHierarchy.FocusedNodeChanged += TreeListHierarchy_FocusedNodeChanged;
            // 
            // treeListColumnName
            // 
            treeListColumnName.Caption = "Name";
            treeListColumnName.FieldName = "Name";
            treeListColumnName.Name = "treeListColumnName";
            treeListColumnName.Visible = true;
            treeListColumnName.VisibleIndex = 0;
            // 
            // svgImageCollection
            // 
            svgImageCollection.Add("milenor-logo", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.milenor-logo"))));
            svgImageCollection.Add("folder", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.folder"))));
            svgImageCollection.Add("folder-open", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.folder-open"))));
            svgImageCollection.Add("list", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.list"))));
            svgImageCollection.Add("columns", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.columns"))));
            svgImageCollection.Add("activity-history", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.activity-history"))));
            svgImageCollection.Add("no-network", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.no-network"))));
            svgImageCollection.Add("presentation", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.presentation"))));
            svgImageCollection.Add("upload", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.upload"))));
            svgImageCollection.Add("export", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.export"))));
            svgImageCollection.Add("data-grid-add-all", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.data-grid-add-all"))));
            svgImageCollection.Add("data-grid-add-selected", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.data-grid-add-selected"))));
            svgImageCollection.Add("data-grid-arrow", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.data-grid-arrow"))));
            svgImageCollection.Add("microsoft-excel-2025", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.microsoft-excel-2025"))));
            svgImageCollection.Add("upload-playbook", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.upload-playbook"))));
            svgImageCollection.Add("form", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.form"))));
            svgImageCollection.Add("cloud-presentation-50", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.cloud-presentation-50"))));
            svgImageCollection.Add("group", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.group"))));
            svgImageCollection.Add("user", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.user"))));
            svgImageCollection.Add("generate", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.generate"))));
            svgImageCollection.Add("playlist", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.playlist"))));
            svgImageCollection.Add("project", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.project"))));
            svgImageCollection.Add("Catapult-64", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.Catapult-64"))));
            svgImageCollection.Add("lantatra-logo-64", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.lantatra-logo-64"))));
            svgImageCollection.Add("Hudl-64", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.Hudl-64"))));
            svgImageCollection.Add("QwikCut-64", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.QwikCut-64"))));
            svgImageCollection.Add("folder-blue", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.folder-blue"))));
            svgImageCollection.Add("folder-opened-blue", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.folder-opened-blue"))));
            svgImageCollection.Add("user-list", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.user-list"))));
            svgImageCollection.Add("folder-tree-upload", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.folder-tree-upload"))));
            // 
            // standaloneBarDockControlProjects
            // 
            standaloneBarDockControlProjects.AutoSize = true;
            standaloneBarDockControlProjects.CausesValidation = false;
            standaloneBarDockControlProjects.Dock = System.Windows.Forms.DockStyle.Top;
            standaloneBarDockControlProjects.Location = new System.Drawing.Point(0, 0);
            standaloneBarDockControlProjects.Manager = barManager;
            standaloneBarDockControlProjects.Name = "standaloneBarDockControlProjects";
            standaloneBarDockControlProjects.Size = new System.Drawing.Size(333, 32);
            standaloneBarDockControlProjects.Text = "standaloneBarDockControl1";
            // 
            // barManager
            // 
            barManager.AllowCustomization = false;
            barManager.AllowShowToolbarsPopup = false;
            barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { barMain, barProject });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.DockControls.Add(standaloneBarDockControl);
            barManager.DockControls.Add(standaloneBarDockControlProjects);
            barManager.Form = this;
            barManager.Images = svgImageCollection;
            barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { barButtonItemManageProjects, barEditItemDefinition, barButtonItemManageDefinitions, barButtonItemGenerate, barButtonItemClose, barStaticItemPlayList, barButtonItemUploadCutupsDropDown, barButtonItemUploadCutups, barButtonItemViewCutupJobStatus, barButtonItemLogout });
            barManager.MaxItemId = 12;
            barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repoDefinition });
            // 
            // barMain
            // 
            barMain.BarName = "CutupGeneratorToolbar";
            barMain.DockCol = 0;
            barMain.DockRow = 0;
            barMain.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            barMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barStaticItemPlayList), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, barEditItemDefinition, "", false, true, true, 159), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemManageDefinitions), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemUploadCutupsDropDown, true), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemClose) });
            barMain.OptionsBar.AllowQuickCustomization = false;
            barMain.OptionsBar.DisableClose = true;
            barMain.OptionsBar.DisableCustomization = true;
            barMain.OptionsBar.DrawDragBorder = false;
            barMain.OptionsBar.UseWholeRow = true;
            barMain.StandaloneBarDockControl = standaloneBarDockControl;
            barMain.Text = "Cutup Generator";
            // 
            // barStaticItemPlayList
            // 
            barStaticItemPlayList.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            barStaticItemPlayList.Caption = "No Play List Selected";
            barStaticItemPlayList.Id = 7;
            barStaticItemPlayList.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            barStaticItemPlayList.ItemAppearance.Normal.Options.UseFont = true;
            barStaticItemPlayList.Name = "barStaticItemPlayList";
            // 
            // barEditItemDefinition
            // 
            barEditItemDefinition.Caption = "Definition:";
            barEditItemDefinition.Edit = repoDefinition;
            barEditItemDefinition.EditWidth = 160;
            barEditItemDefinition.Id = 4;
            barEditItemDefinition.Name = "barEditItemDefinition";
            barEditItemDefinition.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            barEditItemDefinition.EditValueChanged += BarEditItemDefinition_EditValueChanged;
            // 
            // repoDefinition
            // 
            repoDefinition.Name = "repoDefinition";
            repoDefinition.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // barButtonItemManageDefinitions
            // 
            barButtonItemManageDefinitions.Caption = "Definitions...";
            barButtonItemManageDefinitions.Hint = "Edit cutup definitions";
            barButtonItemManageDefinitions.Id = 5;
            barButtonItemManageDefinitions.ImageOptions.ImageIndex = 20;
            barButtonItemManageDefinitions.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemManageDefinitions.Name = "barButtonItemManageDefinitions";
            barButtonItemManageDefinitions.ItemClick += BarButtonItemManageDefinitions_ItemClick;
            // 
            // barButtonItemUploadCutupsDropDown
            // 
            barButtonItemUploadCutupsDropDown.ActAsDropDown = true;
            barButtonItemUploadCutupsDropDown.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            barButtonItemUploadCutupsDropDown.Caption = "Upload";
            barButtonItemUploadCutupsDropDown.DropDownControl = popupMenuUpload;
            barButtonItemUploadCutupsDropDown.Id = 8;
            barButtonItemUploadCutupsDropDown.ImageOptions.ImageIndex = 0;
            barButtonItemUploadCutupsDropDown.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemUploadCutupsDropDown.Name = "barButtonItemUploadCutupsDropDown";
            barButtonItemUploadCutupsDropDown.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // popupMenuUpload
            // 
            popupMenuUpload.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemUploadCutups), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemViewCutupJobStatus), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemLogout, true) });
            popupMenuUpload.Manager = barManager;
            popupMenuUpload.Name = "popupMenuUpload";
            // 
            // barButtonItemUploadCutups
            // 
            barButtonItemUploadCutups.Caption = "Upload Cutups";
            barButtonItemUploadCutups.Id = 9;
            barButtonItemUploadCutups.ImageOptions.ImageIndex = 29;
            barButtonItemUploadCutups.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemUploadCutups.Name = "barButtonItemUploadCutups";
            barButtonItemUploadCutups.ItemClick += BarButtonItemUploadCutups_ItemClick;
            // 
            // barButtonItemViewCutupJobStatus
            // 
            barButtonItemViewCutupJobStatus.Caption = "View Cutup Job Status";
            barButtonItemViewCutupJobStatus.Id = 10;
            barButtonItemViewCutupJobStatus.ImageOptions.ImageIndex = 5;
            barButtonItemViewCutupJobStatus.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemViewCutupJobStatus.Name = "barButtonItemViewCutupJobStatus";
            barButtonItemViewCutupJobStatus.ItemClick += barButtonItemViewCutupJobStatus_ItemClick;
            // 
            // barButtonItemLogout
            // 
            barButtonItemLogout.Caption = "Logout";
            barButtonItemLogout.Id = 11;
            barButtonItemLogout.Name = "barButtonItemLogout";
            barButtonItemLogout.ItemClick += barButtonItemLogout_ItemClick;
            // 
            // barButtonItemClose
            // 
            barButtonItemClose.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemClose.Caption = "Close";
            barButtonItemClose.Id = 8;
            barButtonItemClose.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemClose.ImageOptions.SvgImage")));
            barButtonItemClose.Name = "barButtonItemClose";
            barButtonItemClose.ItemClick += BarButtonItemClose_ItemClick;
            // 
            // standaloneBarDockControl
            // 
            standaloneBarDockControl.AutoSize = true;
            standaloneBarDockControl.CausesValidation = false;
            standaloneBarDockControl.Dock = System.Windows.Forms.DockStyle.Top;
            standaloneBarDockControl.Location = new System.Drawing.Point(0, 0);
            standaloneBarDockControl.Manager = barManager;
            standaloneBarDockControl.Name = "standaloneBarDockControl";
            standaloneBarDockControl.Size = new System.Drawing.Size(637, 32);
            standaloneBarDockControl.Text = "standaloneBarDockControl";
            // 
            // barProject
            // 
            barProject.BarName = "Project";
            barProject.DockCol = 0;
            barProject.DockRow = 0;
            barProject.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            barProject.FloatLocation = new System.Drawing.Point(588, 154);
            barProject.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItemManageProjects), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemGenerate) });
            barProject.OptionsBar.AllowQuickCustomization = false;
            barProject.OptionsBar.DisableClose = true;
            barProject.OptionsBar.DisableCustomization = true;
            barProject.OptionsBar.DrawDragBorder = false;
            barProject.OptionsBar.UseWholeRow = true;
            barProject.StandaloneBarDockControl = standaloneBarDockControlProjects;
            barProject.Text = "Project";
            // 
            // barButtonItemManageProjects
            // 
            barButtonItemManageProjects.Caption = "No project selected";
            barButtonItemManageProjects.Hint = "Select project";
            barButtonItemManageProjects.Id = 1;
            barButtonItemManageProjects.ImageOptions.ImageIndex = 21;
            barButtonItemManageProjects.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemManageProjects.Name = "barButtonItemManageProjects";
            barButtonItemManageProjects.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            barButtonItemManageProjects.ItemClick += BarButtonItemManageProjects_ItemClick;
            // 
            // barButtonItemGenerate
            // 
            barButtonItemGenerate.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            barButtonItemGenerate.Caption = "Generate";
            barButtonItemGenerate.Hint = "Generate folders for selected cutup definition";
            barButtonItemGenerate.Id = 7;
            barButtonItemGenerate.ImageOptions.ImageIndex = 19;
            barButtonItemGenerate.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            barButtonItemGenerate.Name = "barButtonItemGenerate";
            barButtonItemGenerate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            barButtonItemGenerate.ItemClick += BarButtonItemGenerate_ItemClick;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager;
            barDockControlTop.Size = new System.Drawing.Size(980, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 279);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Size = new System.Drawing.Size(980, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Size = new System.Drawing.Size(0, 279);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(980, 0);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Size = new System.Drawing.Size(0, 279);
            // 
            // freqGridControl
            // 
            freqGridControl.AdHocRoots = null;
            freqGridControl.Cursor = System.Windows.Forms.Cursors.Default;
            freqGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            freqGridControl.FreqSortOnColumnClick = false;
            freqGridControl.IsAdHocPlaylist = false;
            freqGridControl.IsSortLocked = false;
            freqGridControl.Location = new System.Drawing.Point(0, 32);
            freqGridControl.MenuManager = barManager;
            freqGridControl.Name = "freqGridControl";
            freqGridControl.PlayLinks = null;
            freqGridControl.Size = new System.Drawing.Size(637, 247);
            freqGridControl.TabIndex = 1;
            // 
            // svgImageFileTypes
            // 
            svgImageFileTypes.Add("image", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.image"))));
            svgImageFileTypes.Add("microsoft-excel", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.microsoft-excel"))));
            svgImageFileTypes.Add("microsoft-powerpoint", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.microsoft-powerpoint"))));
            svgImageFileTypes.Add("microsoft-visio", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.microsoft-visio"))));
            svgImageFileTypes.Add("microsoft-word", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.microsoft-word"))));
            svgImageFileTypes.Add("blank", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.blank"))));
            svgImageFileTypes.Add("pdf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.pdf"))));
            svgImageFileTypes.Add("milenor-logo", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.milenor-logo"))));
            svgImageFileTypes.Add("library", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.library"))));
            svgImageFileTypes.Add("page", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.page"))));
            svgImageFileTypes.Add("pages", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageFileTypes.pages"))));
            // 
            // CutupGeneratorPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(splitContainer);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "CutupGeneratorPage";
            Size = new System.Drawing.Size(980, 279);
            ((System.ComponentModel.ISupportInitialize)(splitContainer.Panel1)).EndInit();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(splitContainer.Panel2)).EndInit();
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(splitContainer)).EndInit();
            splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(treeListHierarchy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(svgImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repoDefinition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(popupMenuUpload)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(freqGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(behaviorManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(svgImageFileTypes)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion [ Designer ]
    }
}
