/*
 * Lists the kinds of media, each with an explicit number from 0 to 14 and a Display attribute
 * giving its label for users. The label often differs from the member name, so code that shows
 * these values to users should read the attribute rather than call ToString.
 */
using System.ComponentModel.DataAnnotations;

namespace MileNor.Core.Enums
{
    /// <summary>
    /// Contains types of media used in view captures
    /// </summary>
    public enum MediaTypes
    {
        [Display(Name = "Thunder")]
        Thunder = 0,

        [Display(Name = "Thunder w/Still")]
        ThunderAndImage = 1,

        [Display(Name = "Video")]
        Video = 2,

        [Display(Name = "Video w/Still")]
        VideoAndImage = 3,

        [Display(Name = "LANTATRA Play Diagram")]
        LANTATRAPlay = 4,

        [Display(Name = "LANTATRA Next Gen")]
        LANTATRANextGen = 5,

        [Display(Name = "Still Image")]
        StillImage = 6,

        [Display(Name = "Field Background")]
        FieldBackground = 7,

        /// <summary>
        /// Shown to users as Play Library, not by this member's name.
        /// </summary>
        [Display(Name = "Play Library")]
        MasterLibrary = 8,

        [Display(Name = "2MW Card")]
        TwoMinuteWarning = 9,

        [Display(Name = "2MW PowerPoint")]
        TwoMinuteWarningPpt = 10,

        [Display(Name = "2MW Visio")]
        TwoMinuteWarningVisio = 11,

        [Display(Name = "Hudl IQ Play Diagram")]
        HudlIqPlay = 12,

        [Display(Name = "GIF")]
        GIF = 13,

        [Display(Name = "Play Diagram")]
        Diagram = 14
    }
}
