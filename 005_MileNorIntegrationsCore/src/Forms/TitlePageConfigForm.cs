using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Helpers;
using MileNor.Core.Models.Settings;
using System.IO;
using ColorConverter = MileNor.Core.Helpers.ColorConverter;
using ImageConverter = MileNor.Core.Helpers.ImageConverter;

namespace MileNor.Integrations.Core.Forms
{
    public partial class TitlePageConfigForm : XtraForm
    {
        /// <summary>
        /// Only this field decides which logo BuildConfig saves. picLogo may show the user-logo
        /// fallback while this field stays null or empty, so that fallback is never saved.
        /// </summary>
        private string _logoBase64;
        /// <summary>
        /// These three fields are set only by the private constructor and are passed on only to the
        /// template generator. They may be null, since Edit defaults them to null.
        /// </summary>
        private readonly FolderRule _folderRule;
        private readonly SortRule _sortRule;
        private readonly IReadOnlyDictionary<string, string> _sampleElements;

        /// <summary>
        /// Builds the controls only. It leaves the rule fields null and skips LoadConfig, so the
        /// controls keep their designer defaults.
        /// </summary>
        public TitlePageConfigForm()
        {
            InitializeComponent();
        }

        private TitlePageConfigForm(
            TitlePageConfig existing,
            FolderRule folderRule,
            SortRule sortRule,
            IReadOnlyDictionary<string, string> sampleElements)
        {
            _folderRule = folderRule;
            _sortRule = sortRule;
            _sampleElements = sampleElements;
            // InitializeComponent must run before LoadConfig, because LoadConfig writes to the
            // controls it creates.
            InitializeComponent();
            LoadConfig(existing);
        }

        /// <summary>
        /// Returns a new config built from the controls when the user confirms with OK, or null
        /// when the dialog is cancelled or closed. The existing object is only read, never changed,
        /// and a null existing becomes a default config in LoadConfig.
        /// </summary>
        public static TitlePageConfig Edit(
            TitlePageConfig existing,
            FolderRule folderRule = null,
            SortRule sortRule = null,
            IReadOnlyDictionary<string, string> sampleElements = null)
        {
            using (var form = new TitlePageConfigForm(existing, folderRule, sortRule, sampleElements))
            {
                // The result is OK only after BtnOK_Click has passed its validation and set
                // DialogResult.
                if (form.ShowDialog() == DialogResult.OK)
                    return form.BuildConfig();
                return null;
            }
        }

        private void LoadConfig(TitlePageConfig config)
        {
            if (config == null) config = new TitlePageConfig();

            chkUseCustomTitlePageTemplate.Checked = (config.Mode == TitlePageMode.Custom);
            // Called directly because CheckedChanged is not raised when Checked keeps its current
            // value, as it does for a non-custom config. Without this call the controls would keep
            // their initial enabled state.
            UpdatePanelVisibility();

            // Logo
            _logoBase64 = config.LogoBase64;
            if (!string.IsNullOrEmpty(_logoBase64))
            {
                picLogo.Image = ImageConverter.Base64ToImage(_logoBase64);
            }
            else
            {
                // Default to User Logo if available
                try
                {
                    // The user logo is only displayed, not copied into _logoBase64, so confirming
                    // without choosing a logo saves none. Any exception here is swallowed and
                    // leaves the picture empty.
                    if (ServiceRegistry.IsInitialized)
                    {
                        picLogo.Image = ServiceRegistry.ConfigurationService.UserLogoAsImage;
                    }
                }
                catch { }
            }

            // Background Color
            try
            {
                // A null colour becomes #1E1E1E, which is the designer default of 30,30,30 (0x1E =
                // 30). If the stored string fails to parse, the catch sets the same colour
                // directly.
                colorBackground.Color = ColorConverter.FromHtmlHex(config.BackgroundColor ?? "#1E1E1E");
            }
            catch
            {
                colorBackground.Color = Color.FromArgb(30, 30, 30);
            }

            // Text Color
            try
            {
                colorText.Color = ColorConverter.FromHtmlHex(config.TextColor ?? "#FFFFFF");
            }
            catch
            {
                colorText.Color = Color.White;
            }

            // Template Path
            txtTemplatePath.Text = config.CustomTemplatePath ?? string.Empty;
            chkUseSampleData.Checked = config.UseSampleData;
            chkUseSampleData.ToolTip = "When checked, the generated template's placeholders are " +
                                       "pre-filled with example values from the first playlist under " +
                                       "this rule (e.g. an actual Down & Distance range name). Shape " +
                                       "names remain the internal keys, so substitution at render " +
                                       "time is unaffected.";
        }

