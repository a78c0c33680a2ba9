/*
 * Acts as the Add-in Express module that loads into either Visio or PowerPoint and gives the rest
 * of the add-in one host-neutral view of the running application. Each host-dependent property
 * checks HostType and casts HostApplication to the matching interop interface. COM collections and
 * documents fetched along the way are released with Marshal.ReleaseComObject before the value is
 * returned. The controller and service properties start null and can only be assigned inside this
 * class. Enabled switches the main ribbon controls on or off together, and when switching off it
 * also hides the panels through PanelMenuController.
 */
using System;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using Microsoft.Office.Interop.PowerPoint;
using PPT = Microsoft.Office.Interop.PowerPoint;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;

namespace MileNor
{
    [ProgId("MileNor.AddinModule")]
    [Guid("45D10D93-8FC4-428D-AF9C-A32D86807744")]
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        #region Class-level declarations
        private const int WM_USER = 0x400;
        private const int WM_USER_LICENSECHECKCOMPLETE = 0x7E8;

        private bool shuttingDown = false;
        private MileNor.Core.Models.ILicenseManager licenseManager = null;
        #endregion

        #region Public Properties
        /// <summary>
        /// The private setters mean only this partial class can assign these controllers.
        /// PanelMenuController must be set before Enabled is set to false, because that path reads
        /// it.
        /// </summary>
        public MileNor.Core.Models.IPanelMenuController PanelMenuController { get; private set; } = null;

        public MileNor.Core.Models.IPlayBookController PlaybookController { get; private set; } = null;

        public MileNor.Core.Models.IPlayEditorController PlayEditorController { get; private set; } = null;

        public MileNor.Core.Models.ITemplateController TemplateController { get; private set; } = null;

        public MileNor.Core.Models.IPlayController PlayController { get; private set; } = null;

        public MileNor.Core.Models.IPFFImportController LANTATRAImportController { get; private set; } = null;

        public MileNor.Core.Models.IPMPImportController PMPImportController { get; private set; } = null;

        public MileNor.Core.Models.IGAEImportController GAEImportController { get; private set; } = null;

        public MileNor.Core.Models.ITwoMWImportController TwoMWImportController { get; private set; } = null;

        public MileNor.Core.Models.ILogMessage LogMessageHandler { get; private set; } = null;

        public MileNor.Core.Models.IDownloadFile DownloadFile { get; private set; } = null;

        public MileNor.Core.Models.ILibraryFileManager LibraryFileManager { get; private set; } = null;
        #endregion


