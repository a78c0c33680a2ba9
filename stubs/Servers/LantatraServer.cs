// Stand-in for the LANTATRA render service's playcards route (003's and 005's PFFAPIService): each
// posted play comes back as a card built from what was posted for it: its LANTATRA play id, the
// league's field and the play's data (the stand-in has no tracking to place players from).
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace MileNor.Servers
{
    public sealed partial class HostServer
    {
        void PlayCards(HttpListenerContext context)
        {
            var body = ReadJson(context.Request) as JObject ?? new JObject();
            var league = (string)(body["league"] ?? body["configuration"]?["league"]);
            var cards = new JArray((body["plays"] as JArray ?? new JArray()).OfType<JObject>().Select(play => new JObject
            {
                ["playId"] = play["playId"],
                ["playCard"] = new JObject
                {
                    ["info"] = new JObject { ["lantatraPlayId"] = play["playId"] },
                    ["players"] = new JArray(),
                    // every league's field is 160 feet wide: its middle is 80 feet across
                    ["centerOfField"] = 80,
                    ["filename"] = $"{league}-{play["playId"]}",
                    ["data"] = play["data"],
                },
                ["data"] = play["data"],
            }));
            Reply(context, 200, cards);
        }
    }
}
