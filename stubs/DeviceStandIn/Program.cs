// Stands in for the SENT/CAN interface device, since no device is attached: plain, no timing fidelity, no physics.
using System;
using System.Threading;
using TorvoTo.JallaFen.Api.Connection;

namespace TorvoTo.JallaFen.DeviceStandIn
{
    internal static class Program
    {
        /// <summary>
        /// Serves the device on 127.0.0.1 at the TCP port given as argument (the program's default port otherwise)
        /// </summary>
        private static void Main(string[] args)
        {
            var server = new DeviceServer(args.Length > 0 ? int.Parse(args[0]) : EthernetConnectionInterface.DefaultTcpPort);
            server.Start();
            Console.WriteLine($"Device stand-in listening on 127.0.0.1:{server.Port}; Ctrl+C ends it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
