using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Structs;
using System.Drawing;
using System.IO;

namespace MileNor.Playbook.Core.LibraryItems
{
    /// <summary>
    /// The "Blank" library item: fills a slot with nothing, marking it blank. It has no file.
    /// </summary>
    public class BlankItem : LocalLibraryItem
    {
        public BlankItem() : base("Blank") { }

        public override string ItemType => ItemTypes.Blank;
        public override bool HasSVGImage => false;
        public override bool HasEMFImage => false;
        public override bool HasImage => false;
        public override Image Image => null;
        public override Stream ImageAsSVG => null;
        public override Image ImageAsEMF => null;
        public override int ImageIndex => 0;

        protected override bool HasContent => true;

        /// <summary>
        /// The blank item fills without a file of its own.
        /// </summary>
        public override bool CanFill => true;

        public override FillItem GenerateFillItem(bool isTitled, FillOptions fillOptions, string templateFilename, int? counter)
        {
            return new FillItem { IsBlank = true };
        }
    }
}
