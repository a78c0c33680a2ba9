/*
 * Shows toast alerts through one DevExpress AlertControl that renders an HTML template with CSS
 * chosen per notification type. The icons come from embedded SVG resources whose "${FillColor}"
 * placeholder is replaced with a configured color. They are loaded into a shared collection on the
 * first Show. The owner form is the one passed to SetOwner while it is alive; otherwise the first
 * usable open task-pane form is found and cached. With no owner, or when showing the toast throws,
 * the same text is shown through the message service.
 */
using DevExpress.Utils.Html;
using DevExpress.Utils.Svg;
using DevExpress.Utils;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraEditors;
using MileNor.Core.Enums;
using MileNor.Core.Interfaces;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MileNor.Core.Services
{
    public class AlertService : IAlertService
    {
        /// <summary>
        /// Decodes the resource bytes to text and replaces every "${FillColor}" with the given
        /// color. It then re-encodes the text as UTF-8 and parses that as an SVG image.
        /// </summary>
        private DevExpress.Utils.Svg.SvgImage SvgByteArrayToSvgImage(byte[] byteArray, string color)
        {
            string svgString = ByteArrayToString(byteArray);

            string updatedSvgString = svgString.Replace("${FillColor}", color);

            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(updatedSvgString)))
            {            // Load the stream into an SvgImage object
                return new DevExpress.Utils.Svg.SvgImage(stream);
            }
        }
        /// <summary>
        /// StreamReader with no encoding argument honours a byte order mark and otherwise reads the
        /// bytes as UTF-8.
        /// </summary>
        private string ByteArrayToString(byte[] byteArray)
        {
            using (MemoryStream ms = new MemoryStream(byteArray))
            using (StreamReader reader = new StreamReader(ms))
            {
                return reader.ReadToEnd(); // Convert the stream to a string
            }
        }
        /// <summary>
        /// These captions are used only when the caller passes null; an empty caption is kept as it
        /// is.
        /// </summary>
        private string defaultSuccessCaption = "Success";
        private string defaultWarningCaption = "Warning";
        private string defaultInformationCaption = "Information";

        readonly AlertControl _alertControl = new AlertControl();

        readonly SvgImageCollection _imageCollection = new SvgImageCollection();

        Form _form = null;

        public AlertService()
        {
            _alertControl.AllowHtmlText = true;
            // The delay is in milliseconds, so an alert closes by itself after 4 seconds.
            _alertControl.AutoFormDelay = 4000;
            // A click on any HTML element inside the alert closes that alert.
            _alertControl.HtmlElementMouseClick += _alertControl_HtmlElementMouseClick;
            // This is the default position; SetOwner replaces it.
            _alertControl.FormLocation = AlertFormLocation.BottomRight;
        }

        private void LoadImages()
        {
            // Images is null only before the first load, so the SVG resources are parsed once per
            // service instance.
            if (_alertControl.Images == null)
            {
                _imageCollection.Add(NotificationTypes.Information.ToString(), SvgByteArrayToSvgImage(Properties.Resources.InformationSvg, ServiceRegistry.ConfigurationService.InformationColor));
                _imageCollection.Add(NotificationTypes.Success.ToString(), SvgByteArrayToSvgImage(Properties.Resources.Success_svg, ServiceRegistry.ConfigurationService.InformationColor));
                _imageCollection.Add(NotificationTypes.Warning.ToString(), SvgByteArrayToSvgImage(Properties.Resources.WarningSvg, ServiceRegistry.ConfigurationService.InformationColor));
                _imageCollection.Add(NotificationTypes.Error.ToString(), SvgByteArrayToSvgImage(Properties.Resources.ErrorSvg, ServiceRegistry.ConfigurationService.InformationColor));

                _alertControl.Images = _imageCollection;
            }
        }

        private void _alertControl_HtmlElementMouseClick(object sender, AlertHtmlElementMouseEventArgs e)
        {
            e.HtmlPopup.Close();
        }

        /// <summary>
        /// Sets the preferred owner and the corner where later alerts appear.
        /// </summary>
        void IAlertService.SetOwner(Form form, AlertFormLocation location)
        {
            _form = form;
            _alertControl.FormLocation = location;
        }

        void IAlertService.ShowSuccess(string message, string caption)
        {
            Show(message, caption ?? defaultSuccessCaption, NotificationTypes.Success);
        }

        void IAlertService.ShowWarning(string message, string caption)
        {
            Show(message, caption ?? defaultWarningCaption, NotificationTypes.Warning);
        }

        void IAlertService.ShowInformation(string message, string caption)
        {
            Show(message, caption ?? defaultInformationCaption, NotificationTypes.Information);
        }

        /// <summary>
        /// LoadImages must run before the collection lookup below, or the lookup would find no icon
        /// on the first alert.
        /// </summary>
        private void Show(string message, string caption, NotificationTypes dialogType)
        {
            LoadImages();

            using (HtmlTemplate alertTemplate = new HtmlTemplate(ServiceRegistry.ConfigurationService.GetAlertHtml(), ServiceRegistry.ConfigurationService.GetAlertCss(dialogType)))
            {
                AlertInfo info = new AlertInfo(caption, message, _imageCollection[dialogType.ToString()]);

                // The template is assigned before the owner is resolved, so it is also applied
                // when the alert falls back to a message.
                _alertControl.HtmlTemplate.Assign(alertTemplate);

                Form owner = GetOwner();
                if (owner == null)
                {
                    ShowAsMessage(message, caption, dialogType);
                    return;
                }

                try
                {
                    // WinForms controls must be used on the thread that created them, so a call
                    // from a worker thread is marshalled through Invoke.
                    if (owner.InvokeRequired)
                    {
                        owner.Invoke(new Action(() => _alertControl.Show(owner, info)));
                    }
                    else
                    {
                        _alertControl.Show(owner, info);
                    }
                }
                catch (Exception ex)
                {
                    // A failed toast is logged as a warning, and the message is still shown so the
                    // user sees it.
                    ServiceRegistry.AddInLogService.AddWarning(
                        "The alert '" + caption + "' could not be shown as a toast (" + ex.GetType().Name +
                        ": " + ex.Message + "); showing it as a message instead.");
                    ShowAsMessage(message, caption, dialogType);
                }
            }
        }

        /// <summary>
        /// The cached form is reused only while it is not disposed or disposing. Otherwise
        /// Application.OpenForms is scanned for the first ITaskPane form that passes IsUsableOwner.
        /// That form is cached in _form, and null is returned when none qualifies.
        /// </summary>
        private Form GetOwner()
        {
            if (_form != null && !_form.IsDisposed && !_form.Disposing) return _form;

            // The task pane may have been recreated - look for any open task-pane surface instead.
            try
            {
                foreach (Form openForm in Application.OpenForms)
                {
                    if (openForm is ITaskPane && IsUsableOwner(openForm))
                    {
                        _form = openForm;
                        return openForm;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // The open-form collection changed mid-enumeration - skip the toast.
            }

            return null;
        }

        /// <summary>
        /// A form can own the toast only if it is alive, has a window handle and is visible.
        /// </summary>
        private static bool IsUsableOwner(Form form)
        {
            return !form.IsDisposed && !form.Disposing && form.IsHandleCreated && form.Visible;
        }

        private static void ShowAsMessage(string message, string caption, NotificationTypes dialogType)
        {
            // Warning and Error go to HandleWarning; Success and Information go to
            // HandleInformation.
            if (dialogType == NotificationTypes.Warning || dialogType == NotificationTypes.Error)
            {
                ServiceRegistry.MessageService.HandleWarning(message, caption, false);
            }
            else
            {
                ServiceRegistry.MessageService.HandleInformation(message, caption, false);
            }
        }
    }
}
