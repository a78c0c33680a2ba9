/*
 * Builds a welcome page that turns a list of page data into a picture slider, with the title and
 * bullet list below following the current slide. The Pages setter decodes each page's picture
 * bytes into a slide, and records in _slidePageIndices which page each slide belongs to. It then
 * sizes the slider's layout row to the first picture's aspect ratio. Slide changes use that
 * mapping to refresh the text. The button switches the owning MultiViewControl to its OK view.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core.Controls;
using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MileNor.Core.Pages
{
    public class FirstTimePage : MultiViewPage
    {
        private MultiViewControl _multiViewControl;
        private List<PagePlayData> _pages;
        // Page index shown by each slide, since pages without a usable picture add no slide.
        private readonly List<int> _slidePageIndices = new List<int>();
        private TableLayoutPanel contentPanel;
        private PictureBox logoControl;
        private LabelControl titleLabel;
        private ImageSlider imageSlider;
        private MemoEdit listMemoEdit;
        private SimpleButton simpleButton1;
        private PanelControl panelControl;
        private IContainer components = null;

        public FirstTimePage(MultiViewControl multiViewControl)
        {
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            // Controls must exist before Pages is assigned, because the setter fills imageSlider
            // and rewrites contentPanel rows.
            InitializeComponent();
            ServiceRegistry.FontAndStyleService.SetFontAndStyle(Controls);
            Pages = ServiceRegistry.ConfigurationService.GetFirstTimePages();
            logoControl.Image = ServiceRegistry.ConfigurationService.AddInLogoAsImage;
        }
        public List<PagePlayData> Pages
        {
            get => _pages;
            set
            {
                _pages = value;
                // Slides are rebuilt before the row is resized, because the resize reads the first
                // slide image.
                InitializeSlideContent();
                UpdateSliderRowHeight();
            }
        }
        private void UpdateSliderRowHeight()
        {
            // With no pages, the slider row keeps its current height, which is 300 as set in
            // InitializeComponent.
            if (_pages == null || !_pages.Any()) return;

            // Only the first slide sets the height, so later pictures with other proportions are
            // zoomed into the same row.
            var firstImage = imageSlider.Images.Count > 0 ? imageSlider.Images[0] : null;

            //Hide slider if no valid first image exists
            if (firstImage == null || firstImage.Width <= 0 || firstImage.Height <= 0)
            {
                imageSlider.Visible = false;
                contentPanel.RowStyles[2] = new RowStyle(SizeType.Absolute, 0f);
                return;
            }

            // Example: an 800x400 picture gives a ratio of 2, so a width of 300 gives a row height
            // of 150.
            float aspectRatio = (float)firstImage.Width / firstImage.Height;
            // Before layout the owning control may report zero width, so the page's own width less
            // 20 is used instead.
            int width = _multiViewControl.Width > 0
                ? _multiViewControl.Width
                : this.Width - 20; /* subtract padding */

            int newHeight = (int)(width / aspectRatio);
            imageSlider.Height = newHeight;
            // Row 2 holds the slider, following the row order in InitializeComponent.
            contentPanel.RowStyles[2] = new RowStyle(SizeType.Absolute, newHeight);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Force resize after slider is laid out
            if (_pages != null)
            {
                UpdateSliderRowHeight();
            }
        }
        private void InitializeSlideContent()
        {
            if (_pages == null) return;

            // Clear old images and dispose of them to free memory
            var oldImages = imageSlider.Images.Cast<Image>().ToList();
            imageSlider.Images.Clear();

            foreach (var oldImage in oldImages)
                oldImage?.Dispose();

            // Add new images from page data
            _slidePageIndices.Clear();
            int pageIndex = 0;
            foreach (var page in _pages)
            {
                // A page whose picture fails to decode still counts toward pageIndex but gets no
                // slide. For example, if page 1 of pages 0–2 fails, the slide indices are [0, 2].
                Image image = TryDecode(page.ImageBytes, page.Title);
                if (image != null)
                {
                    imageSlider.Images.Add(image);
                    _slidePageIndices.Add(pageIndex);
                }
                pageIndex++;
            }

            // Manage visibility of the slider itself
            imageSlider.Visible = imageSlider.Images.Count > 0;

            // Reset to the first slide
            if (imageSlider.Images.Count > 0)
            {
                imageSlider.CurrentImageIndex = 0;
            }

            // The text shown is for the page behind the first slide, or for page 0 when no picture
            // decoded.
            UpdateContent(_slidePageIndices.Count > 0 ? _slidePageIndices[0] : 0);
        }

        private static Image TryDecode(byte[] bytes, string pageTitle)
        {
            if (bytes == null || bytes.Length == 0) return null;

            try
            {
                // The decoded image is copied into a new Bitmap because an image from
                // Image.FromStream needs its stream kept open; the copy lets both be disposed
                // here.
                using (var ms = new System.IO.MemoryStream(bytes))
                using (var img = Image.FromStream(ms))
                    return new Bitmap(img); // copy out; stream no longer needed
            }
            catch (Exception ex) when (ex is ArgumentException
                                    || ex is OutOfMemoryException
                                    || ex is ExternalException)
            {
                // Only the exception types GDI+ raises for bad or unsupported data are logged and
                // turned into null; any other exception propagates to the caller.
                ServiceRegistry.AddInLogService.AddError(
                    $"Could not show the picture for the welcome page '{pageTitle}'; the page opens without it.", ex, null);
                return null;
            }
        }
        private void UpdateContent(int index)
        {
            // An out-of-range index leaves the title and list unchanged.
            if (_pages == null || index < 0 || index >= _pages.Count) return;

            var page = _pages[index];

            // A null title leaves the label text null.
            titleLabel.Text = page.Title?.ToUpper();
            // Combine list items into a single string with line breaks
            string combinedText = string.Join("\r\n", page.ListItems.Select(item => "• " + item));
            // Example: items ["A", "B"] become "• A\r\n• B".
            listMemoEdit.Text = combinedText;
        }

        private void imageSlider_CurrentImageIndexChanged(object sender, ImageSliderCurrentImageIndexChangedEventArgs e)
        {
            if (_pages != null && imageSlider.CurrentImageIndex >= 0 && imageSlider.CurrentImageIndex < _slidePageIndices.Count)
            {
                // Slide positions are translated to page positions, because skipped pages make the
                // two differ.
                UpdateContent(_slidePageIndices[imageSlider.CurrentImageIndex]);
            }
        }

        /// <summary>
        /// Allows external navigation to a specific slide index programmatically.
        /// </summary>
        public void NavigateToPage(int index)
        {
            if (_pages != null && index >= 0 && index < _pages.Count)
            {
                imageSlider.CurrentImageIndex = index; 
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Leaves the welcome page by asking the owning control to show its OK view.
            _multiViewControl.SetOkView();
        }
        private void FirstTimePage_Load(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out one column with five rows: logo, title, slider, list and button. The percent
        /// row for the list takes whatever height the slider row leaves, and the slider and button
        /// events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.contentPanel = new TableLayoutPanel();
            this.logoControl = new PictureBox();
            this.titleLabel = new LabelControl();
            this.imageSlider = new ImageSlider();
            this.listMemoEdit = new MemoEdit();
            this.simpleButton1 = new SimpleButton();
            this.panelControl = new PanelControl();
            this.contentPanel.SuspendLayout();
            ((ISupportInitialize)(this.logoControl)).BeginInit();
            ((ISupportInitialize)(this.imageSlider)).BeginInit();
            ((ISupportInitialize)(this.listMemoEdit.Properties)).BeginInit();
            ((ISupportInitialize)(this.panelControl)).BeginInit();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = Color.Transparent;
            this.contentPanel.ColumnCount = 1;
            this.contentPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.contentPanel.Controls.Add(this.logoControl, 0, 0);
            this.contentPanel.Controls.Add(this.titleLabel, 0, 1);
            this.contentPanel.Controls.Add(this.imageSlider, 0, 2);
            this.contentPanel.Controls.Add(this.listMemoEdit, 0, 3);
            this.contentPanel.Controls.Add(this.simpleButton1, 0, 4);
            this.contentPanel.Dock = DockStyle.Fill;
            this.contentPanel.Location = new Point(2, 2);
            this.contentPanel.Margin = new Padding(0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.RowCount = 5;
            this.contentPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.contentPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.contentPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 300F));
            this.contentPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.contentPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            this.contentPanel.Size = new Size(216, 621);
            this.contentPanel.TabIndex = 0;
            // 
            // logoControl
            // 
            this.logoControl.Dock = DockStyle.Fill;
            this.logoControl.Location = new Point(10, 5);
            this.logoControl.Margin = new Padding(10, 5, 10, 5);
            this.logoControl.Name = "logoControl";
            this.logoControl.Size = new Size(196, 40);
            this.logoControl.SizeMode = PictureBoxSizeMode.Zoom;
            this.logoControl.TabIndex = 0;
            this.logoControl.TabStop = false;
            // 
            // titleLabel
            // 
            this.titleLabel.Appearance.Font = new Font("Tahoma", 20.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Appearance.Options.UseFont = true;
            this.titleLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.titleLabel.Dock = DockStyle.Fill;
            this.titleLabel.Location = new Point(10, 55);
            this.titleLabel.Margin = new Padding(10, 5, 10, 5);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new Size(196, 40);
            this.titleLabel.TabIndex = 1;
            // 
            // imageSlider
            // 
            this.imageSlider.Appearance.BackColor = SystemColors.Control;
            this.imageSlider.Appearance.Options.UseBackColor = true;
            this.imageSlider.BorderStyle = BorderStyles.NoBorder;
            this.imageSlider.Dock = DockStyle.Fill;
            this.imageSlider.LayoutMode = ImageLayoutMode.ZoomInside;
            this.imageSlider.Location = new Point(10, 105);
            this.imageSlider.Margin = new Padding(10, 5, 10, 5);
            this.imageSlider.Name = "imageSlider";
            this.imageSlider.Size = new Size(196, 290);
            this.imageSlider.TabIndex = 2;
            this.imageSlider.CurrentImageIndexChanged += new ImageSliderCurrentImageIndexChangedEventHandler(this.imageSlider_CurrentImageIndexChanged);
            // 
            // listMemoEdit
            // 
            this.listMemoEdit.Dock = DockStyle.Fill;
            this.listMemoEdit.Location = new Point(10, 405);
            this.listMemoEdit.Margin = new Padding(10, 5, 10, 5);
            this.listMemoEdit.Name = "listMemoEdit";
            this.listMemoEdit.Properties.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.listMemoEdit.Properties.Appearance.Options.UseFont = true;
            this.listMemoEdit.Properties.BorderStyle = BorderStyles.Simple;
            this.listMemoEdit.Properties.ReadOnly = true;
            this.listMemoEdit.Properties.ScrollBars = ScrollBars.None;
            this.listMemoEdit.Size = new Size(196, 166);
            this.listMemoEdit.TabIndex = 3;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.simpleButton1.Appearance.Options.UseFont = true;
            this.simpleButton1.Dock = DockStyle.Right;
            this.simpleButton1.Location = new Point(76, 579);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new Size(137, 39);
            this.simpleButton1.TabIndex = 4;
            this.simpleButton1.Text = "Get Started";
            this.simpleButton1.Click += new EventHandler(this.simpleButton1_Click);
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.contentPanel);
            this.panelControl.Dock = DockStyle.Fill;
            this.panelControl.Location = new Point(0, 0);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new Size(220, 625);
            this.panelControl.TabIndex = 1;
            // 
            // FirstTimePage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelControl);
            this.Name = "FirstTimePage";
            this.Size = new Size(220, 625);
            this.Load += new EventHandler(this.FirstTimePage_Load);
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            ((ISupportInitialize)(this.logoControl)).EndInit();
            ((ISupportInitialize)(this.imageSlider)).EndInit();
            ((ISupportInitialize)(this.listMemoEdit.Properties)).EndInit();
            ((ISupportInitialize)(this.panelControl)).EndInit();
            this.panelControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void getStartedButton_Click(object sender, EventArgs e)
        {
            _multiViewControl.SetActiveView("GetStarted");
        }
    }
}
