// Stand-in for the Two Minute Warning analysis API (003's TwoMinuteWarningAPIService, reached through
// the TwoMinuteWarningAPIHost setting): auth/login hands out the token that every other route needs;
// a posted job is kept and "analyses" its plays at once: each play gets its data (the job's and the
// play's own values under the columns that lookups/columns lists), tracking samples (the stand-in
// cannot watch the video: both teams line up at midfield and each offensive player runs straight
// on, one sample a second) and, when the job asks for reports, score cards drawn from that data
// through the Office stand-in. Feedback is kept with its play.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Visio = Microsoft.Office.Interop.Visio;

namespace MileNor.Servers
{
    public sealed partial class HostServer
    {
        /// <summary>The columns that an analysed play's data fills (field key, name, data type 0 = text).</summary>
        static readonly JObject[] TwoMinuteWarningColumns =
        {
            new JObject { ["fieldKey"] = "2MW JOB", ["name"] = "2MW Job", ["dataType"] = 0 },
            new JObject { ["fieldKey"] = "2MW PLAY", ["name"] = "2MW Play", ["dataType"] = 0 },
            new JObject { ["fieldKey"] = "2MW LEAGUE", ["name"] = "2MW League", ["dataType"] = 0 },
            new JObject { ["fieldKey"] = "2MW ANALYSIS FOR", ["name"] = "2MW Analysis For", ["dataType"] = 0 },
            new JObject { ["fieldKey"] = "2MW VIDEO", ["name"] = "2MW Video", ["dataType"] = 0 },
        };

        /// <summary>The offense's and the defense's lineup at the snap: position, yards off the ball, yards across the field.</summary>
        static readonly (string Position, double Back, double Across)[] OffenseLineup =
        {
            ("C", 1, 26.65), ("OL", 1, 25.15), ("OL", 1, 28.15), ("OL", 1, 23.65), ("OL", 1, 29.65), ("QB", 5, 26.65),
            ("RB", 7, 26.65), ("TE", 1, 32), ("WR", 1, 8), ("WR", 1, 45), ("WR", 1, 40),
        };

        static readonly (string Position, double Back, double Across)[] DefenseLineup =
        {
            ("DT", 1, 25.5), ("DT", 1, 28), ("DE", 1, 22.5), ("DE", 1, 31), ("LB", 5, 20), ("LB", 5, 26.65), ("LB", 5, 33),
            ("CB", 7, 8), ("CB", 7, 45), ("S", 12, 18), ("S", 12, 35),
        };

        readonly List<JObject> _twoMinuteWarningJobs = new List<JObject>();
        readonly Dictionary<string, JObject> _twoMinuteWarningPlays = new Dictionary<string, JObject>();
        readonly Dictionary<string, JArray> _twoMinuteWarningTracking = new Dictionary<string, JArray>();
        readonly Dictionary<string, bool> _twoMinuteWarningReports = new Dictionary<string, bool>();
        readonly List<JObject> _twoMinuteWarningFeedback = new List<JObject>();

