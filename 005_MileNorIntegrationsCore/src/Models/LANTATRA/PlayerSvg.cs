/*
 * One player on a play card, implementing IPlayer on top of SVG render details. Bounds, Center,
 * Location and Size all read from AtSnap. StartCenter prefers PreSnap and falls back to AtSnap.
 * Through IPlayer the two sets of render details can be read but not replaced.
 */
using System;

using System.Windows;

using System.Text.Json.Serialization;
using MileNor.Core.PlayParser;
using MileNor.Integrations.Core.Models.PlayParser;

using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    public class PlayerSvg : IPlayer
    {
        [JsonPropertyName("jersey")]
        public string Jersey { get; set; }
        [JsonPropertyName("label")]
        public string Label { get; set; }
        [JsonPropertyName("playedPositionType")]
        public PositionType PlayedPositionType { get; set; }
        [JsonPropertyName("playedPosition")]
        public string PlayedPosition { get; set; }
        [JsonPropertyName("RosterPositionType")]
        public PositionType RosterPositionType { get; set; }
        [JsonPropertyName("RosterPosition")]
        public string RosterPosition { get; set; }
        [JsonPropertyName("IsOffense")]
        public bool IsOffense { get; set; } = false;
        [JsonPropertyName("IsDefense")]
        public bool IsDefense { get; set; } = false;
        /// <summary>
        /// Position has no JsonPropertyName, so its key is the property name "Position". The keys
        /// above mix camel and Pascal case, and by default each must match the JSON exactly.
        /// </summary>
        public PositionType Position { get; set; }
        [JsonPropertyName("Shape")]
        public ShapeType Shape { get; set; }
        /// <summary>
        /// The getter returns the typed AtSnap as IRenderDetails. Setting through IPlayer throws
        /// NotSupportedException, so assign the public property instead.
        /// </summary>
        IRenderDetails IPlayer.AtSnap
        {
            get => AtSnap;
            set => throw new NotSupportedException();
        }
        [JsonPropertyName("AtSnap")]
        public RenderDetailsSvg AtSnap { get; set; }
        [JsonPropertyName("IsTargeted")]
        public bool IsTargeted { get; set; } = false;
        [JsonPropertyName("shade")]
        public ShadeSide? Shade { get; set; } = null;
        IRenderDetails IPlayer.PreSnap
        {
            get => PreSnap;
            set => throw new NotSupportedException();
        }
        [JsonPropertyName("PreSnap")]
        public RenderDetailsSvg PreSnap { get; set; }
        /// <summary>
        /// Bounds, Center, Location and Size dereference AtSnap without a check, so each throws
        /// NullReferenceException while AtSnap is unset.
        /// </summary>
        public System.Windows.Rect Bounds
        {
            get
            {
                return AtSnap.Bounds;
            }
        }
        public System.Windows.Point Center
        {
            get
            {
                return AtSnap.Center;
            }
        }
        public System.Windows.Point Location
        {
            get
            {
                return AtSnap.Bounds.Location;
            }
        }
        public System.Windows.Size Size
        {
            get
            {
                return AtSnap.Bounds.Size;
            }
        }
        public System.Windows.Point StartCenter
        {
            get
            {
                // With no pre-snap details, the player starts where they stand at the snap.
                if (PreSnap == null)
                {
                    return AtSnap.Center;
                }
                return PreSnap.Center;
            }
        }
    }
}
