// Host example (stands in for PowerPoint or Visio starting an add-in): the host application's side that
// the host window and the dump read, one subclass per host over the stand-in object model of stubs/Office.
using System.Collections.Generic;
using AddinExpress.MSO;

namespace OfficeHost
{
    public abstract class HostApp
    {
        /// <summary>The host's Application object, handed to the add-in.</summary>
        public abstract object Application { get; }

        public abstract ADXOfficeHostApp HostType { get; }

        /// <summary>The ribbon whose controls the host shows.</summary>
        public abstract ADXRibbons Ribbon { get; }

        public abstract string Name { get; }

        /// <summary>The active document window, or null when none is open.</summary>
        public abstract object ActiveWindow { get; }

        /// <summary>Opens one new presentation or drawing in a window, as the host does at its start.</summary>
        public abstract void NewDocument();

        /// <summary>The active document's slides or pages and their shapes, one line each.</summary>
        public abstract IEnumerable<string> Describe();
    }
}
