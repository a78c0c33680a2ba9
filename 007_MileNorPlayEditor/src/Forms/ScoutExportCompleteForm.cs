/*
 * Shows a modal notice that an export finished, with the exported file's path and a library folder
 * path in read-only editors whose side buttons open them. ShowExportComplete builds the form,
 * fills both paths, enables each editor only when its path exists on disk, sets the first label,
 * then blocks until the user closes it. Each button handler closes the dialog first and then acts
 * on the path text.
 */
namespace MileNor.PlayEditor.Forms;

using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Core.Helpers;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

public class ScoutExportCompleteForm : XtraForm
{
    /// <summary>
    ///     Required designer variable.
    /// </summary>
    private readonly System.ComponentModel.IContainer components = null;
    private readonly bool _isPlaybook;
    private SimpleButton btnClose;
    private ButtonEdit txtTemplate;
    private LabelControl lblTemplate;
    private ButtonEdit txtPlayLibrary;
    private LabelControl labelControl2;
    private LabelControl labelControl3;

    public ScoutExportCompleteForm(bool isPlaybook)
    {
        InitializeComponent();

        _isPlaybook = isPlaybook;
    }

    public static void ShowExportComplete(string template, string libraryPath, bool isPlaybook = true)
    {
        using var showQuickTest = new ScoutExportCompleteForm(isPlaybook);
        showQuickTest.txtTemplate.Text = template;
        // Empty or null text fails the first test before any disk check.
        showQuickTest.txtTemplate.Enabled = !string.IsNullOrEmpty(template) && File.Exists(template);
        showQuickTest.txtPlayLibrary.Text = libraryPath;
        showQuickTest.txtPlayLibrary.Enabled = !string.IsNullOrEmpty(libraryPath) && Directory.Exists(libraryPath);
        showQuickTest.lblTemplate.Text = isPlaybook ? "Playbook:" : "Script:";

        // Blocks until closed; the using declaration disposes the form once the method returns.
        showQuickTest.ShowDialog();
    }

