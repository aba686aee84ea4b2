// Stand-in for SafetyLib's VF configuration (the safety-configuration library can't be had
// here): the device id and 16 banks of three areas.
using System.IO;
using System.Linq;
using SafetyLib.BinObj.Base;

namespace SafetyLib.BinObj.Vf
{
    public class VfFlash : FlashObj
    {
        private const string Magic = "VFF1";

        public ushort DevId { get; set; }

        public VfFlash()
        {
            Banks = NewBanks();
        }

        public VfFlash(byte[] data) : this()
        {
            Load(data);
        }

        public static bool CheckBin(byte[] data) => new VfFlash().Load(data);

        protected override string Kind => Magic;

        protected override void Write(BinaryWriter w)
        {
            w.Write(DevId);
            foreach (var bank in Banks) bank.Write(w);
        }

        protected override void Read(BinaryReader r)
        {
            DevId = r.ReadUInt16();
            foreach (var bank in Banks) bank.Read(r);
        }

        private static BankObj[] NewBanks() => Enumerable.Range(0, 16).Select(i => (BankObj) new VfBank(i)).ToArray();
    }

    /// <summary>
    /// Areas 0, 1 and 2 switch OUT 1, OUT 2 and OUT 3. SizeMin is the detection capability (2 to
    /// 5), StayTime the extra rotations before an output switches (1 to 10).
    /// </summary>
    public class VfBank : BankObj
    {
        public byte StayTime { get; set; } = 1;
        public byte SizeMin { get; set; } = 2;

        public VfBank(int bankId) : base(bankId, new AreaObj(), new AreaObj(), new AreaObj())
        {
        }

        internal override void Write(BinaryWriter w)
        {
            w.Write(StayTime);
            w.Write(SizeMin);
            base.Write(w);
        }

        internal override void Read(BinaryReader r)
        {
            StayTime = r.ReadByte();
            SizeMin = r.ReadByte();
            base.Read(r);
        }
    }
}
