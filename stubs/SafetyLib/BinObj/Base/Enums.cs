// Stand-in for SafetyLib's configuration enums (the safety-configuration library can't be had
// here): pin functions, area outputs, OSSD options and safe inputs of a GS configuration.
namespace SafetyLib.BinObj.Base
{
    /// <summary>
    /// The function of one entry of GsFlash.Ios; Null (0) is an unassigned pin. Of two names of
    /// one value ToString gives the one their order here decides, so the order is kept as it is.
    /// </summary>
    public enum GsIo
    {
        Null = 0,
        Path1,
        Path2,
        /// <summary>
        /// The OSSD paths that the settings page stores as Path1 and Path2.
        /// </summary>
        Ossd1 = Path1,
        Ossd2 = Path2,
        DynamicPath1,
        DynamicPath2,
        RestartPath1,
        RestartPath2,
        EdmPath1,
        EdmPath2,
        EdmOutPath1,
        EdmOutPath2,
        EdmIn2,
        EdmInPath,
        MutingInPath1,
        MutingInPath2,
        MutingOutPath1,
        MutingOutPath2,
        MutingTestPath1,
        MutingTestPath2,
        MutingSensorA1,
        MutingSensorA2,
        MutingSensorB1,
        MutingSensorB2,
        /// <summary>
        /// The dotted sensor pairs are the muting of OSSD1 (pins 13/14, MUTE1) and of OSSD2 (pins
        /// 15/16, MUTE2).
        /// </summary>
        MutingSensorAdot1,
        MUTE1I1 = MutingSensorAdot1,
        MutingSensorAdot2,
        MUTE1I2 = MutingSensorAdot2,
        MutingSensorBdot1,
        MUTE2I1 = MutingSensorBdot1,
        MUTE2I2,
        MutingSensorBdot2 = MUTE2I2
    }

    /// <summary>
    /// The output an area switches; 0 is the SSD output, below OSSD1. BSSI112 and BSSI122 are
    /// the OSSD pairs' connector names.
    /// </summary>
    public enum GsOutput
    {
        OSSD1 = 1,
        OSSD2,
        BSSI112 = OSSD1,
        BSSI122 = OSSD2
    }

    /// <summary>
    /// Byte 0 of SafeAreaIo.Cfg32 is start lock | EDM | mode: 0x01 and 0x02 start lock, 0x04 and
    /// 0x08 EDM, the high nibble the mode (0xC0 auto reset, 0x60 delayed auto reset, 0x90 pin
    /// reset, shown as Override, Pulsed and Latched). The other values are not stored in that
    /// byte.
    /// </summary>
    public enum Option
    {
        Ossd0closed = 0x01,
        StartDynamically = 0x02,
        EdmDisable = 0x04,
        EdmEnable = 0x08,
        Enable = EdmEnable,
        OssdAutoReset = 0xC0,
        DelayAutoResetMode = 0x60,
        OssdPinReset = 0x90,
        /// <summary>
        /// Pin reset with a dynamic restart pin.
        /// </summary>
        AC_DYN = OssdPinReset,
        Latched = 0x100,
        Pulsed,
        Override,
        OFF,
        ON
    }

    /// <summary>
    /// Safe inputs IN1P to IN12P; GsFlash.Ios[16 + i] is the function of input i + 1.
    /// </summary>
    public enum SafeInput
    {
        IN1P,
        IN2P,
        IN3P,
        IN4P,
        IN5P,
        IN6P,
        IN7P,
        IN8P,
        IN9P,
        IN10P,
        IN11P,
        IN12P
    }
}