        #region Construction
        /// <summary>
        /// EnableVisualStyles has to run before any control is created, so it comes before
        /// InitializeComponent so that forms and controls built later get themed.
        /// </summary>
        public AddinModule()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeComponent();
        }

        /// <summary>
        /// Creates the container only on the first call; later calls return that same instance.
        /// </summary>
        public override System.ComponentModel.IContainer GetContainer()
        {
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }

        /// <summary>
        /// COM registration hooks that pass the registered type to Add-in Express, which carries
        /// out the host-side registration.
        /// </summary>
        [ComRegisterFunction()]
        public static void AddinRegister(System.Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        [ComUnregisterFunction()]
        public static void AddinUnregister(System.Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The "as" cast gives null when the running module is not an AddinModule.
        /// </summary>
        public static AddinModule CurrentInstance
        {
            get
            {
                return ADXAddinModule.CurrentInstance as AddinModule;
            }
        }

        /// <summary>
        /// Gives null when the host is not PowerPoint, so callers check HostType before using it.
        /// </summary>
        public PPT._Application PowerPointApp
        {
            get
            {
                return HostApplication as PPT._Application;
            }
        }

        /// <summary>
        /// Gives null when the host is not Visio, mirroring PowerPointApp.
        /// </summary>
        public Microsoft.Office.Interop.Visio.IVApplication VisioApp
        {
            get
            {
                return HostApplication as Microsoft.Office.Interop.Visio.IVApplication;
            }
        }

        /// <summary>
        /// Returns the host's own version string; any other host gets null.
        /// </summary>
        public string Version
        {
            get
            {
                switch (this.HostType)
                {
                    case ADXOfficeHostApp.ohaVisio:
                        return VisioApp.Version;
                    case ADXOfficeHostApp.ohaPowerPoint:
                        return PowerPointApp.Version;
                }
                return null;
            }
        }

        /// <summary>
        /// Visio gives its window ID, while PowerPoint gives the active window's HWND cast to int.
        /// Either host returns -1 when no windows are open, and an unsupported host returns 0.
        /// </summary>
        public int ActiveWindowId
        {
            get
            {
                switch (this.HostType)
                {
                    case ADXOfficeHostApp.ohaVisio:
                        {
                            int ident = -1;
                            Microsoft.Office.Interop.Visio.Windows wins = VisioApp.Windows;
                            if (wins.Count > 0)
                            {
                                ident = VisioApp.ActiveWindow.ID;
                            }
                            // Releases the Windows collection whether or not a window was found.
                            Marshal.ReleaseComObject(wins);
                            return ident;
                        }
                    case ADXOfficeHostApp.ohaPowerPoint:
                        {
                            int ident = -1;
                            PPT.DocumentWindows wins = PowerPointApp.Windows;
                            if (wins.Count > 0)
                            {
                                ident = (int)PowerPointApp.ActiveWindow.HWND;
                            }
                            Marshal.ReleaseComObject(wins);
                            return ident;
                        }
                }
                return 0;
            }
        }

        /// <summary>
        /// Any host other than Visio takes the PowerPoint branch.
        /// </summary>
        public int ActivePageOrSlideCount
        {
            get
            {
                int cnt = 0;
                if (this.HostType == ADXOfficeHostApp.ohaVisio)
                {
                    Document doc = VisioApp.ActiveDocument;
                    Pages pages = doc.Pages;
                    cnt = pages.Count;
                    // Releases the inner collection first, then the document it came from.
                    Marshal.ReleaseComObject(pages);
                    Marshal.ReleaseComObject(doc);
                }
                else
                {
                    Presentation preso = PowerPointApp.ActivePresentation;
                    PPT.Slides slides = preso.Slides;
                    cnt = slides.Count;
                    Marshal.ReleaseComObject(slides);
                    Marshal.ReleaseComObject(preso);
                }
                return cnt;
            }
        }

        /// <summary>
        /// The helper works out the extension from the host type and its version. Unsupported hosts
        /// get an empty string.
        /// </summary>
        public string Extension
        {
            get
            {
                string extension = "";
                switch (this.HostType)
                {
                    case ADXOfficeHostApp.ohaVisio:
                        extension = MileNor.Helpers.Utility.GetExensionForHostAndVersion(this.HostType, VisioApp.Version);
                        break;
                    case ADXOfficeHostApp.ohaPowerPoint:
                        extension = MileNor.Helpers.Utility.GetExensionForHostAndVersion(this.HostType, PowerPointApp.Version);
                        break;
                }
                return extension;
            }
        }

        /// <summary>
        /// Gives a fixed display name for each host, or "Unsupported" for any other.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                switch (this.HostType)
                {
                    case ADXOfficeHostApp.ohaVisio:
                        return "Visio";
                    case ADXOfficeHostApp.ohaPowerPoint:
                        return "PowerPoint";
                }
                return "Unsupported";
            }
        }

        /// <summary>
        /// Like ActivePageOrSlideCount, any non-Visio host is read as PowerPoint, and the document
        /// COM object is released after its name is copied.
        /// </summary>
        public string ActiveFilename
        {
            get
            {
                string name;
                if (this.HostType == ADXOfficeHostApp.ohaVisio)
                {
                    Document doc = VisioApp.ActiveDocument;
                    name = doc.Name;
                    Marshal.ReleaseComObject(doc);
                }
                else
                {
                    Presentation preso = PowerPointApp.ActivePresentation;
                    name = preso.Name;
                    Marshal.ReleaseComObject(preso);
                }
                return name;
            }
        }
        #endregion

        /// <summary>
        /// Reports whether the active document should be treated as not editable. Visio stores
        /// ReadOnly as a short, where 1 means read-only. PowerPoint combines three flags: marked
        /// final, opened read-only, or read-only recommended.
        /// </summary>
        internal bool IsReadOnly
        {
            get
            {
                switch (this.HostType)
                {
                    case ADXOfficeHostApp.ohaVisio:
                        {
                            Document doc = VisioApp.ActiveDocument;
                            short ro = doc.ReadOnly;
                            Marshal.ReleaseComObject(doc);
                            return (ro == 1);
                        }
                    case ADXOfficeHostApp.ohaPowerPoint:
                        {
                            Presentation preso = PowerPointApp.ActivePresentation;
                            bool final = preso.Final;
                            bool ro = (preso.ReadOnly == Microsoft.Office.Core.MsoTriState.msoTrue);
                            bool roRec;
                            // ReadOnlyRecommended is read late-bound through dynamic, so a failed
                            // lookup turns into an exception that can be caught here.
                            dynamic _preso = preso;
                            try
                            {
                                roRec = _preso.ReadOnlyRecommended;
                            }
                            catch
                            {
                                // When the late-bound read throws, the answer rests on Final and
                                // ReadOnly alone.
                                return (final || ro);
                            }
                            Marshal.ReleaseComObject(preso);
                            // Example: Final false, ReadOnly msoFalse and ReadOnlyRecommended true
                            // gives true.
                            return (final || ro || roRec);
                        }
                }
                return false;
            }
        }

        /// <summary>
        /// The getter reads only the toggle button, on the assumption that the four controls are
        /// always set together by the setter below.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return (this.adxRibbonButtonToggle.Enabled);
            }
            set
            {
                adxRibbonButtonToggle.Enabled = value;
                adxRibbonButtonTemplate.Enabled = value;
                adxRibbonMenuOptions.Enabled = value;
                adxRibbonButtonPlayEditor.Enabled = value;

                // Enabling restores the normal screen tips. Disabling hides the template and main
                // panels, then points every tip at licensing activation.
                if (value)
                {
                    this.adxRibbonButtonToggle.ScreenTip = "Toggles the MileNor panel";
                    this.adxRibbonButtonTemplate.ScreenTip = "Toggles the MileNor Edit Template panel";
                    this.adxRibbonMenuOptions.ScreenTip = "MileNor Application Options";
                    this.adxRibbonButtonPlayEditor.ScreenTip = "Toggles the MileNor Editor panel";
                }
                else
                {
                    // Hides the panels before the tips change, so a panel does not stay open while
                    // its button is disabled.
                    this.PanelMenuController.TemplateVisible = false;
                    this.PanelMenuController.MainVisible = false;
                    this.adxRibbonButtonToggle.ScreenTip = "MileNor has not been activated. Click the Licensing button to activate.";
                    this.adxRibbonButtonTemplate.ScreenTip = "MileNor has not been activated. Click the Licensing button to activate.";
                    this.adxRibbonMenuOptions.ScreenTip = "MileNor has not been activated. Click the Licensing button to activate.";
                    this.adxRibbonButtonPlayEditor.ScreenTip = "MileNor has not been activated. Click the Licensing button to activate.";
                }
            }
        }

        /// <summary>
        /// Extra ribbon button references that start null.
        /// </summary>
        private AddinExpress.MSO.ADXRibbonButton settingsButton = null;
        private AddinExpress.MSO.ADXRibbonButton messageButton = null;
        private AddinExpress.MSO.ADXRibbonButton downloadButton = null;
        private AddinExpress.MSO.ADXRibbonButton knowledgebaseButton = null;
    }
}
