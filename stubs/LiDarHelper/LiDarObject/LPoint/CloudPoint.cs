// Stand-in for LiDarHelper's point type (the LiDAR SDK can't be had here): one point of a
// CloudFrame.
namespace LiDarHelper.LiDarObject.LPoint
{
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