        /// <summary>
        /// Colours are saved as HTML hex strings, which LoadConfig parses back with FromHtmlHex.
        /// The fields of both modes are filled whatever the mode, so the inactive group's values
        /// are kept for a later switch.
        /// </summary>
        private TitlePageConfig BuildConfig()
        {
            var config = new TitlePageConfig
            {
                Mode = chkUseCustomTitlePageTemplate.Checked
                    ? TitlePageMode.Custom
                    : TitlePageMode.AutoGenerate,
                LogoBase64 = _logoBase64,
                BackgroundColor = ColorConverter.ToHtmlHex(colorBackground.Color, false),
                TextColor = ColorConverter.ToHtmlHex(colorText.Color, false),
                CustomTemplatePath = txtTemplatePath.Text,
                UseSampleData = chkUseSampleData.Checked
            };

            return config;
        }
        private void ChkUseCustomTitlePageTemplate_CheckedChanged(object sender, EventArgs e)
        {
            UpdatePanelVisibility();
        }

        private void UpdatePanelVisibility()
        {
            bool isCustom = chkUseCustomTitlePageTemplate.Checked;
            lblLogo.Enabled = !isCustom;
            picLogo.Enabled = !isCustom;
            btnSelectLogo.Enabled = !isCustom;
            btnClearLogo.Enabled = !isCustom;
            lblBackgroundColor.Enabled = !isCustom;
            colorBackground.Enabled = !isCustom;
            lblTextColor.Enabled = !isCustom;
            colorText.Enabled = !isCustom;
            lblTemplatePath.Enabled = isCustom;
            txtTemplatePath.Enabled = isCustom;
            btnGenerateTemplate.Enabled = isCustom;
        }

        private void BtnSelectLogo_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Image Files|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All Files|*.*";
                openFileDialog.Title = "Select Logo Image";

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // The preview is decoded from the Base64 string that will be saved. If
                        // ImageToBase64 throws, the previous logo string is kept.
                        _logoBase64 = ImageConverter.ImageToBase64(openFileDialog.FileName);
                        picLogo.Image = ImageConverter.Base64ToImage(_logoBase64);
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show("Failed to load image: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void BtnClearLogo_Click(object sender, EventArgs e)
        {
            _logoBase64 = null;
            picLogo.Image = null;
        }

        private void TxtTemplatePath_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "PowerPoint Files|*.pptx|All Files|*.*";
                openFileDialog.Title = "Select Title Page Template";
                // Starts the dialog in the folder of the current path. The text editor is hidden,
                // so the path can be set only here or by generating a template.
                if (!string.IsNullOrEmpty(txtTemplatePath.Text))
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(txtTemplatePath.Text);

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                    txtTemplatePath.Text = openFileDialog.FileName;
            }
        }

        private void BtnGenerateTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                string savedPath = GenerateTemplate();
                // A null or empty result leaves the current path unchanged.
                if (!string.IsNullOrEmpty(savedPath))
                {
                    txtTemplatePath.Text = savedPath;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("Failed to generate template: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (chkUseCustomTitlePageTemplate.Checked)
            {
                // This check runs only in custom mode. In auto mode the path text is saved as-is,
                // even if the file does not exist.
                if (string.IsNullOrWhiteSpace(txtTemplatePath.Text) || !File.Exists(txtTemplatePath.Text))
                {
                    XtraMessageBox.Show("Please select a valid template file.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Setting DialogResult closes the modal form. The early return above skips it, so the
            // dialog stays open for the user to fix the path.
            DialogResult = DialogResult.OK;
        }

        private string GenerateTemplate()
        {
            // Depends on ServiceRegistry being available. Any exception here is caught and shown
            // by BtnGenerateTemplate_Click.
            string defaultFolder = Path.Combine(ServiceRegistry.AddInEnvironment.AppDocumentsPath, "CutupGeneratorTemplates");

            // Uses the colours and the sample checkbox as they are on screen, not the saved
            // config, so unsaved edits appear in the generated template.
            return Helpers.TitlePageTemplateGenerator.Generate(
                _folderRule,
                _sortRule,
                colorBackground.Color,
                colorText.Color,
                chkUseSampleData.Checked,
                _sampleElements,
                defaultFolder);
        }

        private void btnOpenTemplate_Click(object sender, EventArgs e)
        {
            // Uses the same existence test as BtnOK_Click, but applies it in either mode.
            if (string.IsNullOrEmpty(txtTemplatePath.Text) || !File.Exists(txtTemplatePath.Text))
            {
                XtraMessageBox.Show("Please select a valid template file first or press the Generate New Template button to create one.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            FileHelper.OpenFile(txtTemplatePath.Text);
        }
    }
}
