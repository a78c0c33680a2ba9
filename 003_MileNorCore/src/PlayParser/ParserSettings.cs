/*
 * Holds parser options with their defaults. Merge returns a shallow copy of this instance after
 * running CopyValues with the argument, so this instance is unchanged. A null argument yields a
 * plain copy, and the copy shares the same IgnoreLayers list.
 */
using MileNor.Core.Interfaces;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace MileNor.Core.PlayParser {
	public class ParserSettings : IParserSettings {
		public ParserSettings Merge(ParserSettings parserSettings) {
			ParserSettings FCopy = this.MemberwiseClone() as ParserSettings;
			if(parserSettings != null) {
				FCopy.CopyValues(parserSettings);
			}
			return FCopy;
		}

		[JsonProperty(PropertyName = "matchRouteColor")]
		public bool MatchRouteColor { get; set; } = true;
		public IEnumerable<string> IgnoreLayers { get; set; } = new List<string>();
		public bool UseJerseyForDefense { get; set; } = false;
		public bool ProcessDefenseFirst { get; set; } = false;
		public double PlayerComparisonPercentage { get; set; } = 0.95;
	}

}
