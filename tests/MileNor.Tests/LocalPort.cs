using System.Net;
using System.Net.Sockets;

namespace MileNor.Tests
{
    /// <summary>A port on 127.0.0.1 that nothing listens on, for the tests' local servers.</summary>
    internal static class LocalPort
    {
        public static int Free()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
