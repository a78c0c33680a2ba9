namespace MileNor.Playbook.Core.Template
{
    internal struct TemplateShapeTags
    {
        private const string User = "User.";

        /// <summary>
        /// Each tag is "User." followed by a suffix, so for example ShapeType is
        /// "User.MileNorType".
        /// </summary>
        public const string ShapeType = User + "MileNorType";

        public const string ShapeValue = User + "MileNorValue";

        public const string ShapeTitleStyle = User + "MileNorTitleStyle";

        public const string ShapeColumnSet = User + "MileNorColumnSet";

        public const string FileName = User + "MileNorFileName";

        /// <summary>
        /// Filled, Blank, FlippedLos, FlippedHash, Skipped and ResetNumbering have no MileNor
        /// prefix, unlike the other tags here.
        /// </summary>
        public const string Filled = User + "Filled";

        public const string Blank = User + "Blank";

        public const string FlippedLos = User + "FlippedLos";

        public const string FlippedHash = User + "FlippedHash";

        public const string ShapeTemplateLibrary = User + "MileNorTemplateLibrary";

        public const string ShapeTemplateFile = User + "MileNorTemplateFile";

        public const string Skipped = User + "Skipped";

        public const string ResetNumbering = User + "Resetnumbering";
        /// <summary>
        /// Aliases the presentation tag, so both constants resolve to "User.StartNumber".
        /// </summary>
        public const string StartNumber = PresentationTags.StartNumber;
    }

    internal struct TemplateShapeValues
    {
        public const string COUNT = "Count";
        public const string TITLE = "Title";
        public const string DRAWING = "Drawing";
        public const string TEMPLATELIBRARY = "TemplateLibrary";
        public const string TEMPLATEFILENAME = "TemplateFileName";
        public const string TEXT = "Text";
    }
}
