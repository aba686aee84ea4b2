// Stand-in for LiDarHelper's TFTP client (the LiDAR SDK can't be had here): RFC 1350 read and
// write requests in octet mode with 512-byte blocks, to the given address at Port. Put and Get
// block until the transfer ends and raise the events on the calling thread. Waiting longer
// than Timeout for a packet throws a SocketException.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace LiDarHelper.Public.Net.TFTP
{
    public class TftpSession : IDisposable
    {
        private const int BlockSize = 512;
        private readonly UdpClient udp = new UdpClient(0);

        /// <summary>
        /// How long to wait for each packet, in seconds.
        /// </summary>
        public int Timeout { get; set; } = 5;

        public int Port { get; set; } = 69;

        /// <summary>
        /// The server answered the request.
        /// </summary>
        public event Action Connected;

        /// <summary>
        /// Bytes moved so far, and the whole size (for Get, which can't know it, the bytes so far).
        /// </summary>
        public event Action<long, long> Transferring;

        /// <summary>
        /// The server sent an ERROR packet: its code and message.
        /// </summary>
        public event Action<short, string> TransferFailed;

        public event Action TransferFinished;

        public void Put(byte[] data, string fileName, string ip)
        {
            var server = new IPEndPoint(IPAddress.Parse(ip), Port);
            Send(Request(2, fileName), server);
            if (Wait(ref server, 4, 0) == null) return;
            Connected?.Invoke();
            long sent = 0;
            ushort block = 0;
            int length;
            // A last block shorter than 512 bytes (empty when the size is a multiple of 512)
            // ends the transfer.
            do
            {
                length = (int)Math.Min(BlockSize, data.Length - sent);
                var packet = new byte[4 + length];
                block++;
                packet[1] = 3;
                packet[2] = (byte)(block >> 8);
                packet[3] = (byte)block;
                Array.Copy(data, sent, packet, 4, length);
                Send(packet, server);
                if (Wait(ref server, 4, block) == null) return;
                sent += length;
                Transferring?.Invoke(sent, data.Length);
            } while (length == BlockSize);

            TransferFinished?.Invoke();
        }

        /// <summary>
        /// data stays null unless the whole file arrived.
        /// </summary>
        public void Get(out byte[] data, string fileName, string ip)
        {
            data = null;
            var server = new IPEndPoint(IPAddress.Parse(ip), Port);
            Send(Request(1, fileName), server);
            var received = new MemoryStream();
            ushort block = 0;
            byte[] packet;
            do
            {
                packet = Wait(ref server, 3, ++block);
                if (packet == null) return;
                if (received.Length == 0) Connected?.Invoke();
                received.Write(packet, 4, packet.Length - 4);
                Send(new byte[] { 0, 4, packet[2], packet[3] }, server);
                Transferring?.Invoke(received.Length, received.Length);
            } while (packet.Length == 4 + BlockSize);

            data = received.ToArray();
            TransferFinished?.Invoke();
        }

        private static byte[] Request(byte opcode, string fileName) =>
            Encoding.ASCII.GetBytes("\0" + (char)opcode + fileName + "\0octet\0");

        private void Send(byte[] packet, IPEndPoint server) => udp.Send(packet, packet.Length, server);

        /// <summary>
        /// The next packet from the server with this opcode and block number; the first answer
        /// sets the server's port (its transfer id). Other packets are skipped. An ERROR packet
        /// raises TransferFailed and gives null.
        /// </summary>
        private byte[] Wait(ref IPEndPoint server, byte opcode, ushort block)
        {
            udp.Client.ReceiveTimeout = Timeout * 1000;
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                var packet = udp.Receive(ref from);
                if (!from.Address.Equals(server.Address) || packet.Length < 4) continue;
                server = from;
                if (packet[1] == 5)
                {
                    TransferFailed?.Invoke((short)(packet[2] << 8 | packet[3]),
                        Encoding.ASCII.GetString(packet, 4, packet.Length - 4).TrimEnd('\0'));
                    return null;
                }

                if (packet[1] == opcode && (packet[2] << 8 | packet[3]) == block) return packet;
            }
        }

        public void Dispose() => udp.Close();
    }
}
