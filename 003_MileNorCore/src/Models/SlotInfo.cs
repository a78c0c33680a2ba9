namespace MileNor.Core.Models
{
    /// <summary>
    /// One slot of a playbook as IPlayBook.GetSlotInfo lists it: the slot, its play file, whether
    /// the play is flipped, its page and place on the page, and its video.
    /// </summary>
    public class SlotInfo
    {
        public ISlot Slot { get; set; }
        public string Filename { get; set; }
        public bool FlipDrawing { get; set; }
        public int PageNumber { get; set; }
        public int SlotNumber { get; set; }
        public VideoInfo VideoInfo { get; set; }
    }
}
