/*
 * Holds a GsIo value together with two SafeInput pins as a value type, and renders itself as one
 * of two fixed labels.
 */
namespace SafetyDesigner.BinObj.Gs.Folder
{
    public struct Pin
    {
        public global::SafetyLib.BinObj.Base.GsIo Io { get; set; }

        public global::SafetyLib.BinObj.Base.SafeInput PinA { get; set; }

        public global::SafetyLib.BinObj.Base.SafeInput PinB { get; set; }

        public Pin(global::SafetyLib.BinObj.Base.GsIo func, global::SafetyLib.BinObj.Base.SafeInput pinA, global::SafetyLib.BinObj.Base.SafeInput pinB)
        {
            this.Io = func;
            this.PinA = pinA;
            this.PinB = pinB;
        }

        public override string ToString()
        {
            // Any Io whose text starts with "MUTE1" shows the MUTE1 label. Every other value falls
            // back to the MUTE2 label. PinA and PinB are never read here.
            return this.Io.ToString().StartsWith("MUTE1") ? "MUTE1A→MUTE1B" : "MUTE2A→MUTE2B";
        }
    }
}
