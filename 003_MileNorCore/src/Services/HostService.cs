/*
 * Maps each named service category to three base URLs (production, staging and local development)
 * and returns the one chosen for that category in the settings' per-category environment map.
 * Every API host property calls Resolve on each read, so a changed environment setting takes
 * effect on the next access. TryGetEndpoints exposes all three URLs for a category, and
 * IsDevEndpointReachableAsync uses a short TCP connect to check whether the development URL's port
 * is listening. The static constructor runs once before the class is first used and sets the
 * process-wide TLS protocol.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;

namespace MileNor.Core.Services
{
    internal class HostService : IHostService
    {
        /// <summary>
        /// Holds one category's three base URLs; being a struct, a dictionary lookup hands back a
        /// copy.
        /// </summary>
        private struct HostEndpoints
        {
            public string Prod;
            public string Test;
            public string Dev;
        }

        // Base URLs (no trailing slash).
        private static readonly Dictionary<string, HostEndpoints> _endpoints =
            new Dictionary<string, HostEndpoints>(StringComparer.OrdinalIgnoreCase)
        {
            { "Application", new HostEndpoints
                {
                    Prod = "https://app.services.example/api",
                    Test = "https://app-staging.services.example/api",
                    Dev  = "http://localhost:7207/api"
                }
            },
            { "Hudl", new HostEndpoints
                {
                    Prod = "https://hudl.services.example/api",
                    Test = "https://hudl-staging.services.example/api",
                    Dev  = "http://localhost:7005/api"
                }
            },
            { "Catapult", new HostEndpoints
                {
                    Prod = "https://catapult.services.example/api",
                    Test = "https://catapult-staging.services.example/api",
                    Dev  = "http://localhost:7233/api"
                }
            },
            { "QwikCut", new HostEndpoints
                {
                    Prod = "https://qwikcut.services.example/api",
                    Test = "https://qwikcut-staging.services.example/api",
                    Dev  = "http://localhost:7025/api"
                }
            },
            { "LearnToWin", new HostEndpoints
                {
                    Prod = "https://hudl.services.example/api",
                    Test = "https://hudl-staging.services.example/api",
                    Dev  = "http://localhost:7005/api"
                }
            },
            { "Video", new HostEndpoints
                {
                    Prod = "https://video.services.example/api",
                    Test = "https://video-staging.services.example/api",
                    Dev  = "http://localhost:7222/api"
                }
            },
            { "GoRout", new HostEndpoints
                {
                    Prod = "https://gorout.services.example/api",
                    Test = "https://gorout-staging.services.example/api",
                    Dev  = "http://localhost:7039/api"
                }
            },
            { "LANTATRA", new HostEndpoints
                {
                    Prod = "https://lantatra.services.example/api",
                    Test = "https://lantatra-staging.services.example/api",
                    Dev  = "http://localhost:7261/api"
                }
            },
            { "AIModel", new HostEndpoints
                {
                    Prod = "https://ai.services.example/api",
                    Test = "https://ai-staging.services.example/api",
                    Dev  = "http://localhost:7194/api"
                }
            },
            { "Broker", new HostEndpoints
                {
                    Prod = "https://broker.services.example/api",
                    Test = "https://broker-staging.services.example/api",
                    Dev  = "https://localhost:7258/api"
                }
            },
            { "Conversion", new HostEndpoints
                {
                    Prod = "https://converter.services.example/api",
                    Test = "https://converter-staging.services.example/api",
                    Dev  = "http://localhost:7262/api"
                }
            }
        };

        // Ceiling on how long a dev-port probe may run.
        private const int DevProbeTimeoutMs = 500;

        /// <summary>
        /// Assigning SecurityProtocol replaces the allowed protocols with TLS 1.2 alone for every
        /// ServicePointManager-based connection in the process, not only for these URLs.
        /// </summary>
        static HostService()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        // Resolve a category's base URL for the currently-selected environment.
        // Test/Dev fall back to Prod when the setting is missing or unrecognised.
        private static string Resolve(string hostKey)
        {
            // Category keys match regardless of case, so "application" finds "Application"; an
            // unknown key yields an empty string rather than any URL.
            if (!_endpoints.TryGetValue(hostKey, out var e))
                return string.Empty;

            try
            {
                var env = ServiceRegistry.SettingsService?.Default?.HostEnvironments;
                if (env != null && env.TryGetValue(hostKey, out var mode) && !string.IsNullOrWhiteSpace(mode))
                {
                    if (string.Equals(mode, "test", StringComparison.OrdinalIgnoreCase)) return e.Test;
                    if (string.Equals(mode, "dev", StringComparison.OrdinalIgnoreCase)) return e.Dev;
                }
            }
            catch
            {
                // Fall back to Prod below if the setting cannot be read.
            }
            return e.Prod;
        }

        /// <summary>
        /// This is an explicit interface implementation, reachable only through IHostService. On a
        /// miss all three out values are set to null and false is returned.
        /// </summary>
        bool IHostService.TryGetEndpoints(string hostKey, out string prod, out string test, out string dev)
        {
            if (_endpoints.TryGetValue(hostKey, out var e))
            {
                prod = e.Prod; test = e.Test; dev = e.Dev;
                return true;
            }
            prod = test = dev = null;
            return false;
        }

        // Fast, best-effort probe that the local dev server for a host category is actually running.
        // A raw TCP connect is used: a live dev port accepts the connection, while a dead one is
        // refused (or would hang until the timeout).
        async Task<bool> IHostService.IsDevEndpointReachableAsync(string hostKey, CancellationToken cancellationToken)
        {
            // An unknown key or an empty dev URL counts as unreachable, and no network call is
            // made.
            if (!_endpoints.TryGetValue(hostKey, out var endpoints) || string.IsNullOrEmpty(endpoints.Dev))
                return false;

            string host;
            int port;
            try
            {
                var uri = new Uri(endpoints.Dev);
                host = uri.Host;
                port = uri.Port;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"{hostKey} - bad dev URL '{endpoints.Dev}': {ex.Message}");
                return false;
            }

            try
            {
                using (var client = new TcpClient())
                {
                    var connectTask = client.ConnectAsync(host, port);
                    // The delay caps the probe at DevProbeTimeoutMs and also observes the token.
                    // Cancelling therefore finishes the delay first, and the probe returns false
                    // instead of throwing.
                    var timeoutTask = Task.Delay(DevProbeTimeoutMs, cancellationToken);

                    var completed = await Task.WhenAny(connectTask, timeoutTask).ConfigureAwait(false);
                    if (completed != connectTask)
                    {
                        // Closing abandons the pending connect; any error from Close is ignored
                        // because the result is already decided.
                        try { client.Close(); } catch { }
                        return false;
                    }

                    // Awaiting the finished connect rethrows its failure, such as a
                    // SocketException for a refused port, which the outer catch turns into false.
                    await connectTask.ConfigureAwait(false);
                    return client.Connected;
                }
            }
            catch (Exception ex)
            {
                // host and port are always assigned here, because a parse failure has already
                // returned.
                System.Diagnostics.Debug.WriteLine($"{hostKey} - {host}:{port} Exception : {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Each read runs Resolve again and looks up the settings, rather than caching a URL.
        /// </summary>
        string IHostService.ApplicationAPIHost   => Resolve("Application");
        string IHostService.HudlAPIHost          => Resolve("Hudl");
        string IHostService.CatapultAPIHost      => Resolve("Catapult");
        string IHostService.QwikCutAPIHost       => Resolve("QwikCut");
        string IHostService.LearnToWinAPIHost    => Resolve("LearnToWin");
        string IHostService.VideoHost            => Resolve("Video");
        string IHostService.GoRoutHost           => Resolve("GoRout");
        string IHostService.LANTATRAHost              => Resolve("LANTATRA");
        string IHostService.AIModelHost          => Resolve("AIModel");
        string IHostService.BrokerHost           => Resolve("Broker");
        string IHostService.ConversionHost       => Resolve("Conversion");
    }
}
