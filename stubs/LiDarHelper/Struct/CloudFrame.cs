// Stand-in for LiDarHelper's frame types (the LiDAR SDK can't be had here): one scan of the
// scanner, as LiDarBase.RefreshEvent hands it on.
using System.Collections.Generic;

namespace LiDarHelper.Struct
{
    /// <summary>
    /// One frame: each element of PointClouds is one point cloud of the scan.
    /// </summary>
    public class CloudFrame
    {
        public List<CloudPoint[]> PointClouds { get; } = new List<CloudPoint[]>();
    }

    /// <summary>
    /// One point in metres in the scanner's frame; R is its range in millimetres.
    /// </summary>
    public struct CloudPoint
    {
        public float X;
        public float Y;
        public float R;

        public CloudPoint(float x, float y, float r)
        {
            X = x;
            Y = y;
            R = r;
        }
    }
}
