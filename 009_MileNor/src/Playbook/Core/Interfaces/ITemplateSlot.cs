using MileNor.Core;
using MileNor.Playbook.Core.Models;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace MileNor.Playbook.Core.Interfaces
{
    // A template slot is a location on a template that can be filled with a play or other item. It can also be a
    // text field on a presentation template where the slot is within a shapegroup.
    public interface ITemplateSlot
    {
        // The Id of the file that contains this slot for updating user data.
        string FileId { get; set; } 

        // The Visio Id of the shape for this slot
        long Parent { get; set; }

        // A positive index of this slot to tell it apart from other slots on a template. It's used
        // to set display order on some pages
        int Index { get; set; }

        // The title of this slot. For display and setting play labels.
        string Title { get; set; }

        // For a template to build a play ID
        string TitleText { get; }

        // The text that may be put into shape text fields on a presentation template
        string Text { get; set; }

        /// <summary>
        /// Counter is held as a string, while Fill and ItemToTemplate take their counter as int?.
        /// </summary>
        string Counter { get; set; }

        // The library that holds a template to fill this slot, if any. Not a UNC or a path. This is a value
        // in the LibraryItemPath user data variable and used to relocate a file if needed during a fill.
        string Container { get; set; }

        // The library of a template fill, if any 
        string TemplateLibrary { get; set; }

        // The template file of a template fill, if any
        string TemplateFilename { get; set; }

        // Whether the slot has no missing objects e.g. PERSONNEL * SIDELINE is not valid because
        // PERSONNEL doesn't exist in the library.
        bool IsValid { get; }

        // The filename of a filled slot, if any. This is a value in jalritecFilename
        string Filename { get; set; }

        // Information about a clip with start time, duration, etc. Used to create a clip at fill time or add a YELO object.
        VideoInfo VideoInfo { get; set; }

        // The core info about a playbook play
        Dictionary<string, string> PlayData { get; set; }

        // Thge core info about a play from the LANTATRA API.
        Dictionary<string, string> LantatraPlayData { get; set; }

        // Core info about a play from the Hudl IQ API.
        Dictionary<string, string> HudlIqPlayData { get; set; }

        // Used to serialize to user data on slots
        Dictionary<string, string> SlotPlayInfo { get; }

        // Boolean that says whether this slot has a shape with content in it. IsFilled and IsBlank
        // are basically the same thing but blank is strictly the generic "Blank" library item rather
        // than a custom one that users can make.
        bool IsFilled { get; set; }

        // Is an empty slot filled with the shape from the library called "Blank"
        bool IsBlank { get; set; }

        // Is the slot flipped over the line of scrimmage. Stored to user data.
        bool IsFlippedLos { get; set; }

        // Is the slot flipped across the hash. Stored to user data.
        bool IsFlippedHash { get; set; }

        // True if there is a play number stored in the slot
        bool IsNumbered { get; }

        // Convenience property that is slot index is one or more
        bool IsTitled { get; }

        // A slot is editable unless it's a presentation type.
        bool IsEditable { get;  }
        
        // Whether or not to increment numbering for this slot.
        bool IsNumberingSkipped { get; set; }

        /// <summary>
        /// Read-only here, and no setter is declared for it, unlike most of the slot values above.
        /// </summary>
        int MemberShapeCount { get; }

        // Sets the values in the slot shape such as title, count index, etc to be compliant
        // with how the template editing pages use numbers, text, etc and to be valid for a template
        void InitializeSlotShape(string slotShapeType, string shapeName, string templateLibrary = null, string templateFile = null);

        // Just check the shape name to see if it is one of the slot types, which is also stored in the user data.
        bool IsSlotShape(string shapeName);

        // Removes fill from a slot, either a play or a template. Clear any number
        void Clear(bool select = false);

        // Fills this slot with a play from the library. This is only for when a library item is a play that is not
        // a template. Populates content and shapes including a label.
        void Fill(ILibraryItem item, FillOptions fillOptions, int? counter = null);

        // Fills this slot with a play based on a template connector path. The template is in the same
        // library as the template editor for this slot is editing.
        // Replaces the existing slot.Parent Shape with a new template shape via drag and drop.
        void Refresh(FillOptions fillOptions, bool flipLos = false, bool flipHash = false); // need this from external to update LoS/hash

        /// <summary>
        /// Takes int?, so null can be passed; the bool follows the Try pattern and reports whether
        /// the number was taken.
        /// </summary>
        bool TrySetNumber(int? number);
        /// <summary>
        /// This is a check on the slot's file. It is separate from IsValid, which covers objects
        /// missing from the library.
        /// </summary>
        bool IsFileValid();
        /// <summary>
        /// Takes the fill options along with a folder path given as a string.
        /// </summary>
        void PrepareToPresent(FillOptions fillOptions, string folder);
    }
}
