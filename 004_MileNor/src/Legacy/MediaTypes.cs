/*
 * Names the kinds of media item the legacy code distinguishes, each with a DataAnnotations Display
 * name that can differ from its identifier; for example, TwoMinuteWarningPpt carries the name "2MW
 * PowerPoint".
 */
using System.ComponentModel.DataAnnotations;

namespace MileNor.Legacy
{
    /// <summary>
    /// Members have no explicit values, so they number from 0 in declaration order (Thunder = 0
    /// through TwoMinuteWarningVisio = 11), and inserting or reordering members changes the integer
    /// behind existing names.
    /// </summary>
    internal enum MediaTypes
    {
        [Display(Name = "Thunder")]
        Thunder,

        [Display(Name = "Thunder w/Still")]
        ThunderAndImage,

        [Display(Name = "Video")]
        Video,

        [Display(Name = "Video w/Still")]
        VideoAndImage,

        [Display(Name = "LANTATRA Play Diagram")]
        LANTATRAPlay,

        [Display(Name = "LANTATRA Next Gen")]
        LANTATRANextGen,

        [Display(Name = "Still Image")]
        StillImage,

        [Display(Name = "Field Background")]
        FieldBackground,

        [Display(Name = "Master Library")]
        MasterLibrary,

        [Display(Name = "2MW Card")]
        TwoMinuteWarning,

        [Display(Name = "2MW PowerPoint")]
        TwoMinuteWarningPpt,

        [Display(Name = "2MW Visio")]
        TwoMinuteWarningVisio,
    }
}
