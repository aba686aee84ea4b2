// Stand-in for LiDarHelper's 2D scanner classes (the LiDAR SDK can't be had here): both
// families speak the datagrams that LiDarBase describes.
using LiDarHelper.Interface;
using LiDarHelper.LiDarObject.Base;

namespace LiDarHelper.LiDarObject._2D
{
    /// <summary>
    /// The GS family (model id 0x0301).
    /// </summary>
    public class Gs1_X : LiDarBase, ISafeLiDar
    {
    }

    /// <summary>
    /// The VF family (model ids 0x0121 and 0x0241).
    /// </summary>
    public class Vf1_X : LiDarBase, ISafeLiDar
    {
    }
}
