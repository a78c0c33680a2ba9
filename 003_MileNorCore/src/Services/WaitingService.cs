/*
 * Shows, updates and closes a single DevExpress wait form (AddInWaitForm) over an owner window,
 * and uses isShown to track whether it is open. Owners come from a default form set with SetOwner
 * or from named forms registered with AddOwner; a show request by name falls back to the default
 * when the name is empty or unknown. While the form is open, further show calls only change its
 * message, and message updates are ignored while it is closed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using MileNor.Core.Forms;
using MileNor.Core.Interfaces;

namespace MileNor.Core.Services
{
    internal class WaitingService : IWaitingService
    {
        #region Fields
        private Form _form = null;
        Dictionary<string, Form> _ownerForms = new Dictionary<string, Form>();
        bool isShown = false;
        #endregion

        #region Properties        
        bool IWaitingService.IsShowing => this.isShown;
        #endregion

        #region IWaitingService
        void IWaitingService.SetOwner(Form form)
        {
            this._form = form;
        }

        void IWaitingService.AddOwner(string name, Form form)
        {
            // Registering the same name again replaces the form stored for it.
            this._ownerForms[name] = form;
        }

        void IWaitingService.ShowPanelWait(string message, Form form)
        {
            // Unlike the named overload, this goes straight to ShowForm, which itself skips
            // opening a second form and only resends the message.
            ShowForm(message, form);
        }

        void IWaitingService.ShowPanelWait(string message, string name)
        {
            if (!isShown)
            {
                var form = this._form;
                if (!String.IsNullOrEmpty(name) && this._ownerForms.ContainsKey(name))
                {
                    form = this._ownerForms[name];
                }
                ShowForm(message, form);
            }
            else
            {
                this.UpdateMessage(message); // update the message instead.
            }
        }

        void IWaitingService.UpdateMessage(string message)
        {
            this.UpdateMessage(message);
        }

        private void UpdateMessage(string message)
        {
            if (isShown)
            {
                SplashScreenManager.Default.SendCommand(AddInWaitForm.WaitFormCommand.SetMessage, message);
            }
        }

        void IWaitingService.Hide()
        {
            // The flag is cleared before closing, so UpdateMessage stops sending commands at once.
            isShown = false;
            // When called off the default owner's UI thread, the close is run on that thread
            // through Invoke.
            if (_form != null && _form.InvokeRequired)
            {
                _form.Invoke(new Action(() => SplashScreenManager.CloseForm(false)));
            }
            else
            {
                SplashScreenManager.CloseForm(false);
            }
        }
        #endregion

        private void ShowForm(string message, Form form)
        {
            if (!isShown)
            {
                isShown = true;
                SplashScreenManager.ShowForm(
                    form,
                    typeof(AddInWaitForm),
                    true,
                    true,
                    DevExpress.XtraSplashScreen.SplashFormStartPosition.CenterParent);
            }

            // Sent on every call, so the message is set both on the first show and when the form
            // was already open.
            SplashScreenManager.Default.SendCommand(AddInWaitForm.WaitFormCommand.SetMessage, message);
        }
    }
}
