/*
 * Builds a modal dialog from a caption, a message, a notification type and an optional exception.
 * The constructor only stores these values. ConfigureDialog applies them during OnLoad, so they
 * take effect once ShowDialog loads the form. Show and Confirm first hide the waiting screen, then
 * show the form modally and dispose of it. The ticket button returns Yes, while Close or Escape
 * returns Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Enums;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// Modal message box used through Show and Confirm, and through the public error constructor
    /// that MessageHandler shows with its owner window.
    /// </summary>
    public class MessageViewForm : XtraForm
    {
        #region Members

        private string _details;
		private NotificationTypes _dialogType;

        private readonly string _caption;
        private readonly string _message;
        private readonly Exception _exception;
        private readonly bool _confirm;
        private readonly string _confirmText;
        private readonly string _cancelText;

        private PictureBox pbErrorIcon;
        private Panel panel1;
        private SimpleButton btnCopyDetails;
        private SimpleButton btnTicket;
        private SimpleButton btnClose;
        private MemoEdit txtMessage;
        private System.ComponentModel.IContainer components = null;

        #endregion


        public MessageViewForm(string caption, string message, Exception ex)
            : this(caption, message, NotificationTypes.Error, ex)
        {
        }

        /// <summary>
        /// Only stores values for ConfigureDialog to read at load time. confirmText and cancelText
        /// are used only when confirm is true.
        /// </summary>
        private MessageViewForm(string caption, string message, NotificationTypes dialogType,
            Exception ex = null, bool confirm = false, string confirmText = null, string cancelText = null)
        {
            InitializeComponent();

            _caption = caption;
            _message = message;
            _exception = ex;
            _confirm = confirm;

            _confirmText = confirmText;
            _cancelText = cancelText;

            IconOptions.Icon = ServiceRegistry.ConfigurationService.AddInIcon;

			ServiceRegistry.FontAndStyleService.SetFontAndStyle(this);

            _dialogType = dialogType;
		}

		protected override void OnLoad(EventArgs e)
		{
			// Configuration runs before base.OnLoad raises Load, so the icon, text and size are
			// already set when any Load handlers run.
			ConfigureDialog();
			base.OnLoad(e);
		}

        private void ConfigureDialog()
        {
            //Set the Text property to the Caption given... not sure why this doesn't wire up automatically
            Text = string.IsNullOrEmpty(_caption) ? _dialogType.ToString() : _caption;

            // Types other than these three leave the picture box empty.
            switch (_dialogType)
            {
                case NotificationTypes.Information:
		            pbErrorIcon.Image = SystemIcons.Information.ToBitmap();
                    break;
                case NotificationTypes.Warning:
		            pbErrorIcon.Image = SystemIcons.Warning.ToBitmap();
                    break;
                case NotificationTypes.Error:
		            pbErrorIcon.Image = SystemIcons.Error.ToBitmap();
                    break;
            }

            txtMessage.EditValue = _message;
            // With the designer height of 157, a CalcAutoHeight of 60 gives 74. Since 74 < 157,
            // scrollbars are hidden, hdelta is -83, and both the memo and the form shrink by 83.
            // Longer text keeps the ten-line height and gets a vertical scrollbar.
            var height = txtMessage.CalcAutoHeight() + 14;
            if (height < txtMessage.Height)
            {
                txtMessage.Properties.ScrollBars = ScrollBars.None;
                var h1 = txtMessage.Height; //Form initialized to 10 lines
                var h2 = height;           //Content of message being shown
                var hdelta = h2 - h1;
                txtMessage.Height = h2;
                Height += hdelta;
            }
            else
            {
                txtMessage.Properties.ScrollBars = ScrollBars.Vertical;
            }

            //Assume buttons are all hidden by default
            btnCopyDetails.Visible = false;

            //Confirm style
            if (_confirm)
            {
                // In confirm style the ticket button becomes the confirm button, which returns
                // Yes. btnClose returns Cancel under the caller's text.
                btnTicket.Visible = true;
                btnTicket.Text = _confirmText;
                btnClose.Text = _cancelText;
            }
            //Error style
            else if (_dialogType == NotificationTypes.Error)
            {
                // Copy Details appears only when an exception was passed and its ToString output
                // is non-empty. That is also the only path that fills _details.
                btnTicket.Visible = true;

                if (_exception != null)
                {
                    _details = _exception.ToString();
                    btnCopyDetails.Visible = !string.IsNullOrEmpty(_details);
                }
            }
            //Anything else
            else
            {
				//Info or Warning
		        btnTicket.Visible = false;
	        }
        }

		/// <summary>
		/// Returns Yes when the ticket button is clicked. It returns Cancel from btnClose or
		/// Escape, and also from Enter, because btnClose is both the accept and the cancel button.
		/// </summary>
		public static DialogResult Show(string caption, string message, NotificationTypes dialogType,
            Exception ex = null)
        {
	        using (var messageViewForm = new MessageViewForm(caption, message, dialogType, ex))
	        {
		        ServiceRegistry.WaitingService.Hide(); //I don't know the next sea this dialog appears, but we cannot have a WaitScreen while using this.
		        return messageViewForm.ShowDialog();
	        }
		}

        public static bool Confirm(string caption, string message, NotificationTypes dialogType, 
            string confirmText, string cancelText)
        {
            using (var messageViewForm = new MessageViewForm(caption, message, dialogType, confirm: true, confirmText: confirmText, cancelText: cancelText))
            {
                ServiceRegistry.WaitingService.Hide(); //I don't know the next sea this dialog appears, but we cannot have a WaitScreen while using this.
                // Any result other than Yes, including closing the window, counts as declined.
                var dlgResult = messageViewForm.ShowDialog();
                return dlgResult == DialogResult.Yes;
            }
        }

        #region Events

        private void btnCopyDetails_Click(object sender, EventArgs e)
        {
            // Reachable only in error style with exception details, since the button is hidden
            // otherwise.
            ServiceRegistry.ClipboardService.SetText(_details);
            XtraMessageBox.Show("Copied error details to the clipboard.", "Copied");
        }

        private void btnTicket_Click(object sender, EventArgs e)
        {
            // Yes is the result that Confirm treats as acceptance.
            DialogResult = DialogResult.Yes;
            Close();
        }

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The memo is laid out for ten lines at height 157. ConfigureDialog shrinks it and the
        /// form for short messages.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageViewForm));
            this.pbErrorIcon = new PictureBox();
            this.panel1 = new Panel();
            this.btnCopyDetails = new SimpleButton();
            this.btnTicket = new SimpleButton();
            this.btnClose = new SimpleButton();
            this.txtMessage = new MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.pbErrorIcon)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMessage.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pbErrorIcon
            // 
            this.pbErrorIcon.Location = new Point(33, 18);
            this.pbErrorIcon.Name = "pbErrorIcon";
            this.pbErrorIcon.Size = new Size(54, 50);
            this.pbErrorIcon.TabIndex = 0;
            this.pbErrorIcon.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.Controls.Add(this.btnCopyDetails);
            this.panel1.Controls.Add(this.btnTicket);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 185);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(515, 50);
            this.panel1.TabIndex = 0;
            // 
            // btnCopyDetails
            // 
            this.btnCopyDetails.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnCopyDetails.Appearance.Options.UseFont = true;
            this.btnCopyDetails.Location = new Point(12, 12);
            this.btnCopyDetails.Name = "btnCopyDetails";
            this.btnCopyDetails.Size = new Size(121, 23);
            this.btnCopyDetails.TabIndex = 5;
            this.btnCopyDetails.Text = "Copy Details";
            this.btnCopyDetails.Click += new EventHandler(this.btnCopyDetails_Click);
            // 
            // btnTicket
            // 
            this.btnTicket.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnTicket.Appearance.Options.UseFont = true;
            this.btnTicket.Location = new Point(186, 12);
            this.btnTicket.Name = "btnTicket";
            this.btnTicket.Size = new Size(236, 23);
            this.btnTicket.TabIndex = 4;
            this.btnTicket.Text = "Submit Support Ticket...";
            this.btnTicket.Click += new EventHandler(this.btnTicket_Click);
            // 
            // btnClose
            // 
            this.btnClose.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Appearance.Options.UseFont = true;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(428, 12);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new Point(93, 17);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Properties.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtMessage.Properties.Appearance.Options.UseFont = true;
            this.txtMessage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txtMessage.Properties.LinesCount = 10;
            this.txtMessage.Properties.ReadOnly = true;
            this.txtMessage.Properties.ScrollBars = ScrollBars.None;
            this.txtMessage.Size = new Size(410, 157);
            this.txtMessage.TabIndex = 2;
            // 
            // MessageViewForm
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(515, 235);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pbErrorIcon);
            this.Controls.Add(this.txtMessage);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.IconOptions.Image = ((Image)(resources.GetObject("MessageViewForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageViewForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Message";
            ((System.ComponentModel.ISupportInitialize)(this.pbErrorIcon)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtMessage.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
