using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraDataLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using MileNor.Core.Services.Document;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.TreelistPlayFrequency;
using MileNor.Integrations.Core.Models.TreelistPlayFrequency.ViewModel;
using MileNor.Core.Controls;
using MileNor.Core.Controls.Docking;
using MileNor.Core.Controls.Editors;
using MileNor.Core.Controls.Editors.PDF;
using MileNor.Core.Controls.Editors.Video;
using MileNor.Core.Diagrams;
using MileNor.Core.Diagrams.Aspose.Visio;
using MileNor.Core.Managers;
using MileNor.Core.Fields;
using MileNor.Core.Documents;
using MileNor.Core.Models;
using MileNor.Core.Models.Editors.Options;
using MileNor.Core.Models.Receivers;
using MileNor.Core.Styles;
using MileNor.Shared.Models.ThemeColors;
using MileNor.Core.Controls.DataLayout;
using MileNor.GarladorMileNor.GarladorHelper.Utilities;
using MileNor.Core.Controls.Factories;
using MileNor.Core.Controls.Factories.Cards;
using MileNor.Core.Controls.NewApi;
using MileNor.Core.Fields.Dictionaries;
using MileNor.Core.Services;
using MileNor.Core.Utils;
using MileNor.Core.Controls.Factories.Appearance;
using MileNor.Integrations.Core.Controls.DataLayout.CutupGenerator;
using MileNor.NewApi.Models.QueryModels.CutupGenerator;
using QueryModels_CutupGenerator = MileNor.NewApi.Models.QueryModels.CutupGenerator;
using QueryModels_TreelistPlayFrequency = MileNor.NewApi.Models.QueryModels.TreelistPlayFrequency;
using MileNor.NewApi.Models.QueryModels;
using MileNor.NewApi.Services;
using MileNor.NewApi.Services.Interface;
using MileNor.NewApi.Utilities;
using MileNor.Core.Models.Editors;
using MileNor.Core.Models.Editors.Video;
using MileNor.Playbook.Core;
using MileNor.Playbook.Core.Visio;
using MileNor.Core.Models.Visio;
using MileNor.Integrations.Core.Controls.DataLayout;
using MileNor.Core.Fields.FieldLoader;
using DevExpress.XtraEditors.Repository;
using MileNor.Core.Models.DataGridModels.Columns;
using MileNor.Core.Models.DataGridModels;
using MileNor.Core.Models.DataGridModels.Columns.MasterDetail;
using MileNor.Integrations.Core.Controls.Visio;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Controls.CutupGenerator;
using DevExpress.XtraGrid.StyleFormatConditions;
using MileNor.Integrations.Core.Models.CutupGenerator;
using DevExpress.XtraBars.Command;
using DevExpress.XtraLayout.Converter;
using DevExpress.Utils.DirectXPaint.Svg;
using DevExpress.Pdf.Drawing;
using MileNor.Core.Constants;
using Cyvivia.Internal;
using Castle.Core.Internal;
using DevExpress.Utils;
using DevExpress.XtraPrinting.Preview;
using SvgWriterContext = MileNor.Playbook.Core.Visio.SvgWriterContext;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using MileNor.Playbook.Core.SharePoint;
using DevExpress.Office.Drawing;
using DevExpress.CodeParser;
using DevExpress.XtraVerticalGrid;
using DevExpress.DashboardWeb;
using MileNor.Core.Controls.NewApi.DataGrid;
using MileNor.Core.Controls.DataEntryForms;
using MileNor.Core.Utilities;
using MileNor.Playbook.Core.Services;
using AddinExpress.MSO;
using QResult = MileNor.Playbook.Core.QueryResult;
using MileNor.Core.Services.ExcelData.VisioRowtypes;
using MileNor.Core.Services.Frequency;
using DevExpress.XtraVerticalGrid.Rows;
using MileNor.Integrations.Core.Models.CutupGenerator.Services;
using DevExpress.XtraPrinting.BarCode.Native;
using DevExpress.Export;

using PictureBox = MileNor.Core.Controls.PictureBox;
using CheckBox = MileNor.Core.Controls.CheckBox;
using CheckedListBoxControl = MileNor.Core.Controls.CheckedListBoxControl;
using TextBox = MileNor.Core.Controls.TextBox;
using ComboBoxEdit = MileNor.Core.Controls.ComboBoxEdit;

namespace MileNor.Integrations.Core.Pages
{
    public partial class CutupGeneratorPage : MultiViewPage
    {
        // Play links event handler
        private void FreqGridControl_OpenPlayLinks(object sender, Controls.PlayLinkEventArgs e)
        {
            // The handler does nothing when there is no current hierarchy, no link map, an empty
            // play ID or no entry for that ID. Because the whole loop sits in one try, an
            // exception on any link ends it and the links after it are not opened.
            try
            {
                // Get play ID from the event args
                if (_currentHierarchy?.PlayLinks == null || string.IsNullOrEmpty(e.PlayId))
                    return;
                
                // Look up the play links using the play ID
                if (!_currentHierarchy.PlayLinks.TryGetValue(e.PlayId, out var linksList) || linksList == null)
                    return;
                
                // Open each link's path
                foreach (var link in linksList)
                {
                    // Null or empty paths are skipped because Process.Start throws on an empty
                    // FileName, which would stop the remaining links.
                    if (string.IsNullOrEmpty(link.Path))
                        continue;
                    
                    // UseShellExecute makes the shell open each path with its associated default
                    // program, so documents and links work, not only executables.
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = link.Path,
                        UseShellExecute = true
                    });
                }
            }
            catch (Exception ex)
            {
                // Reporting through the message service keeps the exception from escaping this
                // event handler into the grid control.
                ServiceRegistry.MessageService.HandleException("Error Opening Play Links", ex, null, false, null);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false the call comes from the finalizer, and managed objects must
            // not be touched. The components container is null when the designer added no
            // components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always runs, whatever the flag, so MultiViewPage can release its own resources.
            base.Dispose(disposing);
        }
    }
}
