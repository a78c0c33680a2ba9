using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.HudlIq;
using MileNor.Integrations.Core.Models.PlayVideoData;
using RestSharp;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.ClientAPIs
{
	/// <summary>
	/// Talks to the Hudl IQ data service through the desktop broker door:
	///   GET  desktop/library/hudliq?folderId=…   library plays
	///   POST desktop/plays                       play metadata for chosen games, {gameIds,teamId}
	///   GET  desktop/columns/hudliq              the Hudl IQ tag catalog, as importable columns
	///   GET  desktop/column-sets/hudliq          column sets that include Hudl IQ columns
	///   POST desktop/diagrams/hudliq             diagram SVGs, {league,plays}, up to 200 per batch
	/// </summary>
	public class HudlIqAPIService : IHudlIqAPIService
	{
		/// <summary>
		/// The host is read through a delegate on each send, so a host change in the registry takes
		/// effect without rebuilding this client.
		/// </summary>
		private readonly DesktopDoorClient _door = new DesktopDoorClient(
			() => ServiceRegistry.HostService.BrokerHost, APIs.DesktopBroker, Timeout, "Hudl IQ");

		// Diagram generation is the slow part.
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(170);

		/// <summary>
		/// Null properties are left out of request bodies rather than sent as JSON null.
		/// </summary>
		private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
		{
			DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
		};

		// The wire contract's play cap.
		private const int MaxDiagramPlays = 200;

		/// <summary>
		/// Both the diagram request and every batch use this league; there is no per-call override.
		/// </summary>
		private const string League = "nfl";

		IList<HudlIqLibraryEntry> IHudlIqAPIService.GetLibrary(string folderId)
		{
			// An empty reply yields an empty list, never null, so callers can enumerate without
			// checking.
			return Get<List<HudlIqLibraryEntry>>(() =>
			{
				var request = new RestRequest("desktop/library/hudliq");
				// With no folder id the query parameter is omitted entirely, not sent empty.
				if (!string.IsNullOrEmpty(folderId))
					request.AddQueryParameter("folderId", folderId);
				return request;
			}) ?? new List<HudlIqLibraryEntry>();
		}

		IEnumerable<HudlIqPlayRow> IHudlIqAPIService.GetPlays(IEnumerable<string> gameIds, string teamId)
		{
			var body = new PlaysRequest
			{
				GameIds = (gameIds ?? Enumerable.Empty<string>()).ToList(),
				TeamId = teamId
			};
			// No game ids means no request at all; a null sequence is treated the same as an empty
			// one.
			if (body.GameIds.Count == 0)
				return new List<HudlIqPlayRow>();

			// This call passes true as a second argument to Send, which the GET helper does not.
			var response = _door.Send(() => JsonPost("desktop/plays", body), true);
			// A 404 reads as "no plays" and returns an empty list rather than failing.
			if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
				return new List<HudlIqPlayRow>();
			return Deserialize<List<HudlIqPlayRow>>(response.Content) ?? new List<HudlIqPlayRow>();
		}

		IEnumerable<DataColumn> IHudlIqAPIService.GetColumns()
		{
			// Columns without a template name are dropped, because the template name becomes the
			// import field key.
			var rows = Get<List<DoorColumn>>(() => new RestRequest("desktop/columns/hudliq"));
			return (rows ?? new List<DoorColumn>())
				.Where(c => !string.IsNullOrEmpty(c.TemplateName))
				.Select(c => c.ToDataColumn())
				.ToList();
		}

		IEnumerable<ColumnSet> IHudlIqAPIService.GetColumnSets()
		{
			var rows = Get<List<DoorColumnSet>>(() => new RestRequest("desktop/column-sets/hudliq"));
			return (rows ?? new List<DoorColumnSet>()).Select(s => new ColumnSet
			{
				Name = s.Name,
				Columns = (s.Columns ?? new List<DoorColumn>())
					.Where(c => !string.IsNullOrEmpty(c.TemplateName))
					.Select(c => c.ToDataColumn())
					.ToList()
			}).ToList();
		}

		IList<HudlIqDiagram> IHudlIqAPIService.GetDiagrams(IEnumerable<HudlIqDiagramRef> plays, string style)
		{
			var refs = (plays ?? Enumerable.Empty<HudlIqDiagramRef>()).ToList();
			var results = new List<HudlIqDiagram>();
			// Plays are sent in slices of at most 200; for example 450 refs make three requests of
			// 200, 200 and 50.
			for (int offset = 0; offset < refs.Count; offset += MaxDiagramPlays)
			{
				var batch = refs.Skip(offset).Take(MaxDiagramPlays).ToList();
				var body = new DiagramsRequest
				{
					League = League,
					Style = string.IsNullOrWhiteSpace(style) ? "schematic" : style,
					Plays = batch.Select(p => new DiagramPlay { GameId = p.GameId, PlayId = p.PlayId }).ToList()
				};
				// Batches go out one after another, and each may take up to the 170-second
				// timeout.
				var response = _door.Send(() => JsonPost("desktop/diagrams/hudliq", body));
				var rows = Deserialize<List<DiagramRow>>(response.Content) ?? new List<DiagramRow>();

				// Results come from the request batch, not the reply, so every requested play gets
				// one entry in order even when the reply is shorter.
				for (int i = 0; i < batch.Count; i++)
				{
					// Reply rows are matched to plays by position only; the gameId and playId the
					// reply carries are not checked.
					DiagramRow row = i < rows.Count ? rows[i] : null;
					results.Add(new HudlIqDiagram
					{
						GameId = batch[i].GameId,
						PlayId = batch[i].PlayId,
						Svg = row?.Svg
					});
				}
			}
			return results;
		}

		/// <summary>GET a resource and return it, or null when the reply is empty.</summary>
		private T Get<T>(Func<RestRequest> build) where T : class
		{
			var response = _door.Send(build);
			return Deserialize<T>(response.Content);
		}

		/// <summary>
		/// JSON POST with the body serialized by System.Text.Json and attached as a raw string body.
		/// </summary>
		private static RestRequest JsonPost(string resource, object body)
		{
			var request = new RestRequest(resource, RestSharp.Method.Post);
			request.AddStringBody(JsonSerializer.Serialize(body, body.GetType(), JsonOptions), DataFormat.Json);
			request.AddHeader("Accept-Encoding", "gzip");
			return request;
		}

		/// <summary>
		/// Deserialize a reply, returning null for an empty body.
		/// </summary>
		private static T Deserialize<T>(string content) where T : class
		{
			// Whitespace-only content counts as empty and gives null instead of a parse error.
			return string.IsNullOrWhiteSpace(content) ? null : JsonSerializer.Deserialize<T>(content);
		}

		/// <summary>The play request: game ids and the team.</summary>
		private class PlaysRequest
		{
			[JsonPropertyName("gameIds")]
			public List<string> GameIds { get; set; }

			[JsonPropertyName("teamId")]
			public string TeamId { get; set; }

			/// <summary>
			/// Every plays request carries these two fixed values; callers cannot change them.
			/// </summary>
			[JsonPropertyName("partner")]
			public string Partner { get; set; } = "HudlIQ";

			[JsonPropertyName("includeNoPlays")]
			public bool IncludeNoPlays { get; set; } = true;
		}

		/// <summary>The diagram-generate request: league, style and up to 200 play refs.</summary>
		private class DiagramsRequest
		{
			[JsonPropertyName("league")]
			public string League { get; set; }

			[JsonPropertyName("plays")]
			public List<DiagramPlay> Plays { get; set; }

			[JsonPropertyName("style")]
			public string Style { get; set; }
		}

		private class DiagramPlay
		{
			[JsonPropertyName("gameId")]
			public string GameId { get; set; }

			[JsonPropertyName("playId")]
			public string PlayId { get; set; }
		}

		/// <summary>One entry of the diagram-generate reply: the SVG string (null when the play has no diagram).</summary>
		private class DiagramRow
		{
			[JsonPropertyName("gameId")]
			public string GameId { get; set; }

			[JsonPropertyName("playId")]
			public string PlayId { get; set; }

			[JsonPropertyName("svg")]
			public string Svg { get; set; }

			[JsonPropertyName("stale")]
			public bool Stale { get; set; }
		}

		/// <summary>One Hudl IQ tag column as the service serializes it (camelCase).</summary>
		private class DoorColumn
		{
			[JsonPropertyName("name")]
			public string Name { get; set; }

			[JsonPropertyName("templateName")]
			public string TemplateName { get; set; }

			[JsonPropertyName("columnType")]
			public string ColumnType { get; set; }

			/// <summary>The import column for this tag, keyed by its template name.</summary>
			public DataColumn ToDataColumn()
			{
				// "number" maps to DataType 2, "boolean" to 5, and any other or missing type to 0;
				// the comparison ignores case. A blank display name falls back to the template
				// name.
				return new DataColumn
				{
					FieldKey = TemplateName,
					Name = string.IsNullOrWhiteSpace(Name) ? TemplateName : Name,
					DataType = string.Equals(ColumnType, "number", StringComparison.OrdinalIgnoreCase)
						? 2
						: string.Equals(ColumnType, "boolean", StringComparison.OrdinalIgnoreCase)
							? 5
							: 0
				};
			}
		}

		/// <summary>One column set and its columns.</summary>
		private class DoorColumnSet
		{
			[JsonPropertyName("name")]
			public string Name { get; set; }

			[JsonPropertyName("columns")]
			public List<DoorColumn> Columns { get; set; }
		}
	}
}
