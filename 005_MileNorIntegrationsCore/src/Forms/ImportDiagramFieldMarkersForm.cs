/*
 * Lets the user mark eight field positions on a background image by pixel coordinate, editing a
 * copy of the given BackgroundSettings through bindingSource. TryGetFieldMarkers loads the copy
 * and image, then shows the dialog. Checking one toggle button selects its spin edit; moving the
 * mouse over the stretched picture writes the image-pixel coordinate into that spin edit and
 * commits it through the binding. Clicking the picture keeps that value, while leaving the picture
 * restores the value saved at selection. The Paint handler draws every unselected marker as a
 * labelled line, plus a red crosshair for the one being placed.
 */
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BackgroundSettings = MileNor.Core.Models.BackgroundSettings;

namespace MileNor.Integrations.Core.Forms {
    public partial class ImportDiagramFieldMarkersForm : XtraForm {
        /// <summary>
        /// Pairs each toggle with the spin edit it drives; the spin edit's Tag ("X" or "Y" in the
        /// designer) decides whether its marker is a vertical or a horizontal line.
        /// </summary>
        private readonly Dictionary<CheckButton, SpinEdit> controlMapping;
        /// <summary>
        /// Short text drawn beside each marker line in PicBackground_Paint.
        /// </summary>
        private readonly Dictionary<CheckButton, string> controlLabel;

        /// <summary>
        /// Re-entrancy guard, because ClearControls sets other buttons' Checked to false and that
        /// raises CheckedChanged again; while set, those nested events return at once.
        /// </summary>
        private bool checkChanged = false;
        /// <summary>
        /// Value of the selected spin edit when its button was checked; MouseLeave writes it back,
        /// so a hovered value is discarded unless the picture is clicked first.
        /// </summary>
        private decimal selectedValue = 1;
        /// <summary>
        /// Null when no button is checked; MouseMove and MouseLeave change values only while this
        /// is set.
        /// </summary>
        private SpinEdit selectedNumeric;
        private string axis = null;
        /// <summary>
        /// Mouse location in control coordinates for the red crosshair; null hides it.
        /// </summary>
        private Point? _crossPoint = null;
        public ImportDiagramFieldMarkersForm() {
            InitializeComponent();
            this.controlMapping = new Dictionary<DevExpress.XtraEditors.CheckButton, DevExpress.XtraEditors.SpinEdit> {
                { chkLO, numLO },
                { chkLI, numLI },
                { chkLH, numLH },
                { chkLOS, numLOS },
                { chk10, num10 },
                { chkRH, numRH },
                { chkRI, numRI },
                { chkRO, numRO }
            };
            this.controlLabel = new Dictionary<DevExpress.XtraEditors.CheckButton, string> {
                { chkLO, "LO" },
                { chkLI, "LI" },
                { chkLH, "LH" },
                { chkLOS, "LOS" },
                { chk10, "10" },
                { chkRH, "RH" },
                { chkRI, "RI" },
                { chkRO, "RO" }
            };

            this.picBackground.Paint += new PaintEventHandler(PicBackground_Paint);
        }
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // All buttons start unchecked, so this enables every spin edit.
            this.UpdateUI();
        }

        /// <summary>
        /// Returns true with the edited copy only on OK; Cancel, Escape or closing the window gives
        /// null and false. The caller's settings object is not bound, since the form edits
        /// settings.Clone().
        /// </summary>
        public static bool TryGetFieldMarkers(BackgroundSettings settings, string backgroundFile, out BackgroundSettings newSettings) {
            using (ImportDiagramFieldMarkersForm _form = new ImportDiagramFieldMarkersForm()) {
                _form.SetBackgroundSettings(settings, backgroundFile);
                DialogResult _result = _form.ShowDialog();
                if (_result == DialogResult.OK) {
                    newSettings = _form.bindingSource.DataSource as BackgroundSettings;
                    return true;
                } else {
                    newSettings = null;
                    return false;
                }
            }
        }

        private void SetBackgroundSettings(BackgroundSettings settings, string backgroundFile) {
            this.bindingSource.DataSource = settings.Clone();
            this.picBackground.Image = Image.FromFile(backgroundFile);
        }

