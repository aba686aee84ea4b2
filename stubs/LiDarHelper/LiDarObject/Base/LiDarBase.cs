// Stand-in for LiDarHelper's scanner base and factory (the LiDAR SDK can't be had here). The
// scanner sends UDP datagrams to the port of its host setting ("host:port"); Conn listens on
// that port and takes datagrams from the scanner's address only. Each datagram starts with a
// 4-byte ASCII tag; numbers are little-endian:
//   "FRAM"  one scan: float start angle and float angle step (degrees, from +X towards +Y) at
//           4 and 8, then one uint16 range (mm, 0 = no echo) per beam from 12 -> RefreshEvent.
//   "ZONE"  the zone state, 28 bytes: uint16 bank at 4 (0xFFFF = none), uint16 output bits at
//           6, 8-23 reserved, uint16 rotation speed in rpm at 24 (its top bit is a flag) and
//           uint16 points per scan at 26 -> SafeZoneReceive.
// CheckSafeZone sends the text "get zone" from the same socket to the scanner's command port
// (LiDarCmd.Port), so the answers come back with the frames: the scanner answers with a ZONE
// packet and sends one again whenever its zone state changes.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LiDarHelper.Interface;
using LiDarHelper.LiDarObject.LPoint;
using LiDarHelper.LiDarObject._2D;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using LiDarHelper.Struct;

namespace LiDarHelper.LiDarObject.Base
{
    public abstract class LiDarBase
    {
        private UdpClient udp;
        private IPEndPoint scanner;

        /// <summary>
        /// Raised on a background thread for each scan.
        /// </summary>
        public event EventHandler<CloudFrame> RefreshEvent;

        /// <summary>
        /// Raised on a background thread for each zone state (the ISafeLiDar scanners).
        /// </summary>
        public event EventHandler<SafeZoneEventArgs> SafeZoneReceive;

        public bool IsOpen => udp != null;

        /// <summary>
        /// Listens on ep.Port for the datagrams of the scanner at ep.Address.
        /// </summary>
        public void Conn(IPEndPoint ep)
        {
            scanner = ep;
            var client = udp = new UdpClient(ep.Port);
            new Thread(() => Receive(client)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Asks the scanner for its zone state; does nothing before Conn.
        /// </summary>
        public void CheckSafeZone()
        {
            var request = Encoding.ASCII.GetBytes("get zone");
            udp?.Send(request, request.Length, new IPEndPoint(scanner.Address, LiDarCmd.Port));
        }

        private void Receive(UdpClient client)
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var data = client.Receive(ref from);
                    if (!from.Address.Equals(scanner.Address) || data.Length < 4) continue;
                    switch (Encoding.ASCII.GetString(data, 0, 4))
                    {
                        case "FRAM":
                            RefreshEvent?.Invoke(this, ReadFrame(data));
                            break;
                        case "ZONE":
                            SafeZoneReceive?.Invoke(this, new SafeZoneEventArgs(data));
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // Dispose closes the socket, which ends the loop.
            }
        }

        private static CloudFrame ReadFrame(byte[] data)
        {
            var start = BitConverter.ToSingle(data, 4);
            var step = BitConverter.ToSingle(data, 8);
            var points = new CloudPoint[(data.Length - 12) / 2];
            for (var i = 0; i < points.Length; i++)
            {
                var range = BitConverter.ToUInt16(data, 12 + i * 2);
                var p = IrConvertFormat.PointToPolar(range / 1000f, start + step * i);
                points[i] = new CloudPoint(p.X, p.Y, range);
            }

            var frame = new CloudFrame();
            frame.PointClouds.Add(points);
            return frame;
        }

        public void Dispose()
        {
            udp?.Close();
            udp = null;
        }
    }

    /// <summary>
    /// The scanner class for a model id, or null for a model it doesn't know.
    /// </summary>
    public class LiDarFactory
    {
        public LiDarBase Create(ushort modelId) => modelId switch
        {
            0x0301 => new Gs1_X(),
            0x0121 or 0x0241 => new Vf1_X(),
            _ => null
        };
    }
}
