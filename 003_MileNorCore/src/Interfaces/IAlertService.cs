/*
 * Contract for success, warning and information alerts, each taking a message and an optional
 * caption that defaults to null; SetOwner takes a form and an AlertFormLocation that defaults to
 * BottomRight.
 */
using DevExpress.XtraBars.Alerter;
using System.Windows.Forms;

namespace MileNor.Core.Interfaces
{
    public interface IAlertService
    {
        void ShowSuccess(string message, string caption = null);
        void ShowWarning(string message, string caption = null);
        void ShowInformation(string message, string caption = null);
        void SetOwner(Form form, AlertFormLocation location = AlertFormLocation.BottomRight);
    }
}
