// Stand-in for the Catapult (ThunderCloud) routes that 003's ThunderCloudAPIService calls beyond the
// generic store (lookups/columns, lookups/angles, sobs and elements/{id}/urls are lists posted there):
// a side of the ball's game plan folder is built from the game plans posted with its sobId, a play
// is found by the LANTATRA play id among its field values, a cutup's plays (cutups/plays, 005's
// CatapultAPIService) are those posted to it, a player command's url is built from its parameters, and the Hub's sign-on opens a new edit of the name given, with a token of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace MileNor.Servers
{
    public sealed partial class HostServer
    {
        /// <summary>The play field under which a Catapult play carries its LANTATRA play id.</summary>
        const string LantatraPlayIdField = "lantatra.lantatra_playid";

        /// <summary>Serves the Catapult route if it is one of these; false leaves it to the generic store.</summary>
        bool Catapult(HttpListenerContext context, string route)
        {
            var request = context.Request;
            var method = request.HttpMethod.ToUpperInvariant();
            var segments = route.Split('/');
            if (segments.Length == 2 && segments[0] == "gameplans" && method == "GET")
            {
                var side = Items("Catapult/sobs").OfType<JObject>().FirstOrDefault(s => (string)s["id"] == segments[1]);
                if (side == null) { Reply(context, 404, new JObject { ["message"] = "No side of the ball " + segments[1] }); return true; }
                var plans = Items("Catapult/gameplans").OfType<JObject>().Where(p => (string)p["sobId"] == segments[1]).ToList();
                JArray Summaries(string folder) => new JArray(plans.Where(p => (string)p["folder"] == folder).Select(p => new JObject { ["id"] = p["id"], ["name"] = p["name"] }));
                Reply(context, 200, new JObject
                {
                    ["id"] = side["id"], ["name"] = side["name"], ["gameplanSummaries"] = Summaries(null),
                    ["subFolders"] = new JArray(plans.Select(p => (string)p["folder"]).Where(f => f != null).Distinct()
                        .Select(f => new JObject { ["id"] = side["id"] + "/" + f, ["name"] = f, ["subFolders"] = new JArray(), ["gameplanSummaries"] = Summaries(f) })),
                });
            }
            else if ((segments.Length == 3 || segments.Length == 4) && segments[0] == "plays" && segments[1] == "lantatra" && method == "GET")
            {
                // plays/lantatra/{id}[/{the play field that holds it}]
                var field = segments.Length == 4 ? Uri.UnescapeDataString(segments[3]) : LantatraPlayIdField;
                var play = Items("Catapult/plays").OfType<JObject>().FirstOrDefault(p => (string)p["playFieldValues"]?[field] == segments[2]);
                if (play == null) Reply(context, 404, new JObject { ["message"] = "No play with LANTATRA play id " + segments[2] });
                else Reply(context, 200, play);
            }
            else if (route == "cutups/plays" && method == "POST")
            {
                // a query: the plays posted to cutups/{id}/plays for the cutup asked and its sub-folders
                IEnumerable<JToken> Plays(JToken cutup) => Items("Catapult/cutups/" + (string)cutup["id"] + "/plays")
                    .Concat((cutup["subFolder"] as JArray ?? new JArray()).SelectMany(Plays));
                Reply(context, 200, new JArray(Plays(ReadJson(request) as JObject ?? new JObject())));
            }
            else if (route == "commands" && method == "POST")
            {
                var command = ReadJson(request) as JObject ?? new JObject();
                string List(string name) => string.Join(",", (command[name] as JArray ?? new JArray()).Select(i => Uri.EscapeDataString((string)i)));
                var url = request.Url.GetLeftPart(UriPartial.Authority) + request.Url.AbsolutePath.Replace("commands", "player")
                    + "?playIds=" + List("playIds") + "&angleIds=" + List("angleIds")
                    + "&launchPlayer=" + (bool?)command["launchPlayer"] + "&openThunderPlaylist=" + (bool?)command["openThunderPlaylist"]
                    + "&playerType=" + (int?)command["playerType"] + "&value=" + Uri.EscapeDataString((string)command["Value"] ?? string.Empty);
                Reply(context, 200, new JObject { ["url"] = url });
            }
            else if (route == "hub/sso" && method == "POST")
            {
                var token = Guid.NewGuid().ToString("N");
                _tokens.Add(token);
                var edit = Add(Items("Catapult/hub/edits"), new JObject
                {
                    ["name"] = (string)(ReadJson(request) as JObject)?["name"],
                    ["server"] = request.Url.GetLeftPart(UriPartial.Authority) + request.Url.AbsolutePath.Replace("hub/sso", "hub"),
                    ["token"] = token,
                });
                Reply(context, 200, edit);
            }
            else return false;
            return true;
        }
    }
}
