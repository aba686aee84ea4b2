// Stand-in for LiDarHelper's network classes (the LiDAR SDK can't be had here). The scanner
// takes text commands on UDP port 13700 (LiDarCmd.Port) and answers each with one datagram to
// the sender. "search", broadcast by SearchLiDar or sent to one scanner by QueryNet, is
// answered with a UTF-8 JSON object:
//   {"Model":"GS1-5","ModelID":769,"SerialNo":"..","PartNo":"..","SoftVer":"..","Host":"<ip>:<port>"}
// where Host is the address the scanner sends its frames to. NetInfo.IP is the sender of the
// answer and Bind the local address that reaches it. Other commands (SendCrptyStr) get a text
// answer.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LiDarHelper.Public.Function;

namespace LiDarHelper.Public
{
    /// <summary>
    /// A scanner on the network, or (IP null) a model chosen offline.
    /// </summary>
    public class NetInfo
    {
        public NetInfo(string model, ushort modelId)
        {
            Model = model;
            ModelID = modelId;
        }

        public string Model { get; set; }
        public ushort ModelID { get; set; }
        public string SerialNo { get; set; }
        public string PartNo { get; set; }
        public string SoftVer { get; set; }
        public string Host { get; set; }
        public string IP { get; set; }
        public string Bind { get; set; }

        /// <summary>
        /// The scanner that sent the answer to "search".
        /// </summary>
        internal static NetInfo Read(byte[] answer, IPEndPoint from)
        {
            var info = IrConvertFormat.Read<NetInfo>(answer);
            info.IP = from.Address.ToString();
            // Connecting a datagram socket sends nothing; it only picks the local address.
            using (var socket = new Socket(from.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Connect(from);
                info.Bind = ((IPEndPoint)socket.LocalEndPoint).Address.ToString();
            }

            return info;
        }
    }

    public static class LiDarCmd
    {
        internal const int Port = 13700;

        /// <summary>
        /// The scanner at ep, or null when it doesn't answer.
        /// </summary>
        public static NetInfo QueryNet(IPEndPoint ep)
        {
            try
            {
                return NetInfo.Read(Ask("search", ep), ep);
            }
            catch (SocketException)
            {
                return null;
            }
        }

        public static string SendCrptyStr(string cmd, string ip) =>
            Encoding.UTF8.GetString(Ask(cmd, new IPEndPoint(IPAddress.Parse(ip), Port)));

        /// <summary>
        /// Sends cmd to ep and waits up to two seconds for the answer.
        /// </summary>
        private static byte[] Ask(string cmd, IPEndPoint ep)
        {
            using (var udp = new UdpClient(ep.AddressFamily))
            {
                udp.Client.ReceiveTimeout = 2000;
                var request = Encoding.UTF8.GetBytes(cmd);
                udp.Send(request, request.Length, ep);
                return udp.Receive(ref ep);
            }
        }
    }

    /// <summary>
    /// Discovery: Start broadcasts "search" (again on each call) and raises NewLiDar for each
    /// answer, on a background thread, until Dispose.
    /// </summary>
    public class SearchLiDar
    {
        private UdpClient udp;

        public event EventHandler<NetInfo> NewLiDar;

        public void Start()
        {
            if (udp == null)
            {
                var client = udp = new UdpClient(0) { EnableBroadcast = true };
                new Thread(() => Listen(client)) { IsBackground = true }.Start();
            }

            var request = Encoding.UTF8.GetBytes("search");
            udp.Send(request, request.Length, new IPEndPoint(IPAddress.Broadcast, LiDarCmd.Port));
        }

        private void Listen(UdpClient client)
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var answer = client.Receive(ref from);
                    NewLiDar?.Invoke(this, NetInfo.Read(answer, from));
                }
            }
            catch (Exception)
            {
                // Dispose closes the socket, which ends the loop.
            }
        }

        public void Dispose()
        {
            udp?.Close();
            udp = null;
        }
    }
}
