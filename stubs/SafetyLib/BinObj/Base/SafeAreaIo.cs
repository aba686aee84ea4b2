// Stand-in for SafetyLib's pin setting (the safety-configuration library can't be had here): the
// function of one pin of a GS configuration and its settings.
namespace SafetyLib.BinObj.Base
{
    /// <summary>
    /// Cfg32 byte 0 holds Option bits, byte 1 the EDM time in 30 ms steps; TimeCfg is the reset
    /// delay.
    /// </summary>
    public class SafeAreaIo
    {
        public GsIo Function { get; set; }
        public uint Cfg32 { get; set; }
        public ushort TimeCfg { get; set; }
    }
}
