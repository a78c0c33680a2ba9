/*
 * Modal prompt for a verification code. TryGetVerificationCode hides the waiting indicator, titles
 * the form with the partner's display name and shows it. It returns true with the typed text only
 * on OK; otherwise code is an empty string.
 */
using MileNor.Core;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Structs;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Forms
{
	public class UserVerificationCodeForm : XtraForm
	{
		private ImageList imageList;
		private SimpleButton btnLogo;
		private SimpleButton btnCancel;
		private SimpleButton btnSubmit;
		private TextEdit txtCode;
		private LabelControl labelControl1;
		private IContainer components = null;

		/// <summary>
		/// Private, so the form is only created through TryGetVerificationCode.
		/// </summary>
		private UserVerificationCodeForm()
		{
			this.InitializeComponent();
		}

		public static bool TryGetVerificationCode(string target, out string code)
		{
			ServiceRegistry.WaitingService.Hide();

			using (UserVerificationCodeForm form = new UserVerificationCodeForm())
			{
				form.Text = $"Enter {IntegrationPartners.GetPartnerDisplayName(target)} verification code";

				var result = form.ShowDialog();

				if (result == DialogResult.OK)
				{
					// Read inside the using block, before the form and its text box are disposed.
					code = form.txtCode.Text;

					return true;
				}
			}

			code = String.Empty;

			return false;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			this.UpdateUI();
		}

		/// <summary>
		/// Submit stays disabled until the code box holds at least one character.
		/// </summary>
		private void UpdateUI()
		{
			this.btnSubmit.Enabled = !String.IsNullOrEmpty(this.txtCode.Text);
		}

		private void txtCode_EditValueChanged(object sender, EventArgs e)
		{
			this.UpdateUI();
		}

		private void btnSubmit_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UserVerificationCodeForm));
			this.imageList = new ImageList(this.components);
			this.btnLogo = new SimpleButton();
			this.btnCancel = new SimpleButton();
			this.btnSubmit = new SimpleButton();
			this.txtCode = new TextEdit();
			this.labelControl1 = new LabelControl();
			((ISupportInitialize)(this.txtCode.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "Hudl-64.png");
			this.imageList.Images.SetKeyName(1, "Catapult-64.png");
			this.imageList.Images.SetKeyName(2, "QwikCut-64.png");
			this.imageList.Images.SetKeyName(3, "Learn2Win.png");
			// 
			// btnLogo
			// 
			this.btnLogo.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.btnLogo.Appearance.ForeColor = System.Drawing.Color.Transparent;
			this.btnLogo.Appearance.Options.UseBackColor = true;
			this.btnLogo.Appearance.Options.UseForeColor = true;
			this.btnLogo.ImageOptions.ImageKey = "Hudl-64.png";
			this.btnLogo.ImageOptions.ImageList = this.imageList;
			this.btnLogo.Location = new System.Drawing.Point(24, 29);
			this.btnLogo.Name = "btnLogo";
			this.btnLogo.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
			this.btnLogo.Size = new System.Drawing.Size(70, 66);
			this.btnLogo.TabIndex = 12;
			this.btnLogo.Text = "btnLogo";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(170, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			// 
			// btnSubmit
			// 
			this.btnSubmit.Location = new System.Drawing.Point(251, 72);
			this.btnSubmit.Name = "btnSubmit";
			this.btnSubmit.Size = new System.Drawing.Size(75, 23);
			this.btnSubmit.TabIndex = 10;
			this.btnSubmit.Text = "Submit";
			this.btnSubmit.Click += new EventHandler(this.btnSubmit_Click);
			// 
			// txtCode
			// 
			this.txtCode.Location = new System.Drawing.Point(170, 29);
			this.txtCode.Name = "txtCode";
			this.txtCode.Size = new System.Drawing.Size(156, 20);
			this.txtCode.TabIndex = 9;
			this.txtCode.EditValueChanged += new EventHandler(this.txtCode_EditValueChanged);
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(129, 36);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(29, 13);
			this.labelControl1.TabIndex = 8;
			this.labelControl1.Text = "Code:";
			// 
			// UserVerificationCodeForm
			// 
			this.AcceptButton = this.btnSubmit;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(354, 121);
			this.Controls.Add(this.btnLogo);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSubmit);
			this.Controls.Add(this.txtCode);
			this.Controls.Add(this.labelControl1);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("UserVerificationCodeForm.IconOptions.Image")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserVerificationCodeForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Enter Code";
			((ISupportInitialize)(this.txtCode.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
