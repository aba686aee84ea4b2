// Stand-in for LiDarHelper's frame types (the LiDAR SDK can't be had here): one scan of the
// scanner, as LiDarBase.RefreshEvent hands it on.
using System.Collections.Generic;
using LiDarHelper.LiDarObject.LPoint;

namespace LiDarHelper.Struct
{
    /// <summary>
    /// One frame: each element of PointClouds is one point cloud of the scan.
    /// </summary>
    public class CloudFrame
    {
        public List<CloudPoint[]> PointClouds { get; } = new List<CloudPoint[]>();
    }
}
