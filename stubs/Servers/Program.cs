// Stand-in for the servers that the add-ins call (the application API, Hudl, Catapult, QwikCut,
// LearnToWin, Video, GoRout, LANTATRA, AI model, Broker and Conversion hosts): one HttpListener per Dev
// endpoint of 003's HostService, serving from an in-memory store what the clients send to it.
using System;
using System.Linq;
using System.Threading;

namespace MileNor.Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var hosts = args.Length > 0 ? args : HostServer.DevHosts.Keys.ToArray();
            using (var server = new HostServer())
            {
                foreach (var host in hosts)
                {
                    server.Start(host);
                    Console.WriteLine($"{host}: {HostServer.DevHosts[host]}");
                }
                Console.WriteLine("Serving; press Ctrl+C to stop.");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
