// Stand-in for LearnToWin's coach API and its file storage (the add-ins reach it through the
// LearnToWinAPIHost setting): login hands out a token that every other route requires; folders,
// signed upload addresses, the uploaded files and their content records are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace MileNor.Servers
{
    public sealed partial class HostServer
    {
        readonly List<JObject> _learnToWinFolders = new List<JObject>();
        readonly List<JObject> _learnToWinContent = new List<JObject>();
        readonly Dictionary<string, string> _signatures = new Dictionary<string, string>();
        readonly Dictionary<string, byte[]> _storage = new Dictionary<string, byte[]>();

        void LearnToWin(HttpListenerContext context, string route)
        {
            var request = context.Request;
            var method = request.HttpMethod.ToUpperInvariant();
            if (route == "login" && method == "POST")
            {
                var login = ReadJson(request) as JObject ?? new JObject();
                if (string.IsNullOrWhiteSpace((string)login["email"])) { Reply(context, 401, new JObject { ["message"] = "No user name was given." }); return; }
                var token = Guid.NewGuid().ToString("N");
                _tokens.Add(token);
                Reply(context, 200, new JObject { ["access_token"] = token, ["token_type"] = "bearer", ["user_detail"] = new JObject { ["email"] = login["email"] } });
                return;
            }
            if (route.StartsWith("storage/"))
            {
                var key = route.Substring(8);
                if (method == "PUT" && _signatures.TryGetValue(key, out var signature) && request.QueryString["signature"] == signature)
                {
                    using (var memory = new MemoryStream()) { request.InputStream.CopyTo(memory); _storage[key] = memory.ToArray(); }
                    Reply(context, 200, new JObject { ["key"] = key });
                }
                else if (method == "GET" && _storage.TryGetValue(key, out var bytes))
                {
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                else Reply(context, 403, new JObject { ["message"] = "No signed upload for " + key });
                return;
            }
            if (!HasToken(request)) { Reply(context, 401, new JObject { ["message"] = "Sign in first." }); return; }

            if (route == "add-playbook-folder" && method == "POST")
            {
                var body = ReadJson(request) as JObject ?? new JObject();
                var folder = new JObject { ["id"] = ++_nextId, ["title"] = body["title"], ["groups"] = new JArray() };
                _learnToWinFolders.Add(folder);
                Reply(context, 200, new JObject { ["data"] = new JObject { ["folder_id"] = folder["id"] } });
            }
            else if (route == "get-playbook-folders")
            {
                foreach (var folder in _learnToWinFolders) folder["files_count"] = _learnToWinContent.Count(c => (int)c["content_bank_folder_id"] == (int)folder["id"]);
                Reply(context, 200, new JObject { ["data"] = new JObject { ["result"] = new JObject { ["folders"] = new JArray(_learnToWinFolders) } } });
            }
            else if (route == "group-list")
                Reply(context, 200, new JObject { ["data"] = new JObject { ["groups"] = new JArray(), ["total_count"] = 0 } });
            else if (route == "get-signed-s3-url/put")
            {
                var key = request.QueryString["keys[]"];
                _signatures[key] = Guid.NewGuid().ToString("N");
                var url = request.Url.GetLeftPart(UriPartial.Authority) + request.Url.AbsolutePath.Replace(route, "storage/" + key) + "?signature=" + _signatures[key];
                Reply(context, 200, new JObject { ["data"] = new JObject { ["result"] = new JArray { new JArray(url) } } });
            }
            else if (route == "add-content" && method == "POST")
            {
                string form;
                using (var reader = new StreamReader(request.InputStream)) form = reader.ReadToEnd();
                var fields = form.Split('&').Select(p => p.Split('=')).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p.Length > 1 ? p[1].Replace('+', ' ') : ""));
                if (!_storage.ContainsKey(fields["file_id"])) { Reply(context, 422, new JObject { ["message"] = "No file was uploaded as " + fields["file_id"] }); return; }
                var content = new JObject
                {
                    ["id"] = ++_nextId, ["content_bank_folder_id"] = int.Parse(fields["content_bank_folder_id"]), ["title"] = fields["title"],
                    ["img_name"] = fields["file_id"], ["media_type"] = fields["media_type"], ["content_img_full_path"] = fields["file_link"],
                };
                _learnToWinContent.Add(content);
                Reply(context, 200, new JObject { ["data"] = content });
            }
            else if (route.StartsWith("content-list/"))
                Reply(context, 200, new JObject { ["data"] = new JObject { ["result"] = new JArray(_learnToWinContent.Where(c => (string)c["content_bank_folder_id"] == route.Substring(13))) } });
            else Reply(context, 404, new JObject { ["message"] = "Not served: " + route });
        }
    }
}