        void TwoMinuteWarning(HttpListenerContext context, string route)
        {
            var request = context.Request;
            var method = request.HttpMethod.ToUpperInvariant();
            var segments = route.Split('/');
            if (route == "auth/login" && method == "POST")
            {
                SignIn(context, "TwoMinuteWarning", ReadJson(request) as JObject ?? new JObject());
                return;
            }
            if (!HasToken(request)) { Reply(context, 401, new JObject { ["message"] = "Sign in first." }); return; }

            if (route == "lookups/columns" && method == "GET")
                Reply(context, 200, new JArray(TwoMinuteWarningColumns));
            else if (route == "plays/data" && method == "POST")
            {
                var ids = (ReadJson(request) as JArray ?? new JArray()).Select(i => (string)i);
                Reply(context, 200, new JArray(ids.Where(_twoMinuteWarningPlays.ContainsKey).Select(i => _twoMinuteWarningPlays[i])));
            }
            else if (segments.Length >= 3 && segments[0] == "plays" && method == "GET" && _twoMinuteWarningPlays.TryGetValue(segments[1], out var play))
            {
                var what = string.Join("/", segments.Skip(2));
                if (what == "data") Reply(context, 200, play);
                else if (what == "tracking") Reply(context, 200, _twoMinuteWarningTracking[segments[1]]);
                else if (what.StartsWith("scorecard/") && _twoMinuteWarningReports[segments[1]] && (what == "scorecard/powerpoint" || what == "scorecard/visio"))
                    ReplyFile(context, ScoreCard(play, what == "scorecard/visio"));
                else Reply(context, 404, new JObject { ["message"] = "Nothing at " + route });
            }
            else if (route == "jobs" && method == "GET")
                Reply(context, 200, new JArray(_twoMinuteWarningJobs)); // posted jobs name no partner: every job is listed
            else if (route == "jobs" && method == "POST")
            {
                var job = ReadJson(request) as JObject ?? new JObject();
                _twoMinuteWarningJobs.Add(job);
                var start = DateTime.UtcNow;
                foreach (var posted in (job["plays"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    var id = (string)posted["id"];
                    _twoMinuteWarningPlays[id] = new JObject
                    {
                        ["playId"] = id, ["jobId"] = job["id"],
                        ["playFieldValues"] = new JObject
                        {
                            ["2MW JOB"] = job["name"], ["2MW PLAY"] = posted["name"], ["2MW LEAGUE"] = job["league"],
                            ["2MW ANALYSIS FOR"] = job["analysisFor"], ["2MW VIDEO"] = posted["urlToVideo"],
                        },
                    };
                    _twoMinuteWarningTracking[id] = Tracking(id, (string)job["analysisFor"], start);
                    _twoMinuteWarningReports[id] = (bool?)job["createReports"] ?? false;
                }
                Reply(context, 200, job);
            }
            else if (route == "feedback" && method == "POST")
            {
                var feedback = ReadJson(request) as JObject ?? new JObject();
                if (!_twoMinuteWarningPlays.ContainsKey((string)feedback["playId"] ?? "")) { Reply(context, 404, new JObject { ["message"] = "No analysed play " + feedback["playId"] }); return; }
                _twoMinuteWarningFeedback.Add(feedback);
                Reply(context, 200, feedback);
            }
            else Reply(context, 404, new JObject { ["message"] = "Not served: " + route });
        }

        /// <summary>Both lineups at midfield (x 60 of 120 yards, the offense going towards smaller x), each offensive player running on 5 yards a second for 3 seconds.</summary>
        static JArray Tracking(string playId, string offense, DateTime start)
        {
            offense = string.IsNullOrEmpty(offense) ? "OFFENSE" : offense;
            var samples = new JArray();
            void Add(string team, string jersey, string position, int second, double x, double y) => samples.Add(new JObject
            {
                ["playId"] = playId, ["jersey"] = jersey, ["position"] = position, ["team"] = team,
                ["time"] = start.AddSeconds(second), ["x"] = x, ["y"] = y,
            });
            for (int i = 0; i < OffenseLineup.Length; i++)
                for (int second = 0; second <= 3; second++)
                    Add(offense, (i + 1).ToString(), OffenseLineup[i].Position, second, 60 + OffenseLineup[i].Back - 5 * second, OffenseLineup[i].Across);
            for (int i = 0; i < DefenseLineup.Length; i++)
                Add("DEFENSE", (i + 50).ToString(), DefenseLineup[i].Position, 0, 60 - DefenseLineup[i].Back, DefenseLineup[i].Across);
            return samples;
        }

        /// <summary>The play's score card: one slide (or page) with a line for each of its field values, saved as .pptx (or .vsdx) by the Office stand-in.</summary>
        static byte[] ScoreCard(JObject play, bool visio)
        {
            var text = (string)play["playId"] + Environment.NewLine + string.Join(Environment.NewLine,
                ((JObject)play["playFieldValues"]).Properties().Select(p => p.Name + ": " + (string)p.Value));
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + (visio ? ".vsdx" : ".pptx"));
            try
            {
                if (visio)
                {
                    var document = new Visio.Application().Documents.Add("");
                    document.Pages[1].DrawRectangle(1, 1, 7, 5).Text = text;
                    document.SaveAs(path);
                }
                else
                {
                    var presentation = new PowerPoint.Application().Presentations.Add(Microsoft.Office.Core.MsoTriState.msoFalse);
                    var slide = presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                    slide.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 36, 36, 600, 400).TextFrame.TextRange.Text = text;
                    presentation.SaveAs(path);
                }
                return File.ReadAllBytes(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        static void ReplyFile(HttpListenerContext context, byte[] bytes, string contentType = "application/octet-stream")
        {
            context.Response.StatusCode = 200;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
