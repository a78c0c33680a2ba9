/*
 * Immutable definition of a page in a multi-view flow. It holds a required name, a factory that
 * builds the MultiViewPage, and optional next and previous page names. A null name or factory
 * throws ArgumentNullException. The factory is only stored here, not called.
 */
using MileNor.Core.Controls;
using System;

namespace MileNor.Core
{
    public class ViewDefinition
    {
        public string Name { get; }
        public string NextPage { get; }
        public string PreviouPage { get; }
        public Func<MultiViewPage> Factory { get; }

        public ViewDefinition(
            string name,
            Func<MultiViewPage> factory,
            string nextPage = null,
            string previousPage = null
        )
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Factory = factory ?? throw new ArgumentNullException(nameof(factory));
            NextPage = nextPage;
            PreviouPage = previousPage;
        }
    }
}
