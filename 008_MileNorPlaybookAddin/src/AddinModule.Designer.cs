using MileNor.Core;
namespace MileNor.Playbook.Addin
{
    [System.Runtime.InteropServices.Guid("362EE647-5D46-4D39-9F7C-8A309314FB64")]
    [System.Runtime.InteropServices.ProgId("MileNor.Playbook.Addin.AddinModule")]
    public class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        #region ADD-IN UICONTROLS DEFINITION
        private System.ComponentModel.IContainer components = null;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabHomePlaybook;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup1;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonTogglePanel;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonPlayEditor;
        private System.Windows.Forms.ImageList imageList;
        private AddinExpress.PP.ADXPowerPointTaskPanesManager adxPowerPointTaskPanesManager;
        private AddinExpress.MSO.ADXPowerPointAppEvents adxPowerPointAppEvents;
        private AddinExpress.MSO.ADXVisioAppEvents adxVisioAppEvents;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItemPlaybook;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItemPlayEditor;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabPlaybook;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupTemplates;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator1;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonAddTemplate;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonUpdateTemplate;
        private AddinExpress.MSO.ADXRibbonGallery adxRibbonGalleryTemplateLibrary;
        private AddinExpress.MSO.ADXRibbonGallery adxRibbonGallerySelectTemplate;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupDrawing;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonEditDrawing;
        private AddinExpress.MSO.ADXRibbonEditBox adxRibbonEditBoxStartNumber;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonSaveAs;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxSkipNumbering;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupDocument;
        private AddinExpress.MSO.ADXRibbonSplitButton adxRibbonSplitButtonRefresh;
        private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenuRefresh;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonSelectedDrawing;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonPageDrawings;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonDocumentDrawings;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator5;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupPage;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxResetNumbering;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxResetNumberingAllPages;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupUtilities;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonExport;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonConvertTemplate;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonMergeFiles;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonConvertToPowerPoint;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator6;
        private AddinExpress.MSO.ADXRibbonSplitButton adxRibbonSplitButtonFlipV;
        private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenuFlipVertical;
        private AddinExpress.MSO.ADXRibbonSplitButton adxRibbonSplitButtoFlipH;
        private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenuFlipHorizontal;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonSelectedDrawingFlipV;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonSelectedDrawingFlipH;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonPageDrawingsFlipV;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonPageDrawingsFlipH;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonDocumentDrawingsFlipV;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonDocumentDrawingsFlipH;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator3;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItemPlayData;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonDuplicate;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupQuickSettings;
        private AddinExpress.MSO.ADXRibbonCheckBox adxRibbonCheckBoxRemoveBackground;
        private AddinExpress.MSO.ADXRibbonSplitButton adxRibbonSplitButtonUtilities;
        private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenuUtilities;
        private AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem adxPowerPointTaskPanesCollectionItemIntegration;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupCatapult;
        private AddinExpress.MSO.ADXRibbonSplitButton adxRibbonSplitButtonCatapultReimport;
        private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenuCatapultReimport;
        private AddinExpress.MSO.ADXRibbonSplitButton adxRibbonSplitButtonCatapultRefreshData;
        private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenuCatapultRefreshData;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultReimportSelected;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultReimportPage;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultReimportDocument;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultRefreshDataSelected;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultRefreshDataPage;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCatapultRefreshDataDocument;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupPlaybook;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonAdvancedManager;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonAdvancedExport;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonExportToExcel;

        private bool _initDeferred = false;