        private void picBackground_MouseMove(object sender, MouseEventArgs e) {
            Image _img = this.picBackground.Image;

            // The picture is stretched, so control pixels scale to image pixels; with a 1200-wide
            // image in a 553-wide control, X=276 gives 1200*276/553 = 598 after integer
            // truncation.
            int _x = (_img.Width * e.X) / this.picBackground.Width;
            int _y = (_img.Height * e.Y) / this.picBackground.Height;

            if (this.selectedNumeric is not null) {
                if (this.axis == "Y") {
                    // Kept at 1 or more to match the spin edits' MinValue of 1.
                    if (_y < 1) _y = 1;
                    this.selectedNumeric.Value = _y;
                } else if (this.axis == "X") {
                    if (_x < 1) _x = 1;
                    this.selectedNumeric.Value = _x;
                }
                try {
                    // WriteValue pushes the new value into the bound settings at once instead of
                    // waiting for validation, and EndCurrentEdit commits it; any failure here is
                    // ignored so mouse tracking continues.
                    var _bind = this.selectedNumeric.DataBindings["EditValue"];
                    _bind?.WriteValue();
                    if (this.bindingSource is not null && this.bindingSource.DataSource is not null) {
                        if (this.BindingContext[this.bindingSource.DataSource] is CurrencyManager cm)
                            cm.EndCurrentEdit();
                    }
                } catch {
                }
                // Stored in control coordinates, because the crosshair is drawn over the control,
                // not the image.
                this._crossPoint = e.Location;
                this.picBackground.Invalidate();
            }

            // Shows image-pixel coordinates whether or not a marker is selected.
            this.lblMousePosition.Text = $"{_x}, {_y}px";
        }



        private void picBackground_MouseLeave(object sender, EventArgs e) {
            this.lblMousePosition.Text = "";
            if (this.selectedNumeric is not null) {
                // Undo the hover value. If the picture was clicked first, selectedNumeric is
                // already null and the clicked value stays.
                this.selectedNumeric.Value = this.selectedValue;

                // Update any bindings
                try {
                    var _bind = this.selectedNumeric.DataBindings["EditValue"];
                    _bind?.WriteValue();
                    if (this.bindingSource is not null && this.bindingSource.DataSource is not null) {
                        if (this.BindingContext[this.bindingSource.DataSource] is CurrencyManager cm)
                            cm.EndCurrentEdit();
                    }
                } catch {
                }
            }

            this._crossPoint = null;

            this.picBackground.Invalidate();
        }

        private void picBackground_Click(object sender, EventArgs e) {
            // Unchecking a button raises CheckedChanged, which runs UpdateUI, so the spin edit is
            // re-enabled through that event rather than here.
            this.ClearControls(null);
        }

