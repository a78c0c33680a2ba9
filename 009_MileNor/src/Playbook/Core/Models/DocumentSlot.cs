#nullable enable
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Enums;
using MileNor.Playbook.Core.Interfaces;
using System;
using System.Collections.Generic;

namespace MileNor.Playbook.Core.Models
{
    /// <summary>
    /// Owns its pages: disposing the collection disposes every DocumentSlot, and each of those
    /// deletes its own image file.
    /// </summary>
    public class DocumentSlots : IDisposable
    {
        private readonly List<DocumentSlot> _documentSlots = new List<DocumentSlot>();

        /// <summary>
        /// Items is the live list, so an entry added through it is also disposed by Dispose.
        /// </summary>
        public IList<DocumentSlot> Items => _documentSlots;

        public void AddDocumentSlot(string documentImage, IEnumerable<ITemplateSlot> slots)
        {
            var slotPage = new DocumentSlot(documentImage, slots);
            _documentSlots.Add(slotPage);
        }

        public void Dispose()
        {
            foreach (var ds in _documentSlots)
            {
                ds.Dispose();
            }
        }
    }

    public class DocumentSlot : IDisposable
    {
        public DocumentSlot(string documentImage, IEnumerable<ITemplateSlot> slots)
        {
            DocumentImage = documentImage;
            // The slots are copied into a new list, so later changes to the caller's sequence do
            // not change this page.
            Slots = new List<ITemplateSlot>(slots);
        }

        /// <summary>
        /// Path of the document image; deleted when the slot is disposed
        /// </summary>
        public string DocumentImage { get; }

        /// <summary>
        /// Collection of slots which need to be mapped to the slide
        /// </summary>
        public IEnumerable<ITemplateSlot> Slots { get; }

        public void Dispose()
        {
            FileHelper.SafeDeleteFile(DocumentImage);
        }
    }

    /// <summary>
    /// Pairs a file id with the template slot it fills, so that SlotEditManager can report which
    /// slot to refresh when that file's editor closes.
    /// </summary>
    public class EditSlot
    {
        public EditSlot(string fileId, ITemplateSlot templateSlot)
        {
            FileId = fileId;
            TemplateSlot = templateSlot;
        }

        public string FileId { get; }

        /// <summary>
        /// Template slot holder for the given slide
        /// </summary>
        public ITemplateSlot TemplateSlot { get; }
    }
}
