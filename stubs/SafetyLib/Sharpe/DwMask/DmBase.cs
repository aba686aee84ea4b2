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
    }

    public class DmPoly : DmBase { }

    public class DmPolyFix : DmBase { }

    public class DmRect : DmBase { }

    public class DmRectFix : DmBase { }

    public class DmSector : DmBase { }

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