        private void PicBackground_Paint(object sender, PaintEventArgs e) {
            Graphics _g = e.Graphics;
            try {
                Image _image = this.picBackground.Image;

                if (_image is not null) {
                    // The checked marker is skipped; the red crosshair stands in for it while it
                    // is being placed.
                    foreach (KeyValuePair<CheckButton, SpinEdit> _pair in this.controlMapping) {
                        CheckButton _btn = _pair.Key;
                        SpinEdit _num = _pair.Value;
                        if (_num is null) continue;

                        string _tag = _num.Tag?.ToString();
                        if (string.IsNullOrEmpty(_tag)) continue;

                        if (_btn is not null && _btn.Checked)
                            continue;

                        double _valueD;
                        try { _valueD = Convert.ToDouble(_num.Value); } catch { continue; }

                        string _label;
                        if (!this.controlLabel.TryGetValue(_btn, out _label)) _label = string.Empty;

                        if (_tag.Equals("X", StringComparison.OrdinalIgnoreCase)) {
                            // Inverse of the MouseMove scaling: value 598 on a 1200-wide image in
                            // a 553-wide client gives 598*553/1200 = 275.6, rounded to 276.
                            int _screenX = (int)Math.Round(_valueD * this.picBackground.ClientSize.Width / _image.Width);
                            using (Pen _pen = new Pen(Color.LimeGreen, 1f)) {
                                _g.DrawLine(_pen, _screenX, 0, _screenX, this.picBackground.ClientSize.Height);
                            }
                            if (!string.IsNullOrEmpty(_label)) {
                                Font _font = this.Font;
                                using (SolidBrush _tb = new SolidBrush(Color.Black))
                                using (SolidBrush _bg = new SolidBrush(Color.FromArgb(200, Color.White))) {
                                    SizeF _sz = _g.MeasureString(_label, _font);
                                    // Centres the label on the line, then clamps it to stay 2
                                    // pixels inside both edges.
                                    float _lx = _screenX - (_sz.Width / 2f);
                                    if (_lx < 2) _lx = 2;
                                    if (_lx + _sz.Width > this.picBackground.ClientSize.Width - 2) _lx = this.picBackground.ClientSize.Width - _sz.Width - 2;
                                    float _padX = 4f, _padY = 2f;
                                    float _rectW = _sz.Width + _padX;
                                    float _rectH = _sz.Height + _padY;
                                    // draw background and text near top
                                    _g.FillRectangle(_bg, _lx - 2, 2f - 1, _rectW, _rectH);
                                    _g.DrawString(_label, _font, _tb, _lx, 2f);
                                    // duplicate near bottom
                                    float _bottom = this.picBackground.ClientSize.Height - _sz.Height - 2f;
                                    _g.FillRectangle(_bg, _lx - 2, _bottom - 1, _rectW, _rectH);
                                    _g.DrawString(_label, _font, _tb, _lx, _bottom);
                                }
                            }
                        } else if (_tag.Equals("Y", StringComparison.OrdinalIgnoreCase)) {
                            // Same scaling as the X case, using heights; the label is centred
                            // vertically and drawn at both side edges.
                            int _screenY = (int)Math.Round(_valueD * this.picBackground.ClientSize.Height / _image.Height);
                            using (Pen _pen = new Pen(Color.Yellow, 1f)) {
                                _g.DrawLine(_pen, 0, _screenY, this.picBackground.ClientSize.Width, _screenY);
                            }
                            if (!string.IsNullOrEmpty(_label)) {
                                Font _font = this.Font;
                                using (SolidBrush _tb = new SolidBrush(Color.Black))
                                using (SolidBrush _bg = new SolidBrush(Color.FromArgb(200, Color.White))) {
                                    SizeF _sz = _g.MeasureString(_label, _font);
                                    float _ly = _screenY - (_sz.Height / 2f);
                                    if (_ly < 2) _ly = 2;
                                    if (_ly + _sz.Height > this.picBackground.ClientSize.Height - 2) _ly = this.picBackground.ClientSize.Height - _sz.Height - 2;
                                    float _padX = 4f, _padY = 2f;
                                    float _rectW = _sz.Width + _padX;
                                    float _rectH = _sz.Height + _padY;
                                    // left
                                    _g.FillRectangle(_bg, 2f - 2, _ly - 1, _rectW, _rectH);
                                    _g.DrawString(_label, _font, _tb, 2f, _ly);
                                    // right
                                    float _right = this.picBackground.ClientSize.Width - _sz.Width - 2f;
                                    _g.FillRectangle(_bg, _right - 2, _ly - 1, _rectW, _rectH);
                                    _g.DrawString(_label, _font, _tb, _right, _ly);
                                }
                            }
                        }
                    }
                }
                // Red marker for cross-hair/highlight
                if (this._crossPoint.HasValue) {
                    // Drawn after the marker lines so it stays on top. The line follows the raw
                    // mouse position, so it matches the stored value only up to rounding.
                    Point _p = this._crossPoint.Value;
                    using (Pen _pen = new Pen(Color.FromArgb(200, Color.Red), 1f)) {
                        _pen.DashStyle = DashStyle.Solid;
                        if (this.axis == "Y")
                            _g.DrawLine(_pen, 0, _p.Y, this.picBackground.ClientSize.Width, _p.Y);
                        else if (this.axis == "X")
                            _g.DrawLine(_pen, _p.X, 0, _p.X, this.picBackground.ClientSize.Height);
                    }
                }
            } catch {
            }
        }

        /// <summary>
        /// Makes the toggles act like radio buttons that can also all be off: checking one unchecks
        /// the rest, and unchecking one leaves none selected.
        /// </summary>
        private void CheckedChanged(object sender, EventArgs e) {
            if (!this.checkChanged) {
                try {
                    this.checkChanged = true;
                    DevExpress.XtraEditors.CheckButton _chk = sender as DevExpress.XtraEditors.CheckButton;
                    if (_chk is not null) {
                        this.ClearControls(_chk);
                        if (_chk is not null && _chk.Checked) {
                            // Tag comes from the designer, "X" for the side markers and "Y" for
                            // line of scrimmage and 10 yards.
                            this.axis = this.controlMapping[_chk].Tag.ToString();
                            this.selectedNumeric = this.controlMapping[_chk];
                            // Saved so MouseLeave can restore it.
                            this.selectedValue = this.selectedNumeric.Value;
                        }
                        this.UpdateUI();
                    }
                } finally {
                    this.checkChanged = false;
                }
            }
        }

        /// <summary>
        /// A null toSkip unchecks every button. The crosshair point is not reset here; MouseLeave
        /// clears it.
        /// </summary>
        private void ClearControls(CheckButton toSkip) {
            this.selectedNumeric = null;
            this.axis = null;
            foreach (KeyValuePair<CheckButton, SpinEdit> _pair in this.controlMapping) {
                if (_pair.Key != toSkip) {
                    _pair.Key.Checked = false;
                }
            }
        }

        /// <summary>
        /// A checked button disables its own spin edit, so typed input cannot compete with mouse
        /// placement.
        /// </summary>
        private void UpdateUI() {
            foreach (KeyValuePair<CheckButton, SpinEdit> _pair in this.controlMapping) {
                _pair.Value.Enabled = !_pair.Key.Checked;
            }
        }

        private void btnOk_Click(object sender, EventArgs e) {
            // Setting DialogResult lets TryGetFieldMarkers read the bound copy after ShowDialog
            // returns.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
