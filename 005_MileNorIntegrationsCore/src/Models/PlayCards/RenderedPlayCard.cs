/*
 * Carries one rendered play card's ids, name, image bytes and any warning.
 */
namespace MileNor.Integrations.Core.Models.PlayCards
{
    public class RenderedPlayCard
    {
        public string? GameId { get; set; }
        public string? PlayId { get; set; }
        public string? Name { get; set; }
        public byte[]? Bytes { get; set; }
        public string? Warning { get; set; }
        /// <summary>
        /// Null and zero-length Bytes both count as no drawing.
        /// </summary>
        public bool HasDrawing => Bytes != null && Bytes.Length > 0;
    }
}
