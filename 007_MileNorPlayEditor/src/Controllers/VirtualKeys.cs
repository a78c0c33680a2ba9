using System.Collections.Generic;

namespace MileNor.PlayEditor.Controllers
{
    internal struct VirtualKeys
    {
        /// <summary>
        /// OnKeyDown forwards only codes in this set, so a new key constant must also be added
        /// here.
        /// </summary>
        public static readonly HashSet<int> KeysToHandle = new()
        {
            Drawings,
            Shapes,
            Libraries,
            Items,
            FocusShape,
            NextLibrary,
            PrevLibrary,
            Walkthroughs
        };

        public const int Drawings = 0xBA; // ;: key for Drawings
        public const int Shapes = 0xDE; // '" key for Shapes
        public const int Libraries = 0xDB; // [{ key for Libraries
        public const int Items = 0xBF; // /? key for Items
        public const int FocusShape = 0xDC; // FocusShape key
        public const int NextLibrary = 0xBB; // =+ key for NextLibrary
        public const int PrevLibrary = 0xBD; // -_ key for PrevLibrary
        /// <summary>
        /// 0x57 is the Windows virtual-key code for W. Letter keys use their uppercase ASCII value.
        /// </summary>
        public const int Walkthroughs = 0x57;   // w key for Walkthroughs
    }
}
