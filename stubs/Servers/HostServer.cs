// Stand-in for the add-ins' servers: a small REST store per Dev endpoint. What a client posts is
// kept in memory under its route and listed back by a GET of that route; sign-in hands out tokens
// that the data routes of that host then require, and lookups/{id}/teams lists the signed-in user's
// team; every licence route refuses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MileNor.Servers
{
    public sealed partial class HostServer : IDisposable
    {
        /// <summary>The Dev endpoints of 003's HostService (Broker's is https), and LearnToWin's and Two Minute Warning's own addresses that their LearnToWinAPIHost and TwoMinuteWarningAPIHost settings point at.</summary>
        public static readonly Dictionary<string, string> DevHosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Application", "http://localhost:7207/api/" }, { "Hudl", "http://localhost:7005/api/" },
            { "Catapult", "http://localhost:7233/api/" }, { "QwikCut", "http://localhost:7025/api/" },
            { "Video", "http://localhost:7222/api/" }, { "GoRout", "http://localhost:7039/api/" },
            { "LANTATRA", "http://localhost:7261/api/" }, { "AIModel", "http://localhost:7194/api/" },
            { "Conversion", "http://localhost:7262/api/" }, { "LearnToWin", "http://localhost:7301/api/coach/" },
            { "TwoMinuteWarning", "http://localhost:7302/api/" }, { "Broker", "https://localhost:7258/api/" },
        };

        static readonly string[] TokenHeaders = { "x-ident-cookie", "x-user-token", "Authorization" };

        readonly List<HttpListener> _listeners = new List<HttpListener>();
        readonly Dictionary<string, List<JToken>> _store = new Dictionary<string, List<JToken>>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> _tokens = new HashSet<string>();
        /// <summary>Hosts whose clients sign in through auth/login (GoRout through sso): their other routes but upload need its token.</summary>
        readonly HashSet<string> _signInHosts = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Hudl", "QwikCut", "Catapult", "GoRout" };
        readonly HashSet<string> _codes = new HashSet<string>();
        readonly Dictionary<string, string> _refreshTokens = new Dictionary<string, string>();
        readonly Dictionary<string, string> _orgByToken = new Dictionary<string, string>();
        readonly Dictionary<string, JObject> _teamsByToken = new Dictionary<string, JObject>();
        int _nextId;

        public void Start(string hostKey) => Start(hostKey, DevHosts[hostKey]);

        public void Start(string hostKey, string prefix)
        {
            var listener = new HttpListener();
            if (prefix.StartsWith("https:", StringComparison.OrdinalIgnoreCase)) UseDevCertificate(new Uri(prefix).Port);
            listener.Prefixes.Add(prefix);
            listener.Start();
            _listeners.Add(listener);
            listener.BeginGetContext(OnContext, Tuple.Create(listener, hostKey, new Uri(prefix).AbsolutePath));
        }

        void OnContext(IAsyncResult ar)
        {
            var (listener, hostKey, basePath) = (Tuple<HttpListener, string, string>)ar.AsyncState;
            HttpListenerContext context;
            try { context = listener.EndGetContext(ar); }
            catch (Exception) { return; }
            listener.BeginGetContext(OnContext, ar.AsyncState);
            try
            {
                var route = context.Request.Url.AbsolutePath.Substring(basePath.Length).Trim('/');
                // the video host keeps nothing, and its clips may be read from another host of this server
                if (hostKey.Equals("Video", StringComparison.OrdinalIgnoreCase)) Video(context, route);
                else lock (_store) Handle(context, hostKey, route);
            }
            catch (Exception ex)
            {
                Reply(context, 500, new JObject { ["message"] = ex.Message });
            }
        }

        void Handle(HttpListenerContext context, string hostKey, string route)
        {
            var request = context.Request;
            var method = request.HttpMethod.ToUpperInvariant();
            var segments = route.Split('/');

            if (segments[0].Equals("licenses", StringComparison.OrdinalIgnoreCase) || segments[0].Equals("accounts", StringComparison.OrdinalIgnoreCase))
            {
                Reply(context, 403, new JObject { ["success"] = false, ["message"] = "The licence server's stand-in refuses every licence request." });
                return;
            }
            if (hostKey.Equals("LearnToWin", StringComparison.OrdinalIgnoreCase))
            {
                LearnToWin(context, route);
                return;
            }
            if (hostKey.Equals("TwoMinuteWarning", StringComparison.OrdinalIgnoreCase)) { TwoMinuteWarning(context, route); return; }
            if (hostKey.Equals("LANTATRA", StringComparison.OrdinalIgnoreCase) && route == "playcards" && method == "POST") { PlayCards(context); return; }
            if (hostKey.Equals("Application", StringComparison.OrdinalIgnoreCase) && route == "getlatest" && method == "POST")
            {
                // The newest release posted to releases for the product asked (a query naming none, as the older add-in's, has 0), or none.
                var product = (int?)(ReadJson(request) as JObject)?["productId"] ?? 0;
                Reply(context, 200, Items("Application/releases").LastOrDefault(r => ((int?)r["productId"] ?? 0) == product) ?? JValue.CreateNull());
                return;
            }
            if (hostKey.Equals("Application", StringComparison.OrdinalIgnoreCase) && segments.Length == 2 && segments[0] == "downloads" && method == "POST")
            {
                // The file of the release posted with that downloadId (its content in base64, as an uploaded file is kept).
                var release = Items("Application/releases").LastOrDefault(r => (string)r["downloadId"] == segments[1] && r["content"] != null);
                if (release == null) Reply(context, 404, new JObject { ["message"] = "No release file " + segments[1] });
                else ReplyFile(context, Convert.FromBase64String((string)release["content"]));
                return;
            }
            if (segments[0].Equals("sso", StringComparison.OrdinalIgnoreCase))
            {
                SingleSignOn(context, hostKey, segments.Length > 1 ? segments[1].ToLowerInvariant() : string.Empty);
                return;
            }
            if (segments[0].Equals("auth", StringComparison.OrdinalIgnoreCase))
            {
                SignIn(context, hostKey, ReadJson(request) as JObject ?? new JObject());
                return;
            }
            if (_signInHosts.Contains(hostKey) && !route.Equals("upload", StringComparison.OrdinalIgnoreCase) && !HasToken(request))
            {
                Reply(context, 401, new JObject { ["message"] = "Sign in first." });
                return;
            }

            if (hostKey.Equals("Catapult", StringComparison.OrdinalIgnoreCase) && Catapult(context, route)) return;
            if (hostKey.Equals("Broker", StringComparison.OrdinalIgnoreCase) && Broker(context, route)) return;
            if (segments.Length == 3 && segments[0].Equals("lookups", StringComparison.OrdinalIgnoreCase) && segments[2].Equals("teams", StringComparison.OrdinalIgnoreCase) && method == "GET")
            {
                Reply(context, 200, TokenValues(request).Select(t => _teamsByToken.TryGetValue(t, out var teams) ? teams : null).FirstOrDefault(t => t != null) ?? new JObject());
                return;
            }
            if (route.Equals("ai/chat", StringComparison.OrdinalIgnoreCase) && method == "POST")
            {
                var asked = ReadJson(request) as JObject ?? new JObject();
                var answer = Chat(asked);
                // Each exchange is kept, so a GET of ai/chat lists what was asked and answered.
                Add(Items(hostKey + "/" + route), new JObject { ["request"] = asked, ["reply"] = answer["content"] });
                Reply(context, 200, answer);
                return;
            }
            if (route.Equals("ai/library/search", StringComparison.OrdinalIgnoreCase) && method == "POST")
            {
                Reply(context, 200, LibrarySearch(ReadJson(request) as JObject ?? new JObject()));
                return;
            }

            var key = hostKey + "/" + route;
            var items = method == "POST" ? Items(key) : _store.TryGetValue(key, out var stored) ? stored : new List<JToken>();
            var body = request.ContentType != null && request.ContentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)
                ? ReadFiles(request)
                : ReadJson(request);
            if (hostKey.Equals("GoRout", StringComparison.OrdinalIgnoreCase))
            {
                if (route.Equals("practices", StringComparison.OrdinalIgnoreCase) && method == "GET")
                {
                    Reply(context, 200, new JObject { ["orgId"] = _orgByToken[BearerToken(request)], ["practices"] = new JArray(items) });
                    return;
                }
                if (route.Equals("plays", StringComparison.OrdinalIgnoreCase) && method == "POST" && body is JArray uploaded)
                {
                    // a play's id is text, as the add-in's partner plays read it
                    var files = new JArray(uploaded.Where(p => p["fileName"] != null));
                    var play = new JObject(uploaded.Where(p => p["fileName"] == null).Select(p => new JProperty((string)p["name"], p["value"]))) { ["files"] = files, ["id"] = (++_nextId).ToString() };
                    Add(items, play);
                    Reply(context, 200, new JObject { ["success"] = true, ["files"] = new JArray(files.Select(f => f["fileName"])), ["plays"] = new JArray(items) });
                    return;
                }
            }
            switch (method)
            {
                case "GET":
                    List<JToken> collection = null;
                    var found = _store.ContainsKey(key) ? new JArray(items) : FindItem(hostKey, segments, out collection);
                    if (found == null && collection == null) Reply(context, 200, new JArray());
                    else if (found == null) Reply(context, 404, new JObject { ["message"] = "Nothing stored at " + route });
                    else Reply(context, 200, found);
                    break;
                case "POST":
                    if (body is JArray array)
                    {
                        // A list posted to a collection joins it; the reply is the collection as it now stands.
                        foreach (var item in array) Add(items, item);
                        Reply(context, 200, new JArray(items));
                    }
                    else Reply(context, 200, Add(items, body as JObject ?? new JObject()));
                    break;
                case "PATCH" when body is JArray removed && _store.ContainsKey(key):
                    // A list patched onto a collection is taken out of it, by id.
                    items.RemoveAll(i => removed.Any(r => (string)(r["id"] ?? r["Id"]) == (string)(i["id"] ?? i["Id"])));
                    Reply(context, 200, new JArray(items));
                    break;
                case "PUT":
                case "PATCH":
                    var existing = FindItem(hostKey, segments, out _) as JObject;
                    if (existing == null) { Reply(context, 404, new JObject { ["message"] = "No item at " + route }); break; }
                    existing.Merge(body, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                    Reply(context, 200, existing);
                    break;
                case "DELETE":
                    var gone = FindItem(hostKey, segments, out var owner);
                    if (gone == null) Reply(context, 404, new JObject { ["message"] = "No item at " + route });
                    else { owner.Remove(gone); Reply(context, 200, gone); }
                    break;
                default:
                    Reply(context, 405, new JObject { ["message"] = method + " is not served" });
                    break;
            }
        }

        /// <summary>Signs in the user it is given: the reply carries a new token that the host's other routes then require.</summary>
        void SignIn(HttpListenerContext context, string hostKey, JObject credentials)
        {
            var user = (string)(credentials["email"] ?? credentials["username"] ?? credentials["Email"] ?? credentials["Username"]);
            if (string.IsNullOrWhiteSpace(user))
            {
                Reply(context, 200, new JObject { ["success"] = false, ["message"] = "No user name was given." });
                return;
            }
            var token = Guid.NewGuid().ToString("N");
            _tokens.Add(token);
            var teamId = ((uint)user.ToLowerInvariant().GetHashCode()).ToString();
            _teamsByToken[token] = new JObject { [teamId] = user };
            var reply = new JObject(credentials.Properties().Where(p => !p.Name.Equals("password", StringComparison.OrdinalIgnoreCase)))
            {
                ["success"] = true, ["requiresCode"] = false, ["username"] = user,
                ["identCookie"] = token, ["token"] = token,
                ["teamId"] = teamId, ["userid"] = teamId,
            };
            Reply(context, 200, reply);
        }

        /// <summary>The AI model's answer, computed from the request: it repeats the last user message, marked as the stand-in's.</summary>
        static JObject Chat(JObject request)
        {
            var messages = (request["messages"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            var asked = (string)messages.LastOrDefault(m => string.Equals((string)m["role"], "user", StringComparison.OrdinalIgnoreCase))?["content"] ?? string.Empty;
            var content = "(AI model stand-in) You asked: " + asked;
            int Words(string text) => text.Split(new[] { ' ', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
            return new JObject
            {
                ["content"] = content,
                ["promptTokens"] = messages.Sum(m => Words((string)m["content"] ?? string.Empty)),
                ["completionTokens"] = Words(content),
            };
        }

        /// <summary>The AI model's ranking of the candidate files it is sent: each file by the share of the query's words that its name, folder, pages and fields hold.</summary>
        static JObject LibrarySearch(JObject request)
        {
            string[] Words(string text) => (text ?? string.Empty).ToLowerInvariant().Split(new[] { ' ', '\n', '\t', ',', '.', '-', '_', '|' }, StringSplitOptions.RemoveEmptyEntries);
            var asked = Words((string)request["query"]).Distinct().ToList();
            var ranking = (request["files"] as JArray ?? new JArray()).OfType<JObject>()
                .Select(f => new { id = (string)f["id"], words = new HashSet<string>(Words(string.Join(" ", new[] { f["name"], f["folder"] }.Concat(f["pages"] ?? new JArray()).Concat((f["fields"] as JObject ?? new JObject()).Properties().Select(p => p.Value)).Select(t => (string)t)))) })
                .Select(f => new { f.id, relevance = asked.Count == 0 ? 0d : asked.Count(w => f.words.Contains(w)) / (double)asked.Count })
                .Where(f => f.relevance > 0).OrderByDescending(f => f.relevance).ToList();
            return new JObject
            {
                ["responseVersion"] = 1, ["mode"] = "on", ["anyMatch"] = ranking.Select(r => r.relevance).DefaultIfEmpty(0).Max(),
                ["ranking"] = new JArray(ranking.Select(r => new JObject { ["id"] = r.id, ["relevance"] = r.relevance })), ["filters"] = new JArray(),
            };
        }

        /// <summary>
        /// Single sign-on: sso/url gives the sign-on page, the page shows a one-time code, and
        /// sso/exchange trades that code (or a refresh token) for a token that the host's other
        /// routes then require, valid for one hour.
        /// </summary>
        void SingleSignOn(HttpListenerContext context, string hostKey, string step)
        {
            var request = context.Request;
            switch (step)
            {
                case "url":
                    Reply(context, 200, new JObject { ["url"] = request.Url.GetLeftPart(UriPartial.Authority) + request.Url.AbsolutePath.Replace("sso/url", "sso/page") });
                    return;
                case "page":
                    var code = new Random().Next(100000, 999999).ToString();
                    _codes.Add(code);
                    Reply(context, 200, new JObject { ["code"] = code, ["message"] = "Enter this code in the add-in to finish signing in." });
                    return;
                case "exchange":
                    var exchange = ReadJson(request) as JObject ?? new JObject();
                    var given = (string)exchange["token"];
                    var refresh = (string)exchange["refreshToken"];
                    string org;
                    if (given != null && _codes.Remove(given)) org = "org-" + given;
                    else if (refresh != null && _refreshTokens.TryGetValue(refresh, out org)) _refreshTokens.Remove(refresh);
                    else { Reply(context, 401, new JObject { ["message"] = "The sign-on code or refresh token is not valid." }); return; }
                    var token = Guid.NewGuid().ToString("N");
                    var newRefresh = Guid.NewGuid().ToString("N");
                    _tokens.Add(token);
                    _orgByToken[token] = org;
                    _refreshTokens[newRefresh] = org;
                    Reply(context, 200, new JObject { ["token"] = token, ["refreshToken"] = newRefresh, ["expires"] = DateTime.UtcNow.AddHours(1) });
                    return;
                default:
                    Reply(context, 404, new JObject { ["message"] = "No sign-on step " + step });
                    return;
            }
        }

        static string BearerToken(HttpListenerRequest request)
        {
            var value = request.Headers["Authorization"] ?? string.Empty;
            return value.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? value.Substring(7) : value;
        }

        bool HasToken(HttpListenerRequest request) => TokenValues(request).Any(_tokens.Contains);

        static IEnumerable<string> TokenValues(HttpListenerRequest request) =>
            TokenHeaders.Select(h => request.Headers[h]).Where(v => v != null)
                .Select(v => v.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? v.Substring(7) : v);

        List<JToken> Items(string key)
        {
            if (!_store.TryGetValue(key, out var items)) _store[key] = items = new List<JToken>();
            return items;
        }

        JToken Add(List<JToken> items, JToken item)
        {
            // An item without an id, or with the 0 that a client's new model carries, gets the next one.
            if (item is JObject obj && (obj["id"] ?? obj["Id"]) is var id && (id == null || id.Type == JTokenType.Integer && (long)id == 0))
            {
                obj.Remove("Id");
                obj["id"] = ++_nextId;
            }
            items.Add(item);
            return item;
        }

        /// <summary>An item by the id that ends the route, in the collection of the route before it.</summary>
        JToken FindItem(string hostKey, string[] segments, out List<JToken> owner)
        {
            owner = null;
            if (segments.Length < 2 || !_store.TryGetValue(hostKey + "/" + string.Join("/", segments.Take(segments.Length - 1)), out owner))
                return null;
            var id = segments[segments.Length - 1];
            return owner.FirstOrDefault(i => i is JObject o && string.Equals((string)(o["id"] ?? o["Id"]), id, StringComparison.OrdinalIgnoreCase));
        }

        static JToken ReadJson(HttpListenerRequest request)
        {
            if (!request.HasEntityBody) return null;
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
            {
                var text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
            }
        }

        /// <summary>The parts of a multipart body: each file as its field and file name, type, size and content; each other field as its name and value.</summary>
        static JToken ReadFiles(HttpListenerRequest request)
        {
            var boundary = "--" + request.ContentType.Split(';').Select(p => p.Trim())
                .First(p => p.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase)).Substring(9).Trim('"');
            byte[] data;
            using (var memory = new MemoryStream()) { request.InputStream.CopyTo(memory); data = memory.ToArray(); }
            var text = Encoding.GetEncoding("ISO-8859-1").GetString(data);
            var files = new JArray();
            foreach (var part in text.Split(new[] { boundary }, StringSplitOptions.None).Skip(1))
            {
                var split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0) continue;
                var headers = part.Substring(0, split);
                var content = part.Substring(split + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                var bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(content);
                if (HeaderValue(headers, "filename") == null)
                {
                    files.Add(new JObject { ["name"] = HeaderValue(headers, "name"), ["value"] = Encoding.UTF8.GetString(bytes) });
                    continue;
                }
                files.Add(new JObject
                {
                    ["name"] = HeaderValue(headers, "name"), ["fileName"] = HeaderValue(headers, "filename"),
                    ["contentType"] = headers.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase))?.Substring(13).Trim(),
                    ["length"] = bytes.Length, ["content"] = Convert.ToBase64String(bytes),
                });
            }
            return files;
        }

        static string HeaderValue(string headers, string name)
        {
            var key = " " + name + "=";
            var start = headers.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            if (start < 0) return null;
            start += key.Length;
            if (headers[start] == '"') return headers.Substring(start + 1, headers.IndexOf('"', start + 1) - start - 1);
            // unquoted, as RestSharp writes part names (name=name)
            var end = headers.IndexOfAny(new[] { ';', '\r', '\n' }, start);
            return (end < 0 ? headers.Substring(start) : headers.Substring(start, end - start)).Trim();
        }

        static void Reply(HttpListenerContext context, int status, JToken body)
        {
            var bytes = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            foreach (var listener in _listeners) listener.Close();
            foreach (var file in _portCertificates) File.Delete(file);
        }
    }
}
