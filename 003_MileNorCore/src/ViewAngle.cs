/*
 * One view angle of a clip: its source and an optional range given as Start and End, or as frames
 * with a frame rate; unset values stay null.
 */
namespace MileNor.Core
{
    public class ViewAngle
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsCutup { get; set; }
        public string Url { get; set; }
        public string MediaRef { get; set; }
        public double? Start { get; set; }
        public double? End { get; set; }
        public int? StartFrame { get; set; }
        public int? EndFrame { get; set; }
        public double? Fps { get; set; }
    }
}