    /// <summary>
    ///     Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///     Required method for Designer support - do not modify
    ///     the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var editorButtonImageOptions1 = new EditorButtonImageOptions();
        var serializableAppearanceObject1 = new SerializableAppearanceObject();
        var serializableAppearanceObject2 = new SerializableAppearanceObject();
        var serializableAppearanceObject3 = new SerializableAppearanceObject();
        var serializableAppearanceObject4 = new SerializableAppearanceObject();
        var editorButtonImageOptions2 = new EditorButtonImageOptions();
        var serializableAppearanceObject5 = new SerializableAppearanceObject();
        var serializableAppearanceObject6 = new SerializableAppearanceObject();
        var serializableAppearanceObject7 = new SerializableAppearanceObject();
        var serializableAppearanceObject8 = new SerializableAppearanceObject();
        var editorButtonImageOptions3 = new EditorButtonImageOptions();
        var serializableAppearanceObject9 = new SerializableAppearanceObject();
        var serializableAppearanceObject10 = new SerializableAppearanceObject();
        var serializableAppearanceObject11 = new SerializableAppearanceObject();
        var serializableAppearanceObject12 = new SerializableAppearanceObject();
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(ScoutExportCompleteForm));
        btnClose = new SimpleButton();
        txtTemplate = new ButtonEdit();
        lblTemplate = new LabelControl();
        txtPlayLibrary = new ButtonEdit();
        labelControl2 = new LabelControl();
        labelControl3 = new LabelControl();
        ((System.ComponentModel.ISupportInitialize)txtTemplate.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)txtPlayLibrary.Properties).BeginInit();
        SuspendLayout();
        // 
        // btnClose
        // 
        btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnClose.DialogResult = DialogResult.Cancel;
        btnClose.Location = new Point(411, 120);
        btnClose.Name = "btnClose";
        btnClose.Size = new Size(75, 23);
        btnClose.TabIndex = 0;
        btnClose.Text = "Close";
        // 
        // txtTemplate
        // 
        txtTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtTemplate.Location = new Point(74, 47);
        txtTemplate.Name = "txtTemplate";
        txtTemplate.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Left, "", -1, true, true, false, editorButtonImageOptions1, new KeyShortcut(Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "Open Playbook", null, null, ToolTipAnchor.Default), new EditorButton(ButtonPredefines.Close, "", -1, true, true, false, editorButtonImageOptions2, new KeyShortcut(Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, "Open Playbook Folder", null, null, ToolTipAnchor.Default) });
        txtTemplate.Properties.ReadOnly = true;
        txtTemplate.Properties.UseReadOnlyAppearance = false;
        txtTemplate.Properties.ButtonClick += txtTemplate_Properties_ButtonClick;
        txtTemplate.Size = new Size(412, 20);
        txtTemplate.TabIndex = 1;
        // 
        // lblTemplate
        // 
        lblTemplate.Location = new Point(12, 50);
        lblTemplate.Name = "lblTemplate";
        lblTemplate.Size = new Size(47, 13);
        lblTemplate.TabIndex = 2;
        lblTemplate.Text = "Playbook:";
        // 
        // txtPlayLibrary
        // 
        txtPlayLibrary.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtPlayLibrary.Location = new Point(74, 83);
        txtPlayLibrary.Name = "txtPlayLibrary";
        txtPlayLibrary.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Close, "", -1, true, true, false, editorButtonImageOptions3, new KeyShortcut(Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, "Open Play Library Folder", null, null, ToolTipAnchor.Default) });
        txtPlayLibrary.Properties.ReadOnly = true;
        txtPlayLibrary.Properties.UseReadOnlyAppearance = false;
        txtPlayLibrary.Properties.ButtonClick += txtPlayLibrary_Properties_ButtonClick;
        txtPlayLibrary.Size = new Size(412, 20);
        txtPlayLibrary.TabIndex = 3;
        // 
        // labelControl2
        // 
        labelControl2.Location = new Point(12, 86);
        labelControl2.Name = "labelControl2";
        labelControl2.Size = new Size(56, 13);
        labelControl2.TabIndex = 4;
        labelControl2.Text = "Play Library";
        // 
        // labelControl3
        // 
        labelControl3.Location = new Point(12, 12);
        labelControl3.Name = "labelControl3";
        labelControl3.Size = new Size(148, 13);
        labelControl3.TabIndex = 5;
        labelControl3.Text = "Export completed successfully.";
        // 
        // ScoutExportCompleteForm
        // 
        this.AcceptButton = btnClose;
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = btnClose;
        this.ClientSize = new Size(498, 158);
        this.Controls.Add(labelControl3);
        this.Controls.Add(labelControl2);
        this.Controls.Add(txtPlayLibrary);
        this.Controls.Add(lblTemplate);
        this.Controls.Add(txtTemplate);
        this.Controls.Add(btnClose);
        this.IconOptions.Image = (System.Drawing.Image)resources.GetObject("ScoutExportCompleteForm.IconOptions.Image");
        this.MaximizeBox = false;
        this.MaximumSize = new Size(1000, 200);
        this.MinimizeBox = false;
        this.MinimumSize = new Size(500, 100);
        this.Name = "ScoutExportCompleteForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Accel Export Complete";
        ((System.ComponentModel.ISupportInitialize)txtTemplate.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)txtPlayLibrary.Properties).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }


    private void txtTemplate_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        // For a modal dialog, Close hides without disposing, so the editor text read below is
        // still available.
        Close();

        if (e.Button.Kind == ButtonPredefines.Close)
        {
            // Close-kind button opens the containing folder, e.g. "C:\out\plan.xml" gives
            // "C:\out".
            FileHelper.ExploreFolder(Path.GetDirectoryName(txtTemplate.Text), true);
        }
        else if (e.Button.Kind == ButtonPredefines.Left)
        {
            FileHelper.OpenFileWaitForSync(txtTemplate.Text, null, "Open File", 4, 5000, 500);
        }
    }

    private void txtPlayLibrary_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        Close();

        // The library path is a folder itself, so it is opened as is.
        FileHelper.ExploreFolder(txtPlayLibrary.Text, true);
    }

    #endregion
}