        public AddinModule()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeComponent();
        }
        
        public override System.ComponentModel.IContainer GetContainer()
        {
            if (this.components == null)
                this.components = new System.ComponentModel.Container();
            return this.components;
        }
        
        [System.Runtime.InteropServices.ComRegisterFunction]
        public static void AddinRegister(System.Type t)
        {
            try
            {
                AddinExpress.MSO.ADXAddinModule.ADXRegister(t);
            }
            catch (System.Exception e)
            {
                MileNor.Core.Services.MessageService.LogMessageHandlingFailure(e);
            }
        }
        
        [System.Runtime.InteropServices.ComUnregisterFunction]
        public static void AddinUnregister(System.Type t)
        {
            AddinExpress.MSO.ADXAddinModule.ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }
        #endregion
        #region Add-in Express automatic code
        
        // Required by Add-in Express - do not modify
        // the methods within this region

        public static AddinModule CurrentInstance
        {
        	get
        	{
        		return AddinExpress.MSO.ADXAddinModule.CurrentInstance as AddinModule;
        	}
        }
        
        public Microsoft.Office.Interop.PowerPoint._Application PowerPointApp
        {
        	get
        	{
        		return HostApplication as Microsoft.Office.Interop.PowerPoint._Application;
        	}
        }
        
        public Microsoft.Office.Interop.Visio.Application VisioApp
        {
            get
            {
                return HostApplication as Microsoft.Office.Interop.Visio.Application;
            }
        }
        #endregion

        // UI handlers - HOST-SPECIFIC

        private bool IsProtectedView()
        {
            try
            {
                var app = this.PowerPointApp;
                if (app != null)
                {
                    return app.ProtectedViewWindows.Count > 0 && app.Windows.Count == 0;
                }
            }
            catch { }
            return false;
        }

        private bool IsHiddenVisioHost()
        {
            try
            {
                var app = this.VisioApp;
                return app != null && !app.Visible;
            }
            catch { return false; }
        }

        private void AddinModule_AddinInitialize(object sender, System.EventArgs e)
        {
            try
            {
                // Force-enable visual styles early so that any ADX-rendered panes
                // (ribbon, task panes) that initialize before WinForms form creation
                // still get themed chrome.
                System.Windows.Forms.Application.EnableVisualStyles();
            }
            catch (System.Exception ex)
            {
                if (ServiceRegistry.IsInitialized)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred during the MileNor Playbook Add-in initialization.", ex);
                }
                else
                {
                    MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex);
                }
            }
        }

        private void AddinModule_AddinStartupComplete(object sender, System.EventArgs e)
        {
            // In PowerPoint protected view or a hidden Visio host, defer
            // Initialize() + StartupComplete() until a window is opened or activated.
            if (this.IsProtectedView() || this.IsHiddenVisioHost())
            {
                _initDeferred = true;
                return;
            }

            Initialize();
            StartupComplete();
        }
        
        private void Initialize()
        {
            try
            {
            	switch(this.HostType) {
                    case AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint:
                        var powerPointCollectionItems = new System.Collections.Generic.Dictionary<string, AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem>
                        {
                            { "PlayBook", adxPowerPointTaskPanesCollectionItemPlaybook },
                            { "PlayEditor", adxPowerPointTaskPanesCollectionItemPlayEditor },
                            { "ScoutGrid", adxPowerPointTaskPanesCollectionItemPlayData },
                            { "IntegrationGrid", adxPowerPointTaskPanesCollectionItemIntegration },
                        };

                        var powerPointButtons = new System.Collections.Generic.Dictionary<string, AddinExpress.MSO.ADXRibbonButton>
                        {
                            { "PlayBook", adxRibbonButtonTogglePanel },
                            { "PlayEditor", adxRibbonButtonPlayEditor }
                        };

                		Startup.Initialize(this.PowerPointApp, powerPointCollectionItems, adxRibbonTabPlaybook, powerPointButtons);
                		break;
                    case AddinExpress.MSO.ADXOfficeHostApp.ohaVisio:
                        var visioCollectionItems = new System.Collections.Generic.Dictionary<string, MileNor.Core.Visio.VisioTaskPaneDefinition>()
                        {
                            { "PlayBook", new MileNor.Core.Visio.VisioTaskPaneDefinition(typeof(MileNor.Playbook.Addin.Taskpanes.PlaybookTaskPane), MileNor.Core.Visio.TaskPaneDock.JalritecDocked) },
                            { "PlayEditor", new MileNor.Core.Visio.VisioTaskPaneDefinition(typeof(MileNor.Playbook.Addin.Taskpanes.PlayEditorTaskPane), MileNor.Core.Visio.TaskPaneDock.VisioRight) },
                            { "ScoutGrid", new MileNor.Core.Visio.VisioTaskPaneDefinition(typeof(MileNor.Playbook.Addin.TaskPanes.PlayDataTaskPane), MileNor.Core.Visio.TaskPaneDock.VisioLeft) },
                            { "IntegrationGrid", new MileNor.Core.Visio.VisioTaskPaneDefinition(typeof(MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane), MileNor.Core.Visio.TaskPaneDock.VisioLeft) },
                        };

                        var visioButtons = new System.Collections.Generic.Dictionary<string, AddinExpress.MSO.ADXRibbonButton>()
                        {
                            { "PlayBook", adxRibbonButtonTogglePanel },
                            { "PlayEditor", adxRibbonButtonPlayEditor }
                        };

                        Startup.Initialize(this.VisioApp, visioCollectionItems, adxRibbonTabPlaybook, visioButtons);
                		break;
                }
                ServiceRegistry.ActivityService.AddActivity(ActivityType.Startup);
            }
            catch (System.Exception ex)
            {
                if (ServiceRegistry.IsInitialized)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred during the MileNor Playbook initialization.", ex);
                }
                else
                {
                    MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex);
                }
            }
        }

        private void StartupComplete()
        {
            try
            {
                Startup.StartupComplete();
            }
            catch (System.Exception ex)
            {
                if (ServiceRegistry.IsInitialized)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred during the MileNor Playbook Add-in startup completion.", ex);
                }
                else
                {
                    MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex);
                }
            }
        }

        private void AddinModule_OnError(AddinExpress.MSO.ADXErrorEventArgs e)
        {
            if (e.ADXError is System.Security.SecurityException || e.ADXError?.InnerException is System.Security.SecurityException)
            {
                // Suppress security errors.
                e.Handled = true;
                return;
            }

            // This is mostly for undefined or unhandled errors.
            if (ServiceRegistry.IsInitialized)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred in the MileNor Playbook Add-in.", e.ADXError);
            }
            else
            {
                MileNor.Core.Services.MessageService.LogMessageHandlingFailure(e.ADXError);
            }
            
            e.Handled = true;
        }

        private void AddinModule_AddinBeginShutdown(object sender, System.EventArgs e)
        {
            try
            {
                Startup.BeginShutdown();
            }
            catch (System.Exception ex)
            {
                if (ServiceRegistry.IsInitialized)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred during the MileNor Playbook Add-in shutdown process.", ex);
                }
                else
                {
                    MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex);
                }
            }
        }

        #region Ribbon Button Handlers

        private void adxRibbonButtonTogglePanel_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                uiController.TogglePlaybook();
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void adxRibbonButtonPlayEditor_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
            uiController.TogglePlayEditorPane();
        }

        private void adxRibbonGalleryTemplateLibrary_OnAction(object sender, AddinExpress.MSO.IRibbonControl Control, string selectedId, int selectedIndex)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                uiController.SelectedLibraryChanged(selectedIndex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void adxRibbonGallerySelectTemplate_OnAction(object sender, AddinExpress.MSO.IRibbonControl Control, string selectedId, int selectedIndex)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                uiController.SelectedTemplateChanged(selectedIndex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void adxRibbonButtonAddTemplate_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                playbookController.AddTemplate();
            }
            catch (System.Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while adding the template.", ex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void adxRibbonButtonUpdateTemplate_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                playbookController.UpdateTemplate();
            }
            catch (System.Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred while updating the template.", ex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void adxRibbonButtonEditDrawing_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.Edit();
                }
                catch (System.Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred while editing the drawing.", ex);
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonSaveAs_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.SaveAs();
                }
                catch (System.Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred while performing Save As for the drawing.", ex);
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonDuplicate_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.Duplicate();
                }
                catch (System.Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred while performing Duplicate for the drawing.", ex);
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonEditBoxStartNumber_OnChange(object sender, AddinExpress.MSO.IRibbonControl Control, string text)
        {
            if (ServiceRegistry.IsInitialized)
            {
                ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().SetStartNumber(text);
            }
        }

        private void adxRibbonCheckBoxSkipNumbering_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().SkipNumbering(pressed);
            }
        }

        private void adxRibbonCheckBoxResetNumbering_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().ResetNumbering(pressed);
            }
        }

        private void adxRibbonCheckBoxResetNumberingAllPages_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().ResetNumberingAllPages(pressed);
            }
        }

        private void adxRibbonSplitButtonRefresh_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                playbookController.Refresh();
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void adxRibbonButtonSelectedDrawing_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.Refresh();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonPageDrawings_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                playbookController.RefreshPage();
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void adxRibbonButtonDocumentDrawings_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                playbookController.RefreshDocument();
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }


        #endregion
        
        #region PowerPoint Event Handlers

        private void adxPowerPointAppEvents_PresentationOpen(object sender, object hostObj)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                    uiController.FileOpened(hostObj, ServiceRegistry.AddInEnvironment.OfficeApplication);
                    var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                    playEditorUIController.FileOpened(hostObj);
                }
                catch (System.Exception ex)
                {
                    if (ServiceRegistry.IsInitialized)
                    {
                        ServiceRegistry.MessageService.HandleException("An error occurred while opening the presentation.", ex);
                    }
                    else
                    {
                        MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex);
                    }
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxPowerPointAppEvents_PresentationBeforeSave(object sender, AddinExpress.MSO.ADXHostBeforeActionEventArgs e)
        {
            var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
            playEditorUIController.BeforeSave(e.HostObject);
        }

        private void adxPowerPointAppEvents_WindowSelectionChange(object sender, object hostObj)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                    uiController.SelectionChanged();
                    var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                    playEditorUIController.SelectionChanged();
                }
                catch (System.Exception ex)
                {
                    if (ServiceRegistry.IsInitialized)
                    {
                        ServiceRegistry.MessageService.HandleException("An error occurred while changing the selection.", ex);
                    }
                    else
                    {
                        MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex);
                    }
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonSplitButtonFlipV_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.FlipVertical();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonSelectedDrawingFlipV_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.FlipVertical();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonPageDrawingsFlipV_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.FlipPageVertical();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonDocumentDrawingsFlipV_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.FlipDocumentVertical();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonSplitButtonFlipH_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.FlipHorizontal();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonSelectedDrawingFlipH_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.FlipHorizontal();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonPageDrawingsFlipH_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.FlipPageHorizontal();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonDocumentDrawingsFlipH_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playbookController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookController>();
                    playbookController.FlipDocumentHorizontal();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxPowerPointAppEvents_SlideSelectionChanged(object sender, object hostObj)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                    playEditorUIController.SelectedSlideChanged();
                }
                catch (System.Exception ex)
                {
                    if (ServiceRegistry.IsInitialized)
                    {
                        ServiceRegistry.MessageService.HandleException("An error occurred while changing the selected slide.", ex);
                    }
                    else
                    {
                        MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex);
                    }
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxPowerPointAppEvents_PresentationClose(object sender, object hostObj)
        {
            try
            {
                var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                playEditorUIController.FileClosed(hostObj);
            }
            catch (System.Exception ex)
            {
                if (ServiceRegistry.IsInitialized)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred while closing the presentation.", ex);
                }
                else
                {
                    MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex);
                }
            }
        }

        private void adxVisioAppEvents_BeforeDocumentSave(object sender, object hostObj)
        {
            if (!ServiceRegistry.IsInitialized) return;
            var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
            playEditorUIController.BeforeSave(hostObj);
        }

        private void adxVisioAppEvents_BeforeDocumentClose(object sender, object hostObj)
        {
            if (!ServiceRegistry.IsInitialized) return;
            var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
            playEditorUIController.FileClosed(hostObj);
        }

        private void adxVisioAppEvents_DocumentOpened(object sender, object hostObj)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                    uiController.FileOpened(hostObj, ServiceRegistry.AddInEnvironment.OfficeApplication);
                    var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                    playEditorUIController.FileOpened(hostObj);
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxVisioAppEvents_DocumentCreated(object sender, object hostObj)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                    uiController.FileOpened(hostObj, ServiceRegistry.AddInEnvironment.OfficeApplication);
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxVisioAppEvents_SelectionChanged(object sender, object hostObj)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                    uiController.SelectionChanged();
                    var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                    playEditorUIController.SelectionChanged();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxVisioAppEvents_WindowTurnedToPage(object sender, object hostObj)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                    uiController.SelectionChanged();
                    var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                    playEditorUIController.SelectionChanged();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxVisioAppEvents_WindowOpened(object sender, object hostObj)
        {
            // Deferred init for a hidden Visio host: run Initialize() once the
            // host is visible.
            if (_initDeferred && !this.IsHiddenVisioHost())
            {
                _initDeferred = false;
                Initialize();
                StartupComplete();
            }

            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    if (ServiceRegistry.LicensingService.IsLicensed && !ServiceRegistry.LicensingService.HasError)
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                        uiController.WindowOpened(hostObj);
                        var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                        playEditorUIController.WindowOpened(hostObj);
                    }
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxPowerPointAppEvents_WindowActivate(object sender, object hostObj, object window)
        {
            // Deferred init for PowerPoint protected view: initialize once the view
            // is no longer protected.
            if (_initDeferred && !this.IsProtectedView())
            {
                _initDeferred = false;
                Initialize();
                StartupComplete();
            }

            System.Diagnostics.Debug.WriteLine("Window activated: " + window);
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    if (ServiceRegistry.LicensingService.IsLicensed && !ServiceRegistry.LicensingService.HasError)
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        var uiController = ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>();
                        uiController.WindowOpened(hostObj);
                        var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                        playEditorUIController.WindowOpened(hostObj);
                    }
                }
                catch (System.Exception ex)
                {
                    if (ServiceRegistry.IsInitialized)
                    {
                        ServiceRegistry.MessageService.HandleException("An error occurred while activating the window.", ex);
                    }
                    else
                    {
                        MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex);
                    }
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonCheckBoxRemoveBackground_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().RemoveBackground(pressed);
            }
        }

        private void adxRibbonButtonExport_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().ExportFile();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonConvertToPowerPoint_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().ConvertToPowerPoint();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonConvertTemplate_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().ConvertTemplate();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonMergeFiles_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().MergeFiles();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonCatapultReimportSelected_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized && ServiceRegistry.TryGet<MileNor.Integrations.Core.Interfaces.ICatapultController>(out var ctrl))
            {
                ctrl.Reimport();
            }
        }

        private void adxRibbonButtonCatapultReimportPage_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized && ServiceRegistry.TryGet<MileNor.Integrations.Core.Interfaces.ICatapultController>(out var ctrl))
            {
                ctrl.ReimportPage();
            }
        }

        private void adxRibbonButtonCatapultReimportDocument_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized && ServiceRegistry.TryGet<MileNor.Integrations.Core.Interfaces.ICatapultController>(out var ctrl))
            {
                ctrl.ReimportDocument();
            }
        }

        private void adxRibbonButtonCatapultRefreshDataSelected_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized && ServiceRegistry.TryGet<MileNor.Integrations.Core.Interfaces.ICatapultController>(out var ctrl))
            {
                ctrl.Refresh();
            }
        }

        private void adxRibbonButtonCatapultRefreshDataPage_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized && ServiceRegistry.TryGet<MileNor.Integrations.Core.Interfaces.ICatapultController>(out var ctrl))
            {
                ctrl.RefreshPage();
            }
        }

        private void adxRibbonButtonCatapultRefreshDataDocument_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized && ServiceRegistry.TryGet<MileNor.Integrations.Core.Interfaces.ICatapultController>(out var ctrl))
            {
                ctrl.RefreshDocument();
            }
        }

        private void adxVisioAppEvents_ViewChanged(object sender, object hostObj)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    var playEditorUIController = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                    playEditorUIController.SelectedSlideChanged();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }
        #endregion

        private void AddinModule_OnKeyDown(object sender, AddinExpress.MSO.ADXKeyDownEventArgs e)
        {
            if (e.Shift && e.Ctrl)
            {
                if (ServiceRegistry.IsInitialized)
                {
                    e.Handled = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>().OnKeyDown(e.VirtualKey, e.KeystrokeFlags);
                }
            }
        }

        #region Advanced Playbook Button Handlers

        private void adxRibbonButtonAdvancedManager_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().AdvancedManager();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonAdvancedExport_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().AdvancedExport();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void adxRibbonButtonExportToExcel_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ServiceRegistry.IsInitialized)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookUIController>().ExportToExcel();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        #endregion

        #region Component Designer generated code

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRibbonTabHomePlaybook = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonPlayEditor = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.adxRibbonButtonTogglePanel = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxPowerPointTaskPanesManager = new AddinExpress.PP.ADXPowerPointTaskPanesManager(this.components);
            this.adxPowerPointTaskPanesCollectionItemPlaybook = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxPowerPointTaskPanesCollectionItemPlayEditor = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxPowerPointTaskPanesCollectionItemPlayData = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxPowerPointTaskPanesCollectionItemIntegration = new AddinExpress.PP.ADXPowerPointTaskPanesCollectionItem(this.components);
            this.adxPowerPointAppEvents = new AddinExpress.MSO.ADXPowerPointAppEvents(this.components);
            this.adxVisioAppEvents = new AddinExpress.MSO.ADXVisioAppEvents(this.components);
            this.adxRibbonTabPlaybook = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupTemplates = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonGalleryTemplateLibrary = new AddinExpress.MSO.ADXRibbonGallery(this.components);
            this.adxRibbonGallerySelectTemplate = new AddinExpress.MSO.ADXRibbonGallery(this.components);
            this.adxRibbonSeparator1 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonButtonAddTemplate = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonUpdateTemplate = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupDrawing = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonEditDrawing = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonSaveAs = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonDuplicate = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupDocument = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonSplitButtonRefresh = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
            this.adxRibbonMenuRefresh = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButtonSelectedDrawing = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonPageDrawings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonDocumentDrawings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator5 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonSplitButtonFlipV = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
            this.adxRibbonMenuFlipVertical = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButtonSelectedDrawingFlipV = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonPageDrawingsFlipV = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonDocumentDrawingsFlipV = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSplitButtoFlipH = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
            this.adxRibbonMenuFlipHorizontal = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButtonSelectedDrawingFlipH = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonPageDrawingsFlipH = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonDocumentDrawingsFlipH = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupCatapult = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonSplitButtonCatapultReimport = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
            this.adxRibbonMenuCatapultReimport = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButtonCatapultReimportSelected = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonCatapultReimportPage = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonCatapultReimportDocument = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSplitButtonCatapultRefreshData = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
            this.adxRibbonMenuCatapultRefreshData = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButtonCatapultRefreshDataSelected = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonCatapultRefreshDataPage = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonCatapultRefreshDataDocument = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupPage = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonEditBoxStartNumber = new AddinExpress.MSO.ADXRibbonEditBox(this.components);
            this.adxRibbonSeparator3 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonCheckBoxSkipNumbering = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonCheckBoxResetNumbering = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonCheckBoxResetNumberingAllPages = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonGroupQuickSettings = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonCheckBoxRemoveBackground = new AddinExpress.MSO.ADXRibbonCheckBox(this.components);
            this.adxRibbonGroupUtilities = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonExport = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator6 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.adxRibbonSplitButtonUtilities = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
            this.adxRibbonMenuUtilities = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButtonConvertToPowerPoint = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonConvertTemplate = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonMergeFiles = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonExportToExcel = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupPlaybook = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonAdvancedManager = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonAdvancedExport = new AddinExpress.MSO.ADXRibbonButton(this.components);
            // 
            // adxRibbonTabHomePlaybook
            // 
            this.adxRibbonTabHomePlaybook.Caption = "MileNor Playbook";
            this.adxRibbonTabHomePlaybook.Controls.Add(this.adxRibbonGroup1);
            this.adxRibbonTabHomePlaybook.Id = "adxRibbonTab_7e36bd45ae9c4c61b17273f71f01fadb";
            this.adxRibbonTabHomePlaybook.IdMso = "TabHome";
            this.adxRibbonTabHomePlaybook.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonGroup1
            // 
            this.adxRibbonGroup1.Caption = "MileNor";
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButtonPlayEditor);
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButtonTogglePanel);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_cb70a438e0a44b78838bbf51580d7594";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonButtonPlayEditor
            // 
            this.adxRibbonButtonPlayEditor.Caption = "Play Editor";
            this.adxRibbonButtonPlayEditor.Id = "adxRibbonButton_d069fdccde4d46a6a195ffffc3e72bf9";
            this.adxRibbonButtonPlayEditor.Image = 1;
            this.adxRibbonButtonPlayEditor.ImageList = this.imageList;
            this.adxRibbonButtonPlayEditor.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonPlayEditor.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonPlayEditor.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonPlayEditor.Visible = false;
            this.adxRibbonButtonPlayEditor.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonPlayEditor_OnClick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "MileNor Clock - Square.png");
            this.imageList.Images.SetKeyName(1, "play-editor-50.png");
            this.imageList.Images.SetKeyName(2, "edit-50.png");
            this.imageList.Images.SetKeyName(3, "flip-horizontal-50.png");
            this.imageList.Images.SetKeyName(4, "flip-vertical-50.png");
            this.imageList.Images.SetKeyName(5, "library-50.png");
            this.imageList.Images.SetKeyName(6, "plus-50.png");
            this.imageList.Images.SetKeyName(7, "reset-50.png");
            this.imageList.Images.SetKeyName(8, "save-as-50.png");
            this.imageList.Images.SetKeyName(9, "template-50.png");
            this.imageList.Images.SetKeyName(10, "update-50.png");
            this.imageList.Images.SetKeyName(11, "duplicate-50.png");
            this.imageList.Images.SetKeyName(12, "export-50.png");
            this.imageList.Images.SetKeyName(13, "convert-50.png");
            this.imageList.Images.SetKeyName(14, "merge-50.png");
            this.imageList.Images.SetKeyName(15, "powerpoint-50.png");
            this.imageList.Images.SetKeyName(16, "utilities-50.png");
            this.imageList.Images.SetKeyName(17, "Catapult-64.png");
            this.imageList.Images.SetKeyName(18, "lantatra-logo-64.png");
            this.imageList.Images.SetKeyName(19, "book-edit-50.png");
            this.imageList.Images.SetKeyName(20, "book-export-50.png");
            this.imageList.Images.SetKeyName(21, "export-excel-50.png");
            // 
            // adxRibbonButtonTogglePanel
            // 
            this.adxRibbonButtonTogglePanel.Caption = "JALRITEC Playbook";
            this.adxRibbonButtonTogglePanel.Id = "adxRibbonButton_cdc490bb7b10477f88d9a5db03372aba";
            this.adxRibbonButtonTogglePanel.Image = 0;
            this.adxRibbonButtonTogglePanel.ImageList = this.imageList;
            this.adxRibbonButtonTogglePanel.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonTogglePanel.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonTogglePanel.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonTogglePanel.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonTogglePanel_OnClick);
            // 
            // adxPowerPointTaskPanesManager
            // 
            this.adxPowerPointTaskPanesManager.Items.Add(this.adxPowerPointTaskPanesCollectionItemPlaybook);
            this.adxPowerPointTaskPanesManager.Items.Add(this.adxPowerPointTaskPanesCollectionItemPlayEditor);
            this.adxPowerPointTaskPanesManager.Items.Add(this.adxPowerPointTaskPanesCollectionItemPlayData);
            this.adxPowerPointTaskPanesManager.Items.Add(this.adxPowerPointTaskPanesCollectionItemIntegration);
            this.adxPowerPointTaskPanesManager.SetOwner(this);
            // 
            // adxPowerPointTaskPanesCollectionItemPlaybook
            // 
            this.adxPowerPointTaskPanesCollectionItemPlaybook.Enabled = false;
            this.adxPowerPointTaskPanesCollectionItemPlaybook.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItemPlaybook.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItemPlaybook.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.RIGHT;
            this.adxPowerPointTaskPanesCollectionItemPlaybook.TaskPaneClassName = "MileNor.Playbook.Addin.Taskpanes.PlaybookTaskPane";
            // 
            // adxPowerPointTaskPanesCollectionItemPlayEditor
            // 
            this.adxPowerPointTaskPanesCollectionItemPlayEditor.Enabled = false;
            this.adxPowerPointTaskPanesCollectionItemPlayEditor.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItemPlayEditor.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItemPlayEditor.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.FLOATING;
            this.adxPowerPointTaskPanesCollectionItemPlayEditor.TaskPaneClassName = "MileNor.Playbook.Addin.Taskpanes.PlayEditorTaskPane";
            this.adxPowerPointTaskPanesCollectionItemPlayEditor.UseOfficeThemeForBackground = false;
            // 
            // adxPowerPointTaskPanesCollectionItemPlayData
            // 
            this.adxPowerPointTaskPanesCollectionItemPlayData.Enabled = false;
            this.adxPowerPointTaskPanesCollectionItemPlayData.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItemPlayData.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItemPlayData.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.LEFT;
            this.adxPowerPointTaskPanesCollectionItemPlayData.TaskPaneClassName = "MileNor.Playbook.Addin.TaskPanes.PlayDataTaskPane";
            // 
            // adxPowerPointTaskPanesCollectionItemIntegration
            // 
            this.adxPowerPointTaskPanesCollectionItemIntegration.Enabled = false;
            this.adxPowerPointTaskPanesCollectionItemIntegration.IsHiddenStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItemIntegration.IsMinimizedStateAllowed = false;
            this.adxPowerPointTaskPanesCollectionItemIntegration.Position = AddinExpress.PP.ADXPowerPointTaskPanePosition.LEFT;
            this.adxPowerPointTaskPanesCollectionItemIntegration.TaskPaneClassName = "MileNor.Playbook.Addin.Taskpanes.IntegrationTaskPane";
            // 
            // adxPowerPointAppEvents
            // 
            this.adxPowerPointAppEvents.WindowSelectionChange += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents_WindowSelectionChange);
            this.adxPowerPointAppEvents.PresentationClose += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents_PresentationClose);
            this.adxPowerPointAppEvents.PresentationOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents_PresentationOpen);
            this.adxPowerPointAppEvents.WindowActivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxPowerPointAppEvents_WindowActivate);
            this.adxPowerPointAppEvents.SlideSelectionChanged += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents_SlideSelectionChanged);
            this.adxPowerPointAppEvents.PresentationBeforeSave += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxPowerPointAppEvents_PresentationBeforeSave);
            // 
            // adxVisioAppEvents
            // 
            this.adxVisioAppEvents.WindowOpened += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_WindowOpened);
            this.adxVisioAppEvents.SelectionChanged += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_SelectionChanged);
            this.adxVisioAppEvents.WindowTurnedToPage += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_WindowTurnedToPage);
            this.adxVisioAppEvents.DocumentOpened += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_DocumentOpened);
            this.adxVisioAppEvents.DocumentCreated += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_DocumentCreated);
            this.adxVisioAppEvents.BeforeDocumentClose += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_BeforeDocumentClose);
            this.adxVisioAppEvents.BeforeDocumentSave += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_BeforeDocumentSave);
            this.adxVisioAppEvents.ViewChanged += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxVisioAppEvents_ViewChanged);
            // 
            // adxRibbonTabPlaybook
            // 
            this.adxRibbonTabPlaybook.Caption = "JALRITEC Playbook";
            this.adxRibbonTabPlaybook.Controls.Add(this.adxRibbonGroupTemplates);
            this.adxRibbonTabPlaybook.Controls.Add(this.adxRibbonGroupDrawing);
            this.adxRibbonTabPlaybook.Controls.Add(this.adxRibbonGroupDocument);
            this.adxRibbonTabPlaybook.Controls.Add(this.adxRibbonGroupCatapult);
            this.adxRibbonTabPlaybook.Controls.Add(this.adxRibbonGroupPage);
            this.adxRibbonTabPlaybook.Controls.Add(this.adxRibbonGroupQuickSettings);
            this.adxRibbonTabPlaybook.Controls.Add(this.adxRibbonGroupUtilities);
            this.adxRibbonTabPlaybook.Controls.Add(this.adxRibbonGroupPlaybook);
            this.adxRibbonTabPlaybook.Id = "adxRibbonTab_b1c06119e44e4e7e86635e1fe22388b3";
            this.adxRibbonTabPlaybook.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonTabPlaybook.Visible = false;
            // 
            // adxRibbonGroupTemplates
            // 
            this.adxRibbonGroupTemplates.Caption = "Templates";
            this.adxRibbonGroupTemplates.Controls.Add(this.adxRibbonGalleryTemplateLibrary);
            this.adxRibbonGroupTemplates.Controls.Add(this.adxRibbonGallerySelectTemplate);
            this.adxRibbonGroupTemplates.Controls.Add(this.adxRibbonSeparator1);
            this.adxRibbonGroupTemplates.Controls.Add(this.adxRibbonButtonAddTemplate);
            this.adxRibbonGroupTemplates.Controls.Add(this.adxRibbonButtonUpdateTemplate);
            this.adxRibbonGroupTemplates.Id = "adxRibbonGroup_a340374ee59349bca44ffc6b32f08383";
            this.adxRibbonGroupTemplates.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupTemplates.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonGalleryTemplateLibrary
            // 
            this.adxRibbonGalleryTemplateLibrary.Caption = "Template Library";
            this.adxRibbonGalleryTemplateLibrary.Id = "adxRibbonGallery_4d12e1229ddf4c5f83f69c190267eb01";
            this.adxRibbonGalleryTemplateLibrary.Image = 5;
            this.adxRibbonGalleryTemplateLibrary.ImageList = this.imageList;
            this.adxRibbonGalleryTemplateLibrary.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGalleryTemplateLibrary.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonGalleryTemplateLibrary.Rows = 6;
            this.adxRibbonGalleryTemplateLibrary.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonGalleryTemplateLibrary.OnAction += new AddinExpress.MSO.ADXRibbonOnActionSelected_EventHandler(this.adxRibbonGalleryTemplateLibrary_OnAction);
            // 
            // adxRibbonGallerySelectTemplate
            // 
            this.adxRibbonGallerySelectTemplate.Caption = "Select Template";
            this.adxRibbonGallerySelectTemplate.Columns = 4;
            this.adxRibbonGallerySelectTemplate.Id = "adxRibbonGallery_4048561b1c3046c4a8054e29d506329a";
            this.adxRibbonGallerySelectTemplate.Image = 9;
            this.adxRibbonGallerySelectTemplate.ImageList = this.imageList;
            this.adxRibbonGallerySelectTemplate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGallerySelectTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonGallerySelectTemplate.Rows = 4;
            this.adxRibbonGallerySelectTemplate.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonGallerySelectTemplate.OnAction += new AddinExpress.MSO.ADXRibbonOnActionSelected_EventHandler(this.adxRibbonGallerySelectTemplate_OnAction);
            // 
            // adxRibbonSeparator1
            // 
            this.adxRibbonSeparator1.Id = "adxRibbonSeparator_6e67a401d6dc4fe19822eb11c223700c";
            this.adxRibbonSeparator1.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonButtonAddTemplate
            // 
            this.adxRibbonButtonAddTemplate.Caption = "Add Template";
            this.adxRibbonButtonAddTemplate.Id = "adxRibbonButton_f312d132d43849209dc6f0df96fa5cca";
            this.adxRibbonButtonAddTemplate.Image = 6;
            this.adxRibbonButtonAddTemplate.ImageList = this.imageList;
            this.adxRibbonButtonAddTemplate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonAddTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonAddTemplate.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonAddTemplate.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonAddTemplate_OnClick);
            // 
            // adxRibbonButtonUpdateTemplate
            // 
            this.adxRibbonButtonUpdateTemplate.Caption = "Update Template";
            this.adxRibbonButtonUpdateTemplate.Id = "adxRibbonButton_04c72dc6d1894597853fe5463a3bf11d";
            this.adxRibbonButtonUpdateTemplate.Image = 10;
            this.adxRibbonButtonUpdateTemplate.ImageList = this.imageList;
            this.adxRibbonButtonUpdateTemplate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonUpdateTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonUpdateTemplate.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonUpdateTemplate.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonUpdateTemplate_OnClick);
            // 
            // adxRibbonGroupDrawing
            // 
            this.adxRibbonGroupDrawing.Caption = "Drawing";
            this.adxRibbonGroupDrawing.Controls.Add(this.adxRibbonButtonEditDrawing);
            this.adxRibbonGroupDrawing.Controls.Add(this.adxRibbonButtonSaveAs);
            this.adxRibbonGroupDrawing.Controls.Add(this.adxRibbonButtonDuplicate);
            this.adxRibbonGroupDrawing.Id = "adxRibbonGroup_73dd0c9216e344ecad2468250df70f1b";
            this.adxRibbonGroupDrawing.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupDrawing.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonButtonEditDrawing
            // 
            this.adxRibbonButtonEditDrawing.Caption = "Edit";
            this.adxRibbonButtonEditDrawing.Id = "adxRibbonButton_96c47bbc5c8d4ec18f42d92fc8e0ef96";
            this.adxRibbonButtonEditDrawing.Image = 2;
            this.adxRibbonButtonEditDrawing.ImageList = this.imageList;
            this.adxRibbonButtonEditDrawing.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonEditDrawing.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonEditDrawing.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonEditDrawing.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonEditDrawing_OnClick);
            // 
            // adxRibbonButtonSaveAs
            // 
            this.adxRibbonButtonSaveAs.Caption = "Save Copy";
            this.adxRibbonButtonSaveAs.Id = "adxRibbonButton_fcadabeda363457191ac1df203dc7817";
            this.adxRibbonButtonSaveAs.Image = 8;
            this.adxRibbonButtonSaveAs.ImageList = this.imageList;
            this.adxRibbonButtonSaveAs.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonSaveAs.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonSaveAs.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonSaveAs.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonSaveAs_OnClick);
            // 
            // adxRibbonButtonDuplicate
            // 
            this.adxRibbonButtonDuplicate.Caption = "Duplicate";
            this.adxRibbonButtonDuplicate.Id = "adxRibbonButton_08029c7df633440192587f89eb4ef703";
            this.adxRibbonButtonDuplicate.Image = 11;
            this.adxRibbonButtonDuplicate.ImageList = this.imageList;
            this.adxRibbonButtonDuplicate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonDuplicate.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonDuplicate.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonDuplicate.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonDuplicate_OnClick);
            // 
            // adxRibbonGroupDocument
            // 
            this.adxRibbonGroupDocument.Caption = "Document";
            this.adxRibbonGroupDocument.Controls.Add(this.adxRibbonSplitButtonRefresh);
            this.adxRibbonGroupDocument.Controls.Add(this.adxRibbonSeparator5);
            this.adxRibbonGroupDocument.Controls.Add(this.adxRibbonSplitButtonFlipV);
            this.adxRibbonGroupDocument.Controls.Add(this.adxRibbonSplitButtoFlipH);
            this.adxRibbonGroupDocument.Id = "adxRibbonGroup_2a4583cfb1554b078702b31eedc9cf36";
            this.adxRibbonGroupDocument.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupDocument.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonSplitButtonRefresh
            // 
            this.adxRibbonSplitButtonRefresh.Caption = "Refresh";
            this.adxRibbonSplitButtonRefresh.Controls.Add(this.adxRibbonMenuRefresh);
            this.adxRibbonSplitButtonRefresh.Id = "adxRibbonSplitButton_51fbdd94d86647c7976a552ddaadffdd";
            this.adxRibbonSplitButtonRefresh.Image = 7;
            this.adxRibbonSplitButtonRefresh.ImageList = this.imageList;
            this.adxRibbonSplitButtonRefresh.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonSplitButtonRefresh.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonSplitButtonRefresh.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonSplitButtonRefresh.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonSplitButtonRefresh_OnClick);
            // 
            // adxRibbonMenuRefresh
            // 
            this.adxRibbonMenuRefresh.Caption = "Refresh Drawing";
            this.adxRibbonMenuRefresh.Controls.Add(this.adxRibbonButtonSelectedDrawing);
            this.adxRibbonMenuRefresh.Controls.Add(this.adxRibbonButtonPageDrawings);
            this.adxRibbonMenuRefresh.Controls.Add(this.adxRibbonButtonDocumentDrawings);
            this.adxRibbonMenuRefresh.Id = "adxRibbonMenu_ca615795b4e34a8e8836cabb96752dd3";
            this.adxRibbonMenuRefresh.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuRefresh.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonMenuRefresh.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // 
            // adxRibbonButtonSelectedDrawing
            // 
            this.adxRibbonButtonSelectedDrawing.Caption = "Selected Drawing";
            this.adxRibbonButtonSelectedDrawing.Id = "adxRibbonButton_52b0e37f535a43f686e7601f4e416c1a";
            this.adxRibbonButtonSelectedDrawing.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonSelectedDrawing.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonSelectedDrawing.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonSelectedDrawing.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonSelectedDrawing_OnClick);
            // 
            // adxRibbonButtonPageDrawings
            // 
            this.adxRibbonButtonPageDrawings.Caption = "Page Drawings";
            this.adxRibbonButtonPageDrawings.Id = "adxRibbonButton_ae465bde94cc401e89a7a8f062ab9dec";
            this.adxRibbonButtonPageDrawings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonPageDrawings.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonPageDrawings.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonPageDrawings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonPageDrawings_OnClick);
            // 
            // adxRibbonButtonDocumentDrawings
            // 
            this.adxRibbonButtonDocumentDrawings.Caption = "Document Drawings";
            this.adxRibbonButtonDocumentDrawings.Id = "adxRibbonButton_27383ead870449d6bbb0cd54f3c32968";
            this.adxRibbonButtonDocumentDrawings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonDocumentDrawings.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonDocumentDrawings.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonDocumentDrawings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonDocumentDrawings_OnClick);
            // 
            // adxRibbonSeparator5
            // 
            this.adxRibbonSeparator5.Id = "adxRibbonSeparator_8d0f30ffdf93405db1fa8df29a335b5a";
            this.adxRibbonSeparator5.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonSplitButtonFlipV
            // 
            this.adxRibbonSplitButtonFlipV.Caption = "Flip Vertical";
            this.adxRibbonSplitButtonFlipV.Controls.Add(this.adxRibbonMenuFlipVertical);
            this.adxRibbonSplitButtonFlipV.Id = "adxRibbonSplitButton_63c7388f0ada489cb6d372a8b99d3ab6";
            this.adxRibbonSplitButtonFlipV.Image = 4;
            this.adxRibbonSplitButtonFlipV.ImageList = this.imageList;
            this.adxRibbonSplitButtonFlipV.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonSplitButtonFlipV.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonSplitButtonFlipV.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonSplitButtonFlipV.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonSplitButtonFlipV_OnClick);
            // 
            // adxRibbonMenuFlipVertical
            // 
            this.adxRibbonMenuFlipVertical.Caption = "Flip Vertical";
            this.adxRibbonMenuFlipVertical.Controls.Add(this.adxRibbonButtonSelectedDrawingFlipV);
            this.adxRibbonMenuFlipVertical.Controls.Add(this.adxRibbonButtonPageDrawingsFlipV);
            this.adxRibbonMenuFlipVertical.Controls.Add(this.adxRibbonButtonDocumentDrawingsFlipV);
            this.adxRibbonMenuFlipVertical.Id = "adxRibbonMenu_c0b13946b16e4c76b70d68d97a85ca3f";
            this.adxRibbonMenuFlipVertical.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuFlipVertical.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonMenuFlipVertical.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // 
            // adxRibbonButtonSelectedDrawingFlipV
            // 
            this.adxRibbonButtonSelectedDrawingFlipV.Caption = "Selected Drawing";
            this.adxRibbonButtonSelectedDrawingFlipV.Id = "adxRibbonButton_d504a93e6b3648d99ed068cdabe9a444";
            this.adxRibbonButtonSelectedDrawingFlipV.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonSelectedDrawingFlipV.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonSelectedDrawingFlipV.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonSelectedDrawingFlipV_OnClick);
            // 
            // adxRibbonButtonPageDrawingsFlipV
            // 
            this.adxRibbonButtonPageDrawingsFlipV.Caption = "Page Drawings";
            this.adxRibbonButtonPageDrawingsFlipV.Id = "adxRibbonButton_25394113bd2e4732b0d53f341b63fd66";
            this.adxRibbonButtonPageDrawingsFlipV.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonPageDrawingsFlipV.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonPageDrawingsFlipV.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonPageDrawingsFlipV_OnClick);
            // 
            // adxRibbonButtonDocumentDrawingsFlipV
            // 
            this.adxRibbonButtonDocumentDrawingsFlipV.Caption = "Document Drawings";
            this.adxRibbonButtonDocumentDrawingsFlipV.Id = "adxRibbonButton_5bb2da756da44fefb5d15748f526dba6";
            this.adxRibbonButtonDocumentDrawingsFlipV.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonDocumentDrawingsFlipV.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonDocumentDrawingsFlipV.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonDocumentDrawingsFlipV_OnClick);
            // 
            // adxRibbonSplitButtoFlipH
            // 
            this.adxRibbonSplitButtoFlipH.Caption = "Flip Horizontal";
            this.adxRibbonSplitButtoFlipH.Controls.Add(this.adxRibbonMenuFlipHorizontal);
            this.adxRibbonSplitButtoFlipH.Id = "adxRibbonSplitButton_a6ee1b87a44e4dc3b49bb12d63e57397";
            this.adxRibbonSplitButtoFlipH.Image = 3;
            this.adxRibbonSplitButtoFlipH.ImageList = this.imageList;
            this.adxRibbonSplitButtoFlipH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonSplitButtoFlipH.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonSplitButtoFlipH.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonSplitButtoFlipH.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonSplitButtonFlipH_OnClick);
            // 
            // adxRibbonMenuFlipHorizontal
            // 
            this.adxRibbonMenuFlipHorizontal.Caption = "Flip Horizontal";
            this.adxRibbonMenuFlipHorizontal.Controls.Add(this.adxRibbonButtonSelectedDrawingFlipH);
            this.adxRibbonMenuFlipHorizontal.Controls.Add(this.adxRibbonButtonPageDrawingsFlipH);
            this.adxRibbonMenuFlipHorizontal.Controls.Add(this.adxRibbonButtonDocumentDrawingsFlipH);
            this.adxRibbonMenuFlipHorizontal.Id = "adxRibbonMenu_7616d339814a4b2cba36887c8179ca67";
            this.adxRibbonMenuFlipHorizontal.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuFlipHorizontal.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonMenuFlipHorizontal.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // 
            // adxRibbonButtonSelectedDrawingFlipH
            // 
            this.adxRibbonButtonSelectedDrawingFlipH.Caption = "Selected Drawing";
            this.adxRibbonButtonSelectedDrawingFlipH.Id = "adxRibbonButton_62d1cc768e4d4edeaff8ef1cb9e94453";
            this.adxRibbonButtonSelectedDrawingFlipH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonSelectedDrawingFlipH.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonSelectedDrawingFlipH.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonSelectedDrawingFlipH_OnClick);
            // 
            // adxRibbonButtonPageDrawingsFlipH
            // 
            this.adxRibbonButtonPageDrawingsFlipH.Caption = "Page Drawings";
            this.adxRibbonButtonPageDrawingsFlipH.Id = "adxRibbonButton_8fa8c0214b104027aed449399283d804";
            this.adxRibbonButtonPageDrawingsFlipH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonPageDrawingsFlipH.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonPageDrawingsFlipH.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonPageDrawingsFlipH_OnClick);
            // 
            // adxRibbonButtonDocumentDrawingsFlipH
            // 
            this.adxRibbonButtonDocumentDrawingsFlipH.Caption = "Document Drawings";
            this.adxRibbonButtonDocumentDrawingsFlipH.Id = "adxRibbonButton_43742e440c774085b0a4732d94ec797f";
            this.adxRibbonButtonDocumentDrawingsFlipH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonDocumentDrawingsFlipH.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonDocumentDrawingsFlipH.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonDocumentDrawingsFlipH_OnClick);
            // 
            // adxRibbonGroupCatapult
            // 
            this.adxRibbonGroupCatapult.Caption = "Catapult";
            this.adxRibbonGroupCatapult.Controls.Add(this.adxRibbonSplitButtonCatapultReimport);
            this.adxRibbonGroupCatapult.Controls.Add(this.adxRibbonSplitButtonCatapultRefreshData);
            this.adxRibbonGroupCatapult.Id = "adxRibbonGroup_0fc334082e584e9bba861bc5a3589eca";
            this.adxRibbonGroupCatapult.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupCatapult.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonGroupCatapult.Visible = false;
            // 
            // adxRibbonSplitButtonCatapultReimport
            // 
            this.adxRibbonSplitButtonCatapultReimport.Caption = "Reimport Play Diagram";
            this.adxRibbonSplitButtonCatapultReimport.Controls.Add(this.adxRibbonMenuCatapultReimport);
            this.adxRibbonSplitButtonCatapultReimport.Id = "adxRibbonSplitButton_a3a09ad5fbee4392a70e139fcd35a3ee";
            this.adxRibbonSplitButtonCatapultReimport.Image = 18;
            this.adxRibbonSplitButtonCatapultReimport.ImageList = this.imageList;
            this.adxRibbonSplitButtonCatapultReimport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonSplitButtonCatapultReimport.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonSplitButtonCatapultReimport.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // 
            // adxRibbonMenuCatapultReimport
            // 
            this.adxRibbonMenuCatapultReimport.Caption = "Reimport Play Diagram";
            this.adxRibbonMenuCatapultReimport.Controls.Add(this.adxRibbonButtonCatapultReimportSelected);
            this.adxRibbonMenuCatapultReimport.Controls.Add(this.adxRibbonButtonCatapultReimportPage);
            this.adxRibbonMenuCatapultReimport.Controls.Add(this.adxRibbonButtonCatapultReimportDocument);
            this.adxRibbonMenuCatapultReimport.Id = "adxRibbonMenu_32dd6d810a1b4548aab004f48be34805";
            this.adxRibbonMenuCatapultReimport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuCatapultReimport.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonMenuCatapultReimport.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // 
            // adxRibbonButtonCatapultReimportSelected
            // 
            this.adxRibbonButtonCatapultReimportSelected.Caption = "Selected Drawing";
            this.adxRibbonButtonCatapultReimportSelected.Id = "adxRibbonButton_ce0f9a17246142b99032ddd6499cd80d";
            this.adxRibbonButtonCatapultReimportSelected.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultReimportSelected.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonCatapultReimportSelected.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultReimportSelected_OnClick);
            // 
            // adxRibbonButtonCatapultReimportPage
            // 
            this.adxRibbonButtonCatapultReimportPage.Caption = "Page Drawings";
            this.adxRibbonButtonCatapultReimportPage.Id = "adxRibbonButton_544fb93e437149af9680e0449a1878bd";
            this.adxRibbonButtonCatapultReimportPage.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultReimportPage.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonCatapultReimportPage.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultReimportPage_OnClick);
            // 
            // adxRibbonButtonCatapultReimportDocument
            // 
            this.adxRibbonButtonCatapultReimportDocument.Caption = "Document Drawings";
            this.adxRibbonButtonCatapultReimportDocument.Id = "adxRibbonButton_e4820c5443c14755b27ab640375a1cf0";
            this.adxRibbonButtonCatapultReimportDocument.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultReimportDocument.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonCatapultReimportDocument.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultReimportDocument_OnClick);
            // 
            // adxRibbonSplitButtonCatapultRefreshData
            // 
            this.adxRibbonSplitButtonCatapultRefreshData.Caption = "Refresh Diagram Play Data";
            this.adxRibbonSplitButtonCatapultRefreshData.Controls.Add(this.adxRibbonMenuCatapultRefreshData);
            this.adxRibbonSplitButtonCatapultRefreshData.Id = "adxRibbonSplitButton_4c9cd3149e044e6988a3cfaa9ad505a3";
            this.adxRibbonSplitButtonCatapultRefreshData.Image = 17;
            this.adxRibbonSplitButtonCatapultRefreshData.ImageList = this.imageList;
            this.adxRibbonSplitButtonCatapultRefreshData.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonSplitButtonCatapultRefreshData.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonSplitButtonCatapultRefreshData.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // 
            // adxRibbonMenuCatapultRefreshData
            // 
            this.adxRibbonMenuCatapultRefreshData.Caption = "Refresh Diagram Play Data";
            this.adxRibbonMenuCatapultRefreshData.Controls.Add(this.adxRibbonButtonCatapultRefreshDataSelected);
            this.adxRibbonMenuCatapultRefreshData.Controls.Add(this.adxRibbonButtonCatapultRefreshDataPage);
            this.adxRibbonMenuCatapultRefreshData.Controls.Add(this.adxRibbonButtonCatapultRefreshDataDocument);
            this.adxRibbonMenuCatapultRefreshData.Id = "adxRibbonMenu_49562bc4bca74c50868c687e2b94b179";
            this.adxRibbonMenuCatapultRefreshData.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuCatapultRefreshData.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonMenuCatapultRefreshData.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // 
            // adxRibbonButtonCatapultRefreshDataSelected
            // 
            this.adxRibbonButtonCatapultRefreshDataSelected.Caption = "Selected Drawing";
            this.adxRibbonButtonCatapultRefreshDataSelected.Id = "adxRibbonButton_003a19b6d0164ad0962cc860b2dd9b9f";
            this.adxRibbonButtonCatapultRefreshDataSelected.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultRefreshDataSelected.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonCatapultRefreshDataSelected.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultRefreshDataSelected_OnClick);
            // 
            // adxRibbonButtonCatapultRefreshDataPage
            // 
            this.adxRibbonButtonCatapultRefreshDataPage.Caption = "Page Drawings";
            this.adxRibbonButtonCatapultRefreshDataPage.Id = "adxRibbonButton_d906676294584865b4b1b749c169bad6";
            this.adxRibbonButtonCatapultRefreshDataPage.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultRefreshDataPage.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonCatapultRefreshDataPage.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultRefreshDataPage_OnClick);
            // 
            // adxRibbonButtonCatapultRefreshDataDocument
            // 
            this.adxRibbonButtonCatapultRefreshDataDocument.Caption = "Document Drawings";
            this.adxRibbonButtonCatapultRefreshDataDocument.Id = "adxRibbonButton_acf036b52387489b83915604cd213d25";
            this.adxRibbonButtonCatapultRefreshDataDocument.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCatapultRefreshDataDocument.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonCatapultRefreshDataDocument.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonCatapultRefreshDataDocument_OnClick);
            // 
            // adxRibbonGroupPage
            // 
            this.adxRibbonGroupPage.Caption = "Numbering";
            this.adxRibbonGroupPage.Controls.Add(this.adxRibbonEditBoxStartNumber);
            this.adxRibbonGroupPage.Controls.Add(this.adxRibbonSeparator3);
            this.adxRibbonGroupPage.Controls.Add(this.adxRibbonCheckBoxSkipNumbering);
            this.adxRibbonGroupPage.Controls.Add(this.adxRibbonCheckBoxResetNumbering);
            this.adxRibbonGroupPage.Controls.Add(this.adxRibbonCheckBoxResetNumberingAllPages);
            this.adxRibbonGroupPage.Id = "adxRibbonGroup_f6d5373760214fe78975dd1606ccaadf";
            this.adxRibbonGroupPage.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupPage.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonEditBoxStartNumber
            // 
            this.adxRibbonEditBoxStartNumber.Caption = "Start Number";
            this.adxRibbonEditBoxStartNumber.Id = "adxRibbonEditBox_a21c3987727b4472afd40d742a2eb770";
            this.adxRibbonEditBoxStartNumber.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonEditBoxStartNumber.MaxLength = 3;
            this.adxRibbonEditBoxStartNumber.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonEditBoxStartNumber.SizeString = "XXXX";
            this.adxRibbonEditBoxStartNumber.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.adxRibbonEditBoxStartNumber_OnChange);
            // 
            // adxRibbonSeparator3
            // 
            this.adxRibbonSeparator3.Id = "adxRibbonSeparator_31263dcb442a4cd5985639cacd2be027";
            this.adxRibbonSeparator3.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonCheckBoxSkipNumbering
            // 
            this.adxRibbonCheckBoxSkipNumbering.Caption = "Skip Drawing Numbering";
            this.adxRibbonCheckBoxSkipNumbering.Id = "adxRibbonCheckBox_ef3509937e404c55aed45c6380d19f89";
            this.adxRibbonCheckBoxSkipNumbering.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonCheckBoxSkipNumbering.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckBoxSkipNumbering_OnClick);
            // 
            // adxRibbonCheckBoxResetNumbering
            // 
            this.adxRibbonCheckBoxResetNumbering.Caption = "Reset Page Numbering";
            this.adxRibbonCheckBoxResetNumbering.Id = "adxRibbonCheckBox_0720a47770f5463c8320a4bc54870560";
            this.adxRibbonCheckBoxResetNumbering.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonCheckBoxResetNumbering.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckBoxResetNumbering_OnClick);
            // 
            // adxRibbonCheckBoxResetNumberingAllPages
            // 
            this.adxRibbonCheckBoxResetNumberingAllPages.Caption = "Reset Numbering All Pages";
            this.adxRibbonCheckBoxResetNumberingAllPages.Id = "adxRibbonCheckBox_42bab8b34c204b7486466746ba69cf8f";
            this.adxRibbonCheckBoxResetNumberingAllPages.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonCheckBoxResetNumberingAllPages.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckBoxResetNumberingAllPages_OnClick);
            // 
            // adxRibbonGroupQuickSettings
            // 
            this.adxRibbonGroupQuickSettings.Caption = "Quick Settings";
            this.adxRibbonGroupQuickSettings.Controls.Add(this.adxRibbonCheckBoxRemoveBackground);
            this.adxRibbonGroupQuickSettings.Id = "adxRibbonGroup_3650accb30614a99a2a15f8b4b958bfc";
            this.adxRibbonGroupQuickSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupQuickSettings.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonCheckBoxRemoveBackground
            // 
            this.adxRibbonCheckBoxRemoveBackground.Caption = "Remove Background on Add";
            this.adxRibbonCheckBoxRemoveBackground.Id = "adxRibbonCheckBox_9c859a30d09b40d6b0ef9dee38c0af31";
            this.adxRibbonCheckBoxRemoveBackground.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonCheckBoxRemoveBackground.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonCheckBoxRemoveBackground_OnClick);
            // 
            // adxRibbonGroupUtilities
            // 
            this.adxRibbonGroupUtilities.Caption = "File Management";
            this.adxRibbonGroupUtilities.Controls.Add(this.adxRibbonButtonExport);
            this.adxRibbonGroupUtilities.Controls.Add(this.adxRibbonSeparator6);
            this.adxRibbonGroupUtilities.Controls.Add(this.adxRibbonSplitButtonUtilities);
            this.adxRibbonGroupUtilities.Id = "adxRibbonGroup_071f98ff95b44617a1e890581fa16e79";
            this.adxRibbonGroupUtilities.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupUtilities.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonButtonExport
            // 
            this.adxRibbonButtonExport.Caption = "Export";
            this.adxRibbonButtonExport.Id = "adxRibbonButton_009aed8e7b5c4386993012ff38ec506e";
            this.adxRibbonButtonExport.Image = 12;
            this.adxRibbonButtonExport.ImageList = this.imageList;
            this.adxRibbonButtonExport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonExport.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonExport.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonExport.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonExport_OnClick);
            // 
            // adxRibbonSeparator6
            // 
            this.adxRibbonSeparator6.Id = "adxRibbonSeparator_21d806e1b1c1439789e1abb093663430";
            this.adxRibbonSeparator6.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            // 
            // adxRibbonSplitButtonUtilities
            // 
            this.adxRibbonSplitButtonUtilities.Caption = "Utilities";
            this.adxRibbonSplitButtonUtilities.Controls.Add(this.adxRibbonMenuUtilities);
            this.adxRibbonSplitButtonUtilities.Id = "adxRibbonSplitButton_9c50badb98d5417d87362b4343a56288";
            this.adxRibbonSplitButtonUtilities.Image = 16;
            this.adxRibbonSplitButtonUtilities.ImageList = this.imageList;
            this.adxRibbonSplitButtonUtilities.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonSplitButtonUtilities.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonSplitButtonUtilities.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // 
            // adxRibbonMenuUtilities
            // 
            this.adxRibbonMenuUtilities.Caption = "Utilities";
            this.adxRibbonMenuUtilities.Controls.Add(this.adxRibbonButtonConvertToPowerPoint);
            this.adxRibbonMenuUtilities.Controls.Add(this.adxRibbonButtonConvertTemplate);
            this.adxRibbonMenuUtilities.Controls.Add(this.adxRibbonButtonMergeFiles);
            this.adxRibbonMenuUtilities.Controls.Add(this.adxRibbonButtonExportToExcel);
            this.adxRibbonMenuUtilities.Id = "adxRibbonMenu_ed19aeab989b4a40a889212e317ec0c0";
            this.adxRibbonMenuUtilities.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuUtilities.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonMenuUtilities.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // 
            // adxRibbonButtonConvertToPowerPoint
            // 
            this.adxRibbonButtonConvertToPowerPoint.Caption = "Convert To PowerPoint";
            this.adxRibbonButtonConvertToPowerPoint.Id = "adxRibbonButton_90ff899b21ea4f5989dcbd7d7573e230";
            this.adxRibbonButtonConvertToPowerPoint.Image = 15;
            this.adxRibbonButtonConvertToPowerPoint.ImageList = this.imageList;
            this.adxRibbonButtonConvertToPowerPoint.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonConvertToPowerPoint.Ribbons = AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonConvertToPowerPoint.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonConvertToPowerPoint.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonConvertToPowerPoint_OnClick);
            // 
            // adxRibbonButtonConvertTemplate
            // 
            this.adxRibbonButtonConvertTemplate.Caption = "Convert Template";
            this.adxRibbonButtonConvertTemplate.Id = "adxRibbonButton_977c00b160994d9baaced4df27e963e9";
            this.adxRibbonButtonConvertTemplate.Image = 13;
            this.adxRibbonButtonConvertTemplate.ImageList = this.imageList;
            this.adxRibbonButtonConvertTemplate.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonConvertTemplate.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonConvertTemplate.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonConvertTemplate.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonConvertTemplate_OnClick);
            // 
            // adxRibbonButtonMergeFiles
            // 
            this.adxRibbonButtonMergeFiles.Caption = "Merge Files";
            this.adxRibbonButtonMergeFiles.Id = "adxRibbonButton_363f88e38e5345ae907c569fd217685f";
            this.adxRibbonButtonMergeFiles.Image = 14;
            this.adxRibbonButtonMergeFiles.ImageList = this.imageList;
            this.adxRibbonButtonMergeFiles.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonMergeFiles.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonMergeFiles.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonMergeFiles.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonMergeFiles_OnClick);
            // 
            // adxRibbonButtonExportToExcel
            // 
            this.adxRibbonButtonExportToExcel.Caption = "Export to Excel";
            this.adxRibbonButtonExportToExcel.Id = "adxRibbonButton_dac17b292a4342e8bfee1957b7f6e821";
            this.adxRibbonButtonExportToExcel.Image = 21;
            this.adxRibbonButtonExportToExcel.ImageList = this.imageList;
            this.adxRibbonButtonExportToExcel.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonExportToExcel.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonExportToExcel.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonExportToExcel_OnClick);
            // 
            // adxRibbonGroupPlaybook
            // 
            this.adxRibbonGroupPlaybook.Caption = "Advanced Playbook";
            this.adxRibbonGroupPlaybook.Controls.Add(this.adxRibbonButtonAdvancedManager);
            this.adxRibbonGroupPlaybook.Controls.Add(this.adxRibbonButtonAdvancedExport);
            this.adxRibbonGroupPlaybook.Id = "adxRibbonGroup_7c95a4d8d52144d79eb26d87d0883b57";
            this.adxRibbonGroupPlaybook.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupPlaybook.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonGroupPlaybook.Visible = false;
            // 
            // adxRibbonButtonAdvancedManager
            // 
            this.adxRibbonButtonAdvancedManager.Caption = "Manager";
            this.adxRibbonButtonAdvancedManager.Enabled = false;
            this.adxRibbonButtonAdvancedManager.Id = "adxRibbonButton_d7ee5c236bfa48f3b9afe75923ae8149";
            this.adxRibbonButtonAdvancedManager.Image = 19;
            this.adxRibbonButtonAdvancedManager.ImageList = this.imageList;
            this.adxRibbonButtonAdvancedManager.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonAdvancedManager.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonAdvancedManager.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonAdvancedManager.Visible = false;
            this.adxRibbonButtonAdvancedManager.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonAdvancedManager_OnClick);
            // 
            // adxRibbonButtonAdvancedExport
            // 
            this.adxRibbonButtonAdvancedExport.Caption = "Export";
            this.adxRibbonButtonAdvancedExport.Enabled = false;
            this.adxRibbonButtonAdvancedExport.Id = "adxRibbonButton_4420490f673c40b7b0142aedad448287";
            this.adxRibbonButtonAdvancedExport.Image = 20;
            this.adxRibbonButtonAdvancedExport.ImageList = this.imageList;
            this.adxRibbonButtonAdvancedExport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonAdvancedExport.Ribbons = AddinExpress.MSO.ADXRibbons.msrPowerPointPresentation | AddinExpress.MSO.ADXRibbons.msrVisioDrawing;
            this.adxRibbonButtonAdvancedExport.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonAdvancedExport.Visible = false;
            this.adxRibbonButtonAdvancedExport.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonAdvancedExport_OnClick);
            // 
            // AddinModule
            // 
            this.AddinName = "MileNor.Playbook.Addin";
            this.HandleShortcuts = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint | AddinExpress.MSO.ADXOfficeHostApp.ohaVisio;
            this.UnmanagedHooks = true;
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
            this.OnKeyDown += new AddinExpress.MSO.ADXKeyDown_EventHandler(this.AddinModule_OnKeyDown);
        }

        #endregion

    }
}
