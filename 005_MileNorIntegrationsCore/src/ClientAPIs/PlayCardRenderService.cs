/*
 * Renders plays into playcards on the server with one multipart POST and turns the reply into one
 * card for each requested play. Render clones the caller's diagram settings and may read a
 * background image from disk to upload with the request. It serializes the request once through
 * Serialize and sends it through the door client. Each reply entry is matched back to its
 * requested play, and the artifact in the requested format is base64-decoded into bytes.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.HudlIq;
using MileNor.Integrations.Core.Models.PlayCards;
using RestSharp;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;

namespace MileNor.Integrations.Core.ClientAPIs
{
	/// <summary>
	/// Renders playcards on the server through the desktop conversion door — one multipart
	/// POST — and decodes the returned artifacts.
	/// </summary>
	public class PlayCardRenderService : IPlayCardRenderService
	{
		/// <summary>
		/// Timeout is a static field, so it is set before this instance field runs and the client
		/// gets the five-minute value.
		/// </summary>
		private readonly DesktopDoorClient _door = new DesktopDoorClient(
			() => ServiceRegistry.HostService.ConversionHost, APIs.DesktopConversion, Timeout, "The MileNor drawing service");

		// Rendering is server-side and can be slow.
		private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(5);

		/// <summary>
		/// WhenWritingNull drops null properties, so "includeBackground" is sent only when a
		/// background file is attached; camel case covers properties without a JsonPropertyName,
		/// such as those of the settings.
		/// </summary>
		private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
		{
			PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
			DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
		};

		private const string League = "nfl";

		IList<RenderedPlayCard> IPlayCardRenderService.Render(string source, string format, IList<PlayCardPlayRef> plays, PlayDiagramSettings configuration)
		{
			// A null or empty play list returns an empty list without calling the server; a
			// missing configuration is an error only when there are plays to render.
			if (plays == null || plays.Count == 0)
				return new List<RenderedPlayCard>();
			if (configuration == null)
				throw new InvalidOperationException("Choose a Hudl IQ import configuration in Hudl IQ Settings before adding Hudl IQ drawings.");

			// Work on a clone so rendering cannot disturb the caller's settings.
			var configuration2 = configuration.Clone(configuration.Name);
			byte[] background = null;
			string backgroundName = null, backgroundType = null;
			// A background path that is empty or does not exist turns scaling off on the clone
			// only, so the render goes on unscaled and the caller's settings keep their flag.
			if (configuration2.ScaleToBackground)
			{
				var path = configuration2.BackgroundFile;
				if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
				{
					background = System.IO.File.ReadAllBytes(path);
					var ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
					backgroundName = "background" + ext;
					// Any other extension, such as ".bmp", is labelled image/png.
					backgroundType = (ext == ".jpg" || ext == ".jpeg") ? "image/jpeg" : "image/png";
				}
				else
				{
					ServiceRegistry.AddInLogService.AddWarning(
						"Drawing service: background '" + path + "' was not found, so the plays draw without scaling to it.");
					configuration2.ScaleToBackground = false;
				}
			}

			var requestBody = new RenderRequest
			{
				Source = source,
				League = League,
				Formats = new List<string> { format },
				Plays = plays.Select(p => new RenderPlay
				{
					GameId = HudlIqGameIds.Bare(p.GameId),
					PlayId = p.PlayId,
					Data = p.Data
				}).ToList(),
				IncludeBackground = background != null ? true : (bool?)null,
				Configuration = configuration2
			};

			// The render request is serialized once, to a plain string, before it is attached.
			var requestJson = Serialize(requestBody);
			// The builder reuses the already-serialized JSON and background bytes, so every
			// request it builds carries the same content.
			var response = _door.Send(() =>
			{
				var request = new RestRequest("desktop/playcards/render", RestSharp.Method.Post)
				{
					AlwaysMultipartFormData = true
				};
				// The JSON goes in a form field named "request", with an optional file part named
				// "background"; AlwaysMultipartFormData keeps the multipart encoding even when no
				// file is attached.
				request.AddParameter("request", requestJson);
				if (background != null)
					request.AddFile("background", background, backgroundName, backgroundType);
				return request;
			});

			var reply = string.IsNullOrWhiteSpace(response.Content)
				? null
				: JsonSerializer.Deserialize<RenderReply>(response.Content);
			var rendered = reply?.Plays ?? new List<RenderReplyPlay>();

			// Every requested play gets a result in order — replies are matched by play id,
			// falling back to position.
			return plays.Select((p, i) =>
			{
				// A reply is found by case-insensitive play id first and by position second; for
				// example, if every reply lacks a play id, requested play i takes reply i, and a
				// play with neither gets the no-result warning.
				var r = rendered.FirstOrDefault(rp => string.Equals(rp.PlayId, p.PlayId, StringComparison.OrdinalIgnoreCase))
				        ?? (i < rendered.Count ? rendered[i] : null);
				// Only the artifact whose format equals the requested one, ignoring case, is
				// decoded; a missing artifact or empty base64 leaves Bytes null.
				var artifact = r?.Artifacts?.FirstOrDefault(a => string.Equals(a.Format, format, StringComparison.OrdinalIgnoreCase));
				return new RenderedPlayCard
				{
					GameId = p.GameId,
					PlayId = p.PlayId,
					Name = string.IsNullOrWhiteSpace(r?.Name) ? p.Name : r.Name,
					Bytes = string.IsNullOrEmpty(artifact?.Base64)
						? null
						: Convert.FromBase64String(artifact.Base64),
					Warning = r == null
						? "the drawing service returned no result"
						: (r.Warnings != null && r.Warnings.Count > 0 ? string.Join(" ", r.Warnings) : null)
				};
			}).ToList();
		}

		/// <summary>
		/// Serializes the render request on the invariant culture.
		/// </summary>
		private static string Serialize(RenderRequest body)
		{
			// Setting the thread culture makes anything read from the current culture during
			// serialization see the invariant culture; finally restores the caller's culture even
			// when serialization throws.
			var thread = System.Threading.Thread.CurrentThread;
			var original = thread.CurrentCulture;
			try
			{
				thread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
				return JsonSerializer.Serialize(body, JsonOptions);
			}
			finally
			{
				thread.CurrentCulture = original;
			}
		}

		/// <summary>The render request: artifact formats plus the selected plays.</summary>
		private class RenderRequest
		{
			[JsonPropertyName("source")]
			public string Source { get; set; }

			[JsonPropertyName("league")]
			public string League { get; set; }

			[JsonPropertyName("plays")]
			public List<RenderPlay> Plays { get; set; }

			[JsonPropertyName("formats")]
			public List<string> Formats { get; set; }

			/// <summary>
			/// Nullable so that a null value is left out of the JSON by the ignore condition.
			/// </summary>
			[JsonPropertyName("includeBackground")]
			public bool? IncludeBackground { get; set; }

			[JsonPropertyName("configuration")]
			public PlayDiagramSettings Configuration { get; set; }
		}

		private class RenderPlay
		{
			[JsonPropertyName("gameId")]
			public string GameId { get; set; }

			[JsonPropertyName("playId")]
			public string PlayId { get; set; }

			[JsonPropertyName("data")]
			public Dictionary<string, string> Data { get; set; }
		}

		/// <summary>The render reply: one entry per play with its artifacts.</summary>
		private class RenderReply
		{
			[JsonPropertyName("plays")]
			public List<RenderReplyPlay> Plays { get; set; }
		}

		private class RenderReplyPlay
		{
			[JsonPropertyName("gameId")]
			public string GameId { get; set; }

			[JsonPropertyName("playId")]
			public string PlayId { get; set; }

			[JsonPropertyName("name")]
			public string Name { get; set; }

			[JsonPropertyName("artifacts")]
			public List<RenderArtifact> Artifacts { get; set; }

			[JsonPropertyName("warnings")]
			public List<string> Warnings { get; set; }
		}

		private class RenderArtifact
		{
			[JsonPropertyName("format")]
			public string Format { get; set; }

			[JsonPropertyName("fileName")]
			public string FileName { get; set; }

			[JsonPropertyName("base64")]
			public string Base64 { get; set; }
		}
	}
}
