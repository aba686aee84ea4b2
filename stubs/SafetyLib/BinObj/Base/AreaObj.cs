// Stand-in for SafetyLib's area (the safety-configuration library can't be had here): one
// protective zone of a bank and its mask.
using System;
using System.Drawing;
using System.IO;
using SafetyLib.Sharpe.DwMask;

namespace SafetyLib.BinObj.Base
{
    public class AreaObj
    {
        /// <summary>
        /// A mask is stored as its index in this list, then its points.
        /// </summary>
        private static readonly Type[] Kinds =
        {
            typeof(DmBase), typeof(DmPoly), typeof(DmPolyFix), typeof(DmRect), typeof(DmRectFix),
            typeof(DmSector), typeof(DmOutline), typeof(DmLine), typeof(DmLineFree)
        };

        public DmBase Mask { get; set; } = new DmBase();

        internal virtual void Write(BinaryWriter w)
        {
            w.Write((byte) Array.IndexOf(Kinds, Mask.GetType()));
            w.Write(Mask.Masks.Count);
            foreach (var p in Mask.Masks)
            {
                w.Write(p.X);
                w.Write(p.Y);
            }
        }

        internal virtual void Read(BinaryReader r)
        {
            var mask = (DmBase) Activator.CreateInstance(Kinds[r.ReadByte()], true);
            var count = r.ReadInt32();
            for (var i = 0; i < count; i++) mask.Masks.Add(new PointF(r.ReadSingle(), r.ReadSingle()));
            Mask = mask;
        }
    }
}
