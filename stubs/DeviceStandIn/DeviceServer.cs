// Stands in for the SENT/CAN interface device, since no device is attached: plain, no timing fidelity, no physics.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.DeviceStandIn
{
    /// <summary>
    /// TCP server on 127.0.0.1 speaking the device protocol to one client at a time: ushort message id,
    /// ushort payload length, payload; little-endian
    /// </summary>
    public class DeviceServer : IDisposable
    {
        private readonly object sendLock = new object();
        private readonly Device device;
        private readonly TcpListener listener;
        private Timer frameTimer;
        private TcpClient client;

        /// <summary>
        /// Server for the given TCP port; 0 binds any free port
        /// </summary>
        public DeviceServer(int port)
        {
            device = new Device(Send);
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>
        /// The bound TCP port, known after Start
        /// </summary>
        public int Port { get; private set; }

        public void Start()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
            frameTimer = new Timer(_ => device.SendReceivedFrames(), null, 50, 50);
        }

        public void Stop()
        {
            frameTimer?.Dispose();
            listener.Stop();
            lock (sendLock)
                client?.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient accepted;
                try
                {
                    accepted = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is InvalidOperationException)
                {
                    return;
                }

                lock (sendLock)
                    client = accepted;
                Console.WriteLine("Client connected.");
                try
                {
                    var reader = new BinaryReader(accepted.GetStream());
                    while (true)
                        device.Handle((MessageId)reader.ReadUInt16(), reader.ReadBytes(reader.ReadUInt16()));
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                }

                lock (sendLock)
                {
                    client = null;
                    accepted.Close();
                }
                Console.WriteLine("Client left.");
            }
        }

        /// <summary>
        /// Sends one frame to the client, if one is connected; answers and frames sent on the device's own are serialized
        /// </summary>
        private void Send(MessageId messageId, byte[] payload)
        {
            var frame = new MemoryStream();
            var writer = new BinaryWriter(frame);
            writer.Write((ushort)messageId);
            writer.Write((ushort)payload.Length);
            writer.Write(payload);

            lock (sendLock)
            {
                try
                {
                    client?.GetStream().Write(frame.ToArray());
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                }
            }
        }
    }
}
