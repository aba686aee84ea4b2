// Stand-in for LiDarHelper's safety-scanner interface (the LiDAR SDK can't be had here): the
// zone state a scanner reports (packet layout in LiDarBase).
using System;

namespace LiDarHelper.Interface
{
    public interface ISafeLiDar
    {
        event EventHandler<SafeZoneEventArgs> SafeZoneReceive;

        void CheckSafeZone();
    }

    public class SafeZoneEventArgs : EventArgs
    {
        /// <summary>
        /// Reads a "ZONE" packet of at least 28 bytes.
        /// </summary>
        public SafeZoneEventArgs(byte[] data)
        {
            Input = BitConverter.ToUInt16(data, 4);
            Output = BitConverter.ToUInt16(data, 6);
            Data = data;
        }

        /// <summary>
        /// The active bank; 0xFFFF = none.
        /// </summary>
        public ushort Input { get; }

        /// <summary>
        /// The output bits.
        /// </summary>
        public ushort Output { get; }

        /// <summary>
        /// The whole packet.
        /// </summary>
        public byte[] Data { get; }
    }
}
