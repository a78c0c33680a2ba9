namespace MileNor.Playbook.Core.Structs
{
    /// <summary>
    /// Contains constant definitions for play data and template item types.
    /// </summary>
    public struct PlayDataTags
    {
        /// <summary>
        /// Only this tag carries the "User." prefix; the others are bare names, so matching code
        /// must not assume a common prefix.
        /// </summary>
        public const string PlayInfoIndex = "User.PlayInfo";
        public const string PlayDataIndex = "PlayData";
        public const string LantatraPlayDataIndex = "LantatraPlayData";
        public const string HudlIqPlayDataIndex = "HudlIqPlayData";
        public const string VideoInfoIndex = "VideoInfo";
        /// <summary>
        /// The constant is named Accel but its value is "ScoutPlayData", so look it up by value
        /// when matching stored data.
        /// </summary>
        public const string AccelPlayDataIndex = "ScoutPlayData";

        /// <summary>
        /// Gets a copy of the single play data tags array.
        /// </summary>
        public static readonly string[] SinglePlayDataTags = new string[]
        {
            PlayInfoIndex,
            PlayDataIndex,
            LantatraPlayDataIndex,
            HudlIqPlayDataIndex
        };
    }

    /// <summary>
    /// Contains constant definitions for template data types.
    /// </summary>
    public struct TemplateDataTypes
    {
        /// <summary>
        /// These strings are compared as written, so renaming a value breaks matching against data
        /// already saved under the old one.
        /// </summary>
        public const string PlayInfo = "PlayInfo";
        public const string Catapult = "Catapult";
        public const string Hudl = "Hudl";
        public const string QwikCut = "QwikCut";
        public const string DataFile = "DataFile";
        public const string Accel = "Accel";
        public const string Scout = "Scout";

        /// <summary>
        /// Gets a list of all predefined template data type strings.
        /// </summary>
        public static readonly System.Collections.Generic.List<string> DataTypes = new System.Collections.Generic.List<string>
        {
            PlayInfo,
            Catapult,
            Hudl,
            QwikCut,
            DataFile,
            Accel,
            Scout
        };
    }

    /// <summary>
    /// Contains constant definitions for template item types.
    /// </summary>
    public struct TemplateItemTypes
    {
        /// <summary>
        /// AllTypes below must list every constant here, or code that walks that list will never
        /// see the one left out.
        /// </summary>
        public const string Count = "Count";
        public const string Title = "Title";
        public const string Drawing = "Drawing";
        public const string Template = "Template";

        /// <summary>
        /// Gets a list of all predefined template item type strings.
        /// </summary>
        public static readonly System.Collections.Generic.List<string> AllTypes = new System.Collections.Generic.List<string>
        {
            Count,
            Title,
            Drawing,
            Template
        };
    }
}
