// Stand-in for the Broker host's Hudl IQ routes that 005's HudlIqAPIService calls (desktop/columns/hudliq
// and desktop/column-sets/hudliq are lists posted there): the library lists the posted entries under the
// folder asked for (ids are colon-separated paths: season, then team, then game), an entry holds plays
// when rows were posted for it; plays are the rows posted to desktop/plays of the games asked for; each
// diagram asked for is an SVG naming the play and style, none for a play no row holds.
// Its Dev endpoint is https, as a development server's: the stand-in makes a localhost certificate with
// Mono's makecert, gives it to HttpListener for the port (Mono reads it from .mono/httplistener) and
// trusts it for the current user (.mono/certs and .mono/new-certs), as a development machine trusts its own.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;

namespace MileNor.Servers
{
    public sealed partial class HostServer
    {
        const string GameSourceField = "jalritec.cutup.gamesource";

        /// <summary>Serves the Broker route if it is one of these; false leaves it to the generic store.</summary>
        bool Broker(HttpListenerContext context, string route)
        {
            var request = context.Request;
            var method = request.HttpMethod.ToUpperInvariant();
            var plays = Items("Broker/desktop/plays").OfType<JObject>().ToList();
            string Game(JObject row) => (string)row["fields"]?[GameSourceField];
            if (route == "desktop/library/hudliq" && method == "GET")
            {
                var entries = Items("Broker/" + route).OfType<JObject>().ToList();
                string Parent(JObject e) { var id = (string)e["id"] ?? string.Empty; return id.Contains(':') ? id.Substring(0, id.LastIndexOf(':')) : null; }
                var folder = request.QueryString["folderId"];
                var listed = entries.Where(e => folder == null ? !entries.Any(p => (string)p["id"] == Parent(e)) : Parent(e) == folder);
                Reply(context, 200, new JArray(listed.Select(e => new JObject(e) { ["hasPlays"] = plays.Any(p => Game(p) == (string)e["id"]) })));
                return true;
            }
            if (route == "desktop/plays" && method == "POST")
            {
                var body = ReadJson(request);
                if (body is JArray rows)
                {
                    foreach (var row in rows) Add(Items("Broker/desktop/plays"), row);
                    Reply(context, 200, new JArray(Items("Broker/desktop/plays")));
                }
                else
                {
                    var games = (body?["gameIds"] as JArray ?? new JArray()).Select(g => (string)g).ToList();
                    Reply(context, 200, new JArray(plays.Where(p => games.Contains(Game(p)))));
                }
                return true;
            }
            if (route == "desktop/diagrams/hudliq" && method == "POST")
            {
                var body = ReadJson(request) as JObject ?? new JObject();
                Reply(context, 200, new JArray((body["plays"] as JArray ?? new JArray()).Select(p =>
                {
                    var row = plays.FirstOrDefault(r => (string)r["id"] == (string)p["playId"] && Game(r) == (string)p["gameId"]);
                    var svg = row == null ? null : "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"400\" height=\"200\"><text x=\"10\" y=\"100\">"
                        + SecurityElement.Escape((string)row["name"] + " (" + (string)body["style"] + ")") + "</text></svg>";
                    return new JObject { ["gameId"] = p["gameId"], ["playId"] = p["playId"], ["svg"] = svg, ["stale"] = false };
                })));
                return true;
            }
            return false;
        }

        /// <summary>The certificate files given to HttpListener for the ports served here, removed on Dispose.</summary>
        readonly List<string> _portCertificates = new List<string>();

        /// <summary>Lets HttpListener serve https on the port with a trusted localhost certificate.</summary>
        void UseDevCertificate(int port)
        {
            var mono = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono");
            var listener = Directory.CreateDirectory(Path.Combine(mono, "httplistener")).FullName;
            var cer = Path.Combine(listener, "localhost.cer");
            var pvk = Path.Combine(listener, "localhost.pvk");
            if (!File.Exists(cer) || !File.Exists(pvk))
            {
                using (var makecert = Process.Start(new ProcessStartInfo("makecert", $"-r -n CN=localhost -sky exchange -sv \"{pvk}\" \"{cer}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    makecert.StandardOutput.ReadToEnd();
                    makecert.WaitForExit();
                }
            }
            foreach (var file in new[] { cer, pvk })
            {
                _portCertificates.Add(Path.Combine(listener, port + Path.GetExtension(file)));
                File.Copy(file, _portCertificates.Last(), true);
            }

            var certificate = new X509Certificate2(cer);
            var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(certificate);
            store.Close();
            // Mono's BoringSSL reads the trusted certificates as PEM files named by OpenSSL's subject hash:
            // the first four bytes of the SHA-1 of the name's canonical form, here the one RDN CN=localhost.
            var name = System.Text.Encoding.ASCII.GetBytes("localhost");
            var canonical = new byte[] { 0x31, (byte)(name.Length + 9), 0x30, (byte)(name.Length + 7), 0x06, 0x03, 0x55, 0x04, 0x03, 0x0c, (byte)name.Length }.Concat(name).ToArray();
            using (var sha1 = SHA1.Create())
            {
                var hash = BitConverter.ToUInt32(sha1.ComputeHash(canonical), 0).ToString("x8");
                var trust = Directory.CreateDirectory(Path.Combine(mono, "new-certs", "Trust")).FullName;
                File.WriteAllText(Path.Combine(trust, hash + ".0"), "-----BEGIN CERTIFICATE-----\n"
                    + Convert.ToBase64String(certificate.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
            }
        }
    }
}
