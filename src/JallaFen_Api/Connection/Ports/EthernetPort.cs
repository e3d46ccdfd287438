/*
 * Carries frames to and from the device over one TcpClient. Connect opens the socket and starts a
 * background read loop that hands received bytes to the base Port. Write sends frames under a
 * lock, and every closing path ends in Disconnect. The client field is readonly and Disconnect
 * closes it, so an instance serves a single connection.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace TorvoTo.JallaFen.Api.Connection.Ports
{
    /// <summary>
    /// Port to a device reached over TCP
    /// </summary>
    public class EthernetPort : Port
    {
        private readonly TcpClient client = new TcpClient();
        private NetworkStream stream;
        private int disconnected;

        public EthernetPort(string deviceAddress, int tcpPort)
        {
            DeviceAddress = deviceAddress;
            TcpPort = tcpPort;
        }

        public string DeviceAddress { get; }

        public int TcpPort { get; }

        public override string PortName => $"{DeviceAddress}:{TcpPort}";

        /// <summary>
        /// Counts as connected only after Connect obtained a stream and before the first
        /// Disconnect.
        /// </summary>
        public override bool IsConnected => stream != null && disconnected == 0;

        public async Task<bool> Connect()
        {
            try
            {
                await client.ConnectAsync(DeviceAddress, TcpPort);
            }
            catch (SocketException)
            {
                return false;
            }

            stream = client.GetStream();
            // The read loop runs on the thread pool and is not awaited; it ends the connection
            // itself when the stream closes or fails.
            _ = Task.Run(ReadAsync);
            return true;
        }

        public override void Disconnect()
        {
            // Interlocked.Exchange lets only the first caller through. If Write, the read loop and
            // the user disconnect at once, the client is closed and Disconnected is raised only
            // once.
            if (Interlocked.Exchange(ref disconnected, 1) == 1)
                return;

            client.Close();
            OnDisconnected();
        }

        protected override void Write(byte[] frame)
        {
            try
            {
                // The lock keeps frames written from different threads from interleaving on the
                // stream.
                lock (client)
                    stream.Write(frame);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Disconnect();
            }
        }

        private async Task ReadAsync()
        {
            var buffer = new byte[4096];
            try
            {
                int count;
                // ReadAsync returns 0 when the remote side closes, which ends the loop. A chunk
                // may hold part of a frame or several frames; the codec in the base class sorts
                // that out.
                while ((count = await stream.ReadAsync(buffer)) > 0)
                    OnDataReceived(buffer, count);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
            finally
            {
                Disconnect();
            }
        }
    }
}
