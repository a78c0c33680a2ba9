/*
 * Integer activity codes as constants on an otherwise empty struct, numbered 0 to 15 with no gaps,
 * one per feature or integration.
 */
namespace MileNor.Core.Structs
{
    public struct Activities
    {
        /// <summary>
        /// Values are plain ints, not an enum; a new code after Accel would take 16, leaving every
        /// existing number unchanged.
        /// </summary>
        public const int Startup = 0;
        public const int TogglePanel = 1;
        public const int PlayEditor = 2;
        public const int TemplateEditor = 3;
        public const int Catapult = 4;
        public const int Hudl = 5;
        public const int QwikCut = 6;
        public const int LANTATRAImport = 7;
        public const int GAEExport = 8;
        public const int GAEImport = 9;
        public const int StatusProExport = 10;
        public const int StatusProImport = 11;
        public const int PlayMakerPro = 12;
        public const int Download = 13;
        public const int Starter = 14;
        public const int Accel = 15;
    }
}
