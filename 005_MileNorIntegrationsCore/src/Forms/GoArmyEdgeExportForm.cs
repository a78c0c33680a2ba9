/*
 * Shows a modal three-tab dialog for export settings and, when it is confirmed, saves the edited
 * settings and returns the chosen play range. The static TryGetExportOptions method gets the
 * settings service from ServiceRegistry, copies its stored values into the tab controls and shows
 * the form. If the result is OK, it copies the control values back and saves them. btnExport_Click
 * acts as the gate: it closes the form with OK only after the export folder and the range pass
 * their checks.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Core.RenlaNo;

namespace MileNor.Integrations.Core.Forms;

public class GoArmyEdgeExportForm : XtraForm
{
    #region Fields

    private XtraTabControl xtraTabControl1;
    private XtraTabPage xtraTabPageGoArmyEdge;
    private XtraTabPage xtraTabPageExport;
    private XtraTabPage xtraTabPageParsing;
    private SimpleButton btnExport;
    private SimpleButton btnCancel;
    private Export3DGoArmyEdgeControl export3DGoArmyEdgeControl;
    private Export3DSettingsControl export3DSettingsControl;
    private Export3DParsingControl export3DParsingControl;
    private IContainer components = null;

    #endregion

    #region Construction

    /// <summary>
    /// The constructor is private, so the only way to get an instance is through
    /// TryGetExportOptions, which disposes the form with a using declaration.
    /// </summary>
    private GoArmyEdgeExportForm()
    {
        InitializeComponent();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns true only when the settings service is found and the user confirms the dialog. In
    /// every other case range stays null. The count argument sets the slide count on the export
    /// tab, and layers fills the parsing tab's layer list.
    /// </summary>
    public static bool TryGetExportOptions(int count, IEnumerable<string> layers, out int[]? range)
    {
        bool result = false;
        range = null;

        if (ServiceRegistry.TryGet<IGoArmyEdgeSettings>(out var goArmyEdgeSettings))
        {
            using var form = new GoArmyEdgeExportForm();
            // If no settings object exists yet, a new GAESettings is assigned to the service
            // property here. That means the later Save call writes to an object the service holds.
            goArmyEdgeSettings!.GoArmyEdgeSettings ??= new GAESettings();
            var goArmyEdgeSettingsValue = goArmyEdgeSettings.GoArmyEdgeSettings;

            // The stored values replace the designer defaults, such as Formations and 0.95, so the
            // dialog opens with the last saved choices.
            form.export3DGoArmyEdgeControl.Section = goArmyEdgeSettingsValue.ExportSection;
            form.export3DGoArmyEdgeControl.YardLine = goArmyEdgeSettingsValue.YardLine;
            form.export3DGoArmyEdgeControl.YardLineUseLANTATRA = goArmyEdgeSettingsValue.YardLineUseLANTATRA;
            form.export3DGoArmyEdgeControl.FieldType = goArmyEdgeSettingsValue.FieldType;
            form.export3DGoArmyEdgeControl.PositionMappings = goArmyEdgeSettingsValue.PositionMappings;
            form.export3DGoArmyEdgeControl.ScaleTo = goArmyEdgeSettingsValue.ScaleTo;
            form.export3DGoArmyEdgeControl.ExcludeDefenseDottedLines = goArmyEdgeSettingsValue.ExcludeDefenseDottedLines;
            form.export3DGoArmyEdgeControl.NumberPlays = goArmyEdgeSettingsValue.NumberPlayNames;
            
            form.export3DSettingsControl.ExportFolder = goArmyEdgeSettingsValue.ExportFolder;
            // The slide count comes from the caller and is never written back to the settings.
            form.export3DSettingsControl.SlideCount = count;

            form.export3DParsingControl.MatchRouteColor = goArmyEdgeSettingsValue.ParserSettings.MatchRouteColor;
            form.export3DParsingControl.SearchJerseyNumbersForDefense = goArmyEdgeSettingsValue.ParserSettings.UseJerseyForDefense;
            form.export3DParsingControl.ProcessDefenseFirst = goArmyEdgeSettingsValue.ParserSettings.ProcessDefenseFirst;
            form.export3DParsingControl.PlayerComparisonPercentage = goArmyEdgeSettingsValue.ParserSettings.PlayerComparisonPercentage;
            form.export3DParsingControl.SetLayers(layers, goArmyEdgeSettingsValue.ParserSettings.IgnoreLayers);

            // Settings are changed and saved only on OK. Cancel or closing the window leaves them
            // as they were.
            if (form.ShowDialog() == DialogResult.OK)
            {
                goArmyEdgeSettingsValue.ExportSection = form.export3DGoArmyEdgeControl.Section;
                goArmyEdgeSettingsValue.YardLine = form.export3DGoArmyEdgeControl.YardLine;
                goArmyEdgeSettingsValue.YardLineUseLANTATRA = form.export3DGoArmyEdgeControl.YardLineUseLANTATRA;
                goArmyEdgeSettingsValue.FieldType = form.export3DGoArmyEdgeControl.FieldType;
                goArmyEdgeSettingsValue.PositionMappings = form.export3DGoArmyEdgeControl.PositionMappings;
                goArmyEdgeSettingsValue.ScaleTo = form.export3DGoArmyEdgeControl.ScaleTo;
                goArmyEdgeSettingsValue.ExcludeDefenseDottedLines = form.export3DGoArmyEdgeControl.ExcludeDefenseDottedLines;
                goArmyEdgeSettingsValue.NumberPlayNames = form.export3DGoArmyEdgeControl.NumberPlays;
                goArmyEdgeSettingsValue.ExportFolder = form.export3DSettingsControl.ExportFolder;
                goArmyEdgeSettingsValue.ParserSettings.MatchRouteColor = form.export3DParsingControl.MatchRouteColor;
                goArmyEdgeSettingsValue.ParserSettings.UseJerseyForDefense = form.export3DParsingControl.SearchJerseyNumbersForDefense;
                goArmyEdgeSettingsValue.ParserSettings.ProcessDefenseFirst = form.export3DParsingControl.ProcessDefenseFirst;
                goArmyEdgeSettingsValue.ParserSettings.PlayerComparisonPercentage = form.export3DParsingControl.PlayerComparisonPercentage;
                // The layers selected in the parsing control are stored as IgnoreLayers. This is
                // the same list passed as the second argument to SetLayers when the dialog opens.
                goArmyEdgeSettingsValue.ParserSettings.IgnoreLayers = form.export3DParsingControl.SelectedLayers.ToArray();
                goArmyEdgeSettingsValue.Save();

                result = true;
                // The range is returned to the caller but not saved.
                range = form.export3DSettingsControl.Range;
            }
        }
        else
        {
            // When the service is missing, no dialog is shown and the method returns false.
            ServiceRegistry.MessageService.HandleWarning("GoArmyEdge settings service is not available.");
        }


        return result;
    }

    /// <summary>
    /// The folder is checked before the range, so a bad folder hides any range warning. After a
    /// warning the dialog stays open. Because btnExport is the AcceptButton, pressing Enter also
    /// runs this check.
    /// </summary>
    private void btnExport_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrWhiteSpace(export3DSettingsControl.ExportFolder)
            || !Directory.Exists(export3DSettingsControl.ExportFolder))
        {
            ServiceRegistry.MessageService.HandleWarning("The Export Folder is not valid, select a valid folder to export to.");
        }
        else if (!export3DSettingsControl.IsRangeValid)
        {
            ServiceRegistry.MessageService.HandleWarning("The Play Range is not valid, please correct it before exporting.");
        }
        else
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }
    #endregion

    #region Designer

    /// <summary>
    /// Disposes the designer component container before the base form cleans up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The Cancel button has DialogResult.Cancel and is the CancelButton, so both it and Escape
    /// close the dialog without running the export checks.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(GoArmyEdgeExportForm));
        xtraTabControl1 = new XtraTabControl();
        xtraTabPageGoArmyEdge = new XtraTabPage();
        export3DGoArmyEdgeControl = new Export3DGoArmyEdgeControl();
        xtraTabPageExport = new XtraTabPage();
        export3DSettingsControl = new Export3DSettingsControl();
        xtraTabPageParsing = new XtraTabPage();
        export3DParsingControl = new Export3DParsingControl();
        btnExport = new SimpleButton();
        btnCancel = new SimpleButton();
        ((ISupportInitialize)xtraTabControl1).BeginInit();
        xtraTabControl1.SuspendLayout();
        xtraTabPageGoArmyEdge.SuspendLayout();
        xtraTabPageExport.SuspendLayout();
        xtraTabPageParsing.SuspendLayout();
        SuspendLayout();
        // 
        // xtraTabControl1
        // 
        xtraTabControl1.Location = new Point(12, 12);
        xtraTabControl1.Name = "xtraTabControl1";
        xtraTabControl1.SelectedTabPage = xtraTabPageGoArmyEdge;
        xtraTabControl1.Size = new Size(489, 413);
        xtraTabControl1.TabIndex = 0;
        xtraTabControl1.TabPages.AddRange(new XtraTabPage[] { xtraTabPageGoArmyEdge, xtraTabPageExport, xtraTabPageParsing });
        // 
        // xtraTabPageGoArmyEdge
        // 
        xtraTabPageGoArmyEdge.Controls.Add(export3DGoArmyEdgeControl);
        xtraTabPageGoArmyEdge.Name = "xtraTabPageGoArmyEdge";
        xtraTabPageGoArmyEdge.Size = new Size(487, 388);
        xtraTabPageGoArmyEdge.Text = "Go Army Edge";
        // 
        // export3DGoArmyEdgeControl
        // 
        export3DGoArmyEdgeControl.Location = new Point(3, 4);
        export3DGoArmyEdgeControl.Name = "export3DGoArmyEdgeControl";
        export3DGoArmyEdgeControl.Section = PlaybookSectionType.Formations;
        export3DGoArmyEdgeControl.Size = new Size(447, 372);
        export3DGoArmyEdgeControl.TabIndex = 0;
        // 
        // xtraTabPageExport
        // 
        xtraTabPageExport.Controls.Add(export3DSettingsControl);
        xtraTabPageExport.Name = "xtraTabPageExport";
        xtraTabPageExport.Size = new Size(487, 388);
        xtraTabPageExport.Text = "Export";
        // 
        // export3DSettingsControl
        // 
        export3DSettingsControl.ExportAll = true;
        export3DSettingsControl.ExportFolder = "";
        export3DSettingsControl.Location = new Point(3, 3);
        export3DSettingsControl.Name = "export3DSettingsControl";
        export3DSettingsControl.Size = new Size(487, 150);
        export3DSettingsControl.SlideCount = 0;
        export3DSettingsControl.TabIndex = 0;
        // 
        // xtraTabPageParsing
        // 
        xtraTabPageParsing.Controls.Add(export3DParsingControl);
        xtraTabPageParsing.Name = "xtraTabPageParsing";
        xtraTabPageParsing.Size = new Size(487, 388);
        xtraTabPageParsing.Text = "Parsing";
        // 
        // export3DParsingControl
        // 
        export3DParsingControl.Location = new Point(3, 3);
        export3DParsingControl.MatchRouteColor = false;
        export3DParsingControl.Name = "export3DParsingControl";
        export3DParsingControl.PlayerComparisonPercentage = 0.95;
        export3DParsingControl.ProcessDefenseFirst = false;
        export3DParsingControl.SearchJerseyNumbersForDefense = false;
        export3DParsingControl.Size = new Size(299, 290);
        export3DParsingControl.TabIndex = 0;
        // 
        // btnExport
        // 
        btnExport.Location = new Point(426, 441);
        btnExport.Name = "btnExport";
        btnExport.Size = new Size(75, 23);
        btnExport.TabIndex = 1;
        btnExport.Text = "Export";
        btnExport.Click += btnExport_Click;
        // 
        // btnCancel
        // 
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new Point(345, 441);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(75, 23);
        btnCancel.TabIndex = 2;
        btnCancel.Text = "Cancel";
        // 
        // GoArmyEdgeExportForm
        // 
        AcceptButton = btnExport;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnCancel;
        ClientSize = new Size(513, 476);
        Controls.Add(btnCancel);
        Controls.Add(btnExport);
        Controls.Add(xtraTabControl1);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        IconOptions.Image = (Image)resources.GetObject("GoArmyEdgeExportForm.IconOptions.Image");
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "GoArmyEdgeExportForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Go Army Edge Export Settings";
        ((ISupportInitialize)xtraTabControl1).EndInit();
        xtraTabControl1.ResumeLayout(false);
        xtraTabPageGoArmyEdge.ResumeLayout(false);
        xtraTabPageExport.ResumeLayout(false);
        xtraTabPageParsing.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion
}
