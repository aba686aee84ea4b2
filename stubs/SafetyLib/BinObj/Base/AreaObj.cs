// Stand-in for SafetyLib's area (the safety-configuration library can't be had here): one
// protective zone of a bank and its mask.
using SafetyLib.Sharpe.DwMask;

namespace SafetyLib.BinObj.Base
{
    public class AreaObj
    {
        public DmBase Mask { get; set; } = new DmBase();
    }
}
