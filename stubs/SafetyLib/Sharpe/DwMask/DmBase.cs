// Stand-in for SafetyLib's masks (the safety-configuration library can't be had here): the
// points of one protective zone, in metres, as the plot shows them (a cloud point X, Y is
// drawn at X, -Y).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LiDarHelper.Struct;

namespace SafetyLib.Sharpe.DwMask
{
    /// <summary>
    /// An empty mask; its kinds below keep their points the same way.
    /// </summary>
    public class DmBase : ICloneable
    {
        public List<PointF> Masks { get; } = new List<PointF>();

        public object Clone()
        {
            var copy = (DmBase)Activator.CreateInstance(GetType(), true);
            copy.Masks.AddRange(Masks);
            return copy;
        }

        /// <summary>
        /// The outline the points stand for, as it is drawn; most kinds draw their points as they
        /// are.
        /// </summary>
        public virtual IEnumerable<PointF> Outline() => Masks;

        /// <summary>
        /// The axis-aligned rectangle between two opposite corners, the first two points.
        /// </summary>
        protected IEnumerable<PointF> RectOutline()
        {
            if (Masks.Count < 2) return Masks;
            PointF a = Masks[0], b = Masks[1];
            return new[] { a, new PointF(b.X, a.Y), b, new PointF(a.X, b.Y) };
        }
    }

    public class DmPoly : DmBase { }

    public class DmPolyFix : DmBase { }

    public class DmRect : DmBase
    {
        public override IEnumerable<PointF> Outline() => RectOutline();
    }

    public class DmRectFix : DmBase
    {
        public override IEnumerable<PointF> Outline() => RectOutline();
    }

    /// <summary>
    /// A sector about the scanner (the origin): the first point gives the radius and the start
    /// angle, the second the end angle, swept anticlockwise as the plot shows it.
    /// </summary>
    public class DmSector : DmBase
    {
        public override IEnumerable<PointF> Outline()
        {
            if (Masks.Count < 2) return Masks;
            var radius = Math.Sqrt(Masks[0].X * Masks[0].X + Masks[0].Y * Masks[0].Y);
            var start = Math.Atan2(Masks[0].Y, Masks[0].X);
            var end = Math.Atan2(Masks[1].Y, Masks[1].X);
            if (end <= start) end += 2 * Math.PI;
            return new[] { new PointF(0, 0) }.Concat(Enumerable.Range(0, 65).Select(i =>
            {
                var angle = start + (end - start) * i / 64;
                return new PointF((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }));
        }
    }

    /// <summary>
    /// The area the scanner sees: the scanner at 0, 0, then the points of the frame's first
    /// point cloud in scan order. A null or empty frame gives no points.
    /// </summary>
    public class DmOutline : DmBase
    {
        private DmOutline() { }

        public DmOutline(CloudFrame cf)
        {
            if (!(cf?.PointClouds.Count > 0)) return;
            Masks.Add(PointF.Empty);
            Masks.AddRange(cf.PointClouds[0].Select(p => new PointF(p.X, -p.Y)));
        }
    }

    public class DmLine : DmBase { }

    public class DmLineFree : DmBase { }

    /// <summary>
    /// A point that AreaData typed in: Index into the mask's points, X and Y in metres.
    /// </summary>
    public class DwPoint
    {
        public int Index { get; }
        public double X { get; }
        public double Y { get; }

        public DwPoint(int index, double x, double y)
        {
            Index = index;
            X = x;
            Y = y;
        }
    }
}
