/*
 * Shows a combo box of folder view types and a button for changing the game plan, and keeps the
 * chosen type in the controller taken from the service registry. Picking the game-plan type while
 * the controller lacks either the sob id or the gameplan id opens the game-plan picker instead of
 * signalling right away. FolderTypeDataChanged fires once the controller holds a complete
 * selection: straight after a plain type change, or after the picker returns a new plan.
 */
using MileNor.Core;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using MileNor.Core.Models;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MileNor.Integrations.Core.Structs;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Forms;

namespace MileNor.Integrations.Core.Controls
{
	public class CatapultFolderTypeControl : XtraUserControl
	{
		private ComboBoxEdit cmbFolderViewType;
		private SimpleButton btnChangeGamePlan;

		public event EventHandler FolderTypeDataChanged;

		ICatapultController _partnerController = null;

		private IContainer components = null;

		public CatapultFolderTypeControl()
		{
			this.InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Skipping this at design time keeps the designer from filling the list or querying
			// the service registry.
			if (this.DesignMode)
				return;

			// FolderTypes are a KEY (an int) and a VALUE (the name of the view type)
			Dictionary<string, string> folderTypes = CatapultFolderTypes.FolderTypes.ToDictionary(kvp => kvp.Key.ToString(), kvp => kvp.Value);

			// Add the items from the dictionary to the ComboBoxEdit
			this.cmbFolderViewType.Properties.Items.AddRange(ComboBoxItem.FromDictionary(folderTypes));

			// This must come before the selection is set on the next line, because setting it
			// fires SelectedIndexChanged, which reads and writes the controller.
			this._partnerController = ServiceRegistry.Get<ICatapultController>();

			this.SelectedFolderType = this._partnerController.SelectedFolderType;
		}

		/// <summary>
		/// The getter parses the selected item's string key back to an int, or gives -1 when
		/// nothing is selected. The setter picks the item whose key equals the value. If no key
		/// matches, it falls back to the first item, or to -1 when the list is empty, so setting 99
		/// with no key "99" selects index 0.
		/// </summary>
		private int SelectedFolderType
		{
			get
			{
				if (this.cmbFolderViewType.SelectedItem is ComboBoxItem item)
					return Int32.Parse(item.Key);

				return -1;
			}
			set
			{
				for (int i = 0; i < this.cmbFolderViewType.Properties.Items.Count; i++)
				{
					var item = this.cmbFolderViewType.Properties.Items[i] as ComboBoxItem;

					if ((item != null) && (item.Key == value.ToString()))
					{
						this.cmbFolderViewType.SelectedIndex = i;
						return;
					}
				}

				if (this.cmbFolderViewType.Properties.Items.Count > 0)
				{
					this.cmbFolderViewType.SelectedIndex = 0;
				}
				else
				{
					this.cmbFolderViewType.SelectedIndex = -1;
				}
			}
		}

		private void cmbFolderViewType_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._partnerController.SelectedFolderType = this.SelectedFolderType;

			// If the picker is cancelled, the game-plan type stays selected in the controller but
			// no change event is raised.
			if ((this.SelectedFolderType == CatapultFolderTypes.GamePlanFolders) && ((String.IsNullOrEmpty(this._partnerController.SelectedSobId)) || (String.IsNullOrEmpty(this._partnerController.SelectedGameplanId))))
			{
				this.OpenGamePlan();
			}
			else
			{
				this.FolderTypeDataChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Unlike a combo change, this opens the picker even when both ids are already set.
		/// </summary>
		private void btnChangeGamePlan_Click(object sender, EventArgs e)
		{
			this.OpenGamePlan();
		}

		private void OpenGamePlan()
		{
			// Both ids and the event are updated only when the picker succeeds; a cancel leaves
			// the controller untouched.
			if (CatapultChangeGamePlanForm.TryGetNewGamePlan(out string sobId, out string gameplanId))
			{
				this._partnerController.SelectedSobId = sobId;
				this._partnerController.SelectedGameplanId = gameplanId;

				this.FolderTypeDataChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.cmbFolderViewType = new ComboBoxEdit();
			this.btnChangeGamePlan = new SimpleButton();
			((ISupportInitialize)(this.cmbFolderViewType.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// cmbFolderViewType
			// 
			this.cmbFolderViewType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cmbFolderViewType.Location = new System.Drawing.Point(4, 5);
			this.cmbFolderViewType.Name = "cmbFolderViewType";
			this.cmbFolderViewType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbFolderViewType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cmbFolderViewType.Size = new System.Drawing.Size(294, 20);
			this.cmbFolderViewType.TabIndex = 3;
			this.cmbFolderViewType.SelectedIndexChanged += new EventHandler(this.cmbFolderViewType_SelectedIndexChanged);
			// 
			// btnChangeGamePlan
			// 
			this.btnChangeGamePlan.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnChangeGamePlan.Location = new System.Drawing.Point(303, 5);
			this.btnChangeGamePlan.Name = "btnChangeGamePlan";
			this.btnChangeGamePlan.Size = new System.Drawing.Size(127, 29);
			this.btnChangeGamePlan.TabIndex = 2;
			this.btnChangeGamePlan.Text = "Change Game Plan...";
			this.btnChangeGamePlan.Click += new EventHandler(this.btnChangeGamePlan_Click);
			// 
			// CatapultFolderTypeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.cmbFolderViewType);
			this.Controls.Add(this.btnChangeGamePlan);
			this.Name = "CatapultFolderTypeControl";
			this.Size = new System.Drawing.Size(433, 41);
			((ISupportInitialize)(this.cmbFolderViewType.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
