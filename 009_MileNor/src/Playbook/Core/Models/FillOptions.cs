namespace MileNor.Playbook.Core.Models
{
    public class FillOptions
    {
        /// <summary>
        /// Show only the file name w/o path in the playbook label.
        /// </summary>
        public bool UseFileName { get; set; }
        public bool UsePlayTitleStyle { get; set; }
        /// <summary>
        /// Move the play's graphical features to the front
        /// </summary>
        public bool BringPlayToFront { get; set; }
        /// <summary>
        /// Move the play's graphical features to the back, behind player ID
        /// </summary>
        public bool SendPlayToBack { get; set; }
        public bool FlipDrawingLos { get; set; }
        public bool FlipDrawingHash { get; set; }
        /// <summary>
        /// Remove the 2d background from the play features
        /// </summary>
        public bool ExcludeBackground { get; set; }
        /// <summary>
        /// Disable the auto sizing of play title after the play is inserted.
        /// </summary>
        public bool DoNotResizeFont { get; set; }
        /// <summary>
        /// Exclude the file name/id from the first part of play title (i.e. before the comma)
        /// </summary>
        public bool ExcludeFileNamePlayIdFromTitle { get; set; } = false;
        public bool UseNotes { get; set; } = false;
        public string AlignPlay { get; set; } = "Center";
        public bool UseLegacy { get; set; } = false;
        public bool NormalizeForeignVisio { get; set; } = false;
        public bool ShapesTo2D { get; set; } = false;
        /// <summary>
        /// This flag defaults to true, unlike the other bool options here, which default to false.
        /// </summary>
        public bool VisioExcludeBackground { get; set; } = true;
        public bool ExcludeBoundingBox { get; set; } = false;
        public bool OverrideBackgroundImage { get; set; } = false;
        /// <summary>
        /// Defaults to empty rather than null, so a caller can test it without a null check.
        /// </summary>
        public string OverrideBackgroundImagePath { get; set; } = string.Empty;

        /// <summary>
        /// MemberwiseClone is shallow, but every member is a bool or an immutable string, so the
        /// copy can be changed without affecting the original.
        /// </summary>
        public FillOptions Clone()
        {
            return (FillOptions)MemberwiseClone();
        }
    }
}
