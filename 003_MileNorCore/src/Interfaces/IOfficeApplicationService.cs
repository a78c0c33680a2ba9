/*
 * Declares access to Visio and PowerPoint through their interop types. It covers getting the
 * running or an invisible Visio application, opening or creating documents and presentations, and
 * running actions on the UI thread. Most members follow the Try pattern: they return a bool and
 * pass the object out through an out parameter.
 */
using System;

using Microsoft.Office.Interop.Visio;
using Microsoft.Office.Interop.PowerPoint;

namespace MileNor.Core.Interfaces
{
    public interface IOfficeApplicationService
    {
        string VisioAppPath { get; }

        bool TryInvokeOnUiThread(Action action, int timeoutMilliseconds = 0);

		bool TryOpenPowerPointFile(string filename, bool visible, bool readOnly, out Presentation presentation);

		/// <summary>
		/// Same as the overload above, with an added display path.
		/// </summary>
		bool TryOpenPowerPointFile(string filename, bool visible, bool readOnly, string displayPath, out Presentation presentation);

		bool TryOpenVisioFile(string filename, bool readOnly, out Document document);

        bool TryOpenVisioFile(string filename, bool readOnly, bool visible, out Document document);

        bool TryOpenVisioInvisibleFile(string filename, bool readOnly, out Document document);

        bool TryNewVisioInvisibleFile(bool readOnly, out Document document);

		bool TryGetActiveDocument(out Document document);

        bool TryOpenNewDocument(bool readOnly, bool visible, out Document document);

        bool TryOpenNewPresentation(bool visible, out Presentation presentation);

        void VisioBeginUpdate();

        void VisioEndUpdate();

        bool TryGetPowerPointApp(out Microsoft.Office.Interop.PowerPoint._Application application);

        bool TryGetVisioApp(out Microsoft.Office.Interop.Visio.Application application);

        /// <summary>
        /// InvisibleApp is the Visio interop type for a Visio instance without a window, which sets
        /// it apart from the Application returned above.
        /// </summary>
        bool TryGetVisioInvisibleApp(out InvisibleApp application);

        void QuitVisioAppIfIdle();

        bool TryDescribeHiddenVisio(out string description);
    }
}
