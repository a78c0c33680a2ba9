using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using MileNor.Servers;

namespace MileNor.Tests
{
    /// <summary>A port on 127.0.0.1 that nothing listens on, for the tests' local servers.</summary>
    internal static class LocalPort
    {
        public static int Free() => Free(null);

        /// <summary>A free port; with <paramref name="held"/>, its probe stays open there, so the next call gives another port.</summary>
        private static int Free(List<TcpListener> held)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            if (held != null) held.Add(probe); else probe.Stop();
            return port;
        }

        /// <summary>
        /// Moves the Dev endpoints, the add-in's (its HostService's) and the server stand-in's alike, to free ports
        /// (hosts that share a port keep sharing one): a test's server takes no fixed port that another run holds.
        /// </summary>
        public static void DevHosts()
        {
            var ports = new Dictionary<string, string>();
            var held = new List<TcpListener>();
            string Move(string url) => Regex.Replace(url, @"(?<=:)\d+(?=/)", m => ports.TryGetValue(m.Value, out var port) ? port : ports[m.Value] = Free(held).ToString());
            var endpoints = (IDictionary)typeof(MileNor.Core.ServiceRegistry).Assembly.GetType("MileNor.Core.Services.HostService", true)
                .GetField("_endpoints", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            foreach (var key in endpoints.Keys.Cast<string>().ToList())
            {
                var endpoint = endpoints[key];
                var dev = endpoint.GetType().GetField("Dev");
                dev.SetValue(endpoint, Move((string)dev.GetValue(endpoint)));
                endpoints[key] = endpoint;
            }
            foreach (var key in HostServer.DevHosts.Keys.ToList())
                HostServer.DevHosts[key] = Move(HostServer.DevHosts[key]);
            held.ForEach(probe => probe.Stop());
        }
    }
}
