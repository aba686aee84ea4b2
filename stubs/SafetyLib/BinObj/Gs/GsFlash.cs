// Stand-in for SafetyLib's GS configuration (the safety-configuration library can't be had
// here): project information, pin functions, input delay and 16 banks of three areas.
using System;
using System.IO;
using System.Linq;
using SafetyLib.BinObj.Base;

namespace SafetyLib.BinObj.Gs
{
    /// <summary>
    /// Ios[0..15] are the fixed pins, Ios[16 + i] the function of input IN(i + 1) (pins 9 to 20).
    /// The input pairs IN1/IN2 to IN7/IN8 that have no function select the bank: free pair k is
    /// bit k of the bank number.
    /// </summary>
    public class GsFlash : FlashObj
    {
        private const string Magic = "GSF1";
        private const int SelectPairs = 4;

        public GsInfo Info { get; private set; } = new GsInfo();

        public SafeAreaIo[] Ios { get; } = NewIos();

        public ushort InputDelay { get; set; }

        public GsFlash()
        {
            Banks = NewBanks();
        }

        public GsFlash(byte[] data) : this()
        {
            Load(data);
        }

        public static bool CheckBin(byte[] data) => new GsFlash().Load(data);

        /// <summary>
        /// The bank-number bits the free selector pairs can set; e.g. 5 when IN1/IN2 and IN5/IN6
        /// are free.
        /// </summary>
        public int PinCode()
        {
            var code = 0;
            for (var k = 0; k < SelectPairs; k++)
                if (Ios[16 + 2 * k].Function == GsIo.Null && Ios[17 + 2 * k].Function == GsIo.Null)
                    code |= 1 << k;
            return code;
        }

        /// <summary>
        /// How many banks the selector pairs can reach: 2 to the number of bits in PinCode.
        /// </summary>
        public int PinCount()
        {
            var count = 1;
            for (var code = PinCode(); code != 0; code &= code - 1) count <<= 1;
            return count;
        }

        protected override string Kind => Magic;

        protected override void Write(BinaryWriter w)
        {
            w.Write(Info.ModelId);
            w.Write(Info.SerialNo);
            w.Write(Info.Connector);
            w.Write(Info.Author);
            w.Write(Info.Name);
            w.Write(Info.Notes);
            w.Write(Info.Date.ToBinary());
            w.Write(InputDelay);
            foreach (var io in Ios)
            {
                w.Write((int) io.Function);
                w.Write(io.Cfg32);
                w.Write(io.TimeCfg);
            }

            foreach (var bank in Banks) bank.Write(w);
        }

        protected override void Read(BinaryReader r)
        {
            Info = new GsInfo
            {
                ModelId = r.ReadUInt16(), SerialNo = r.ReadString(), Connector = r.ReadString(), Author = r.ReadString(),
                Name = r.ReadString(), Notes = r.ReadString(), Date = DateTime.FromBinary(r.ReadInt64())
            };
            InputDelay = r.ReadUInt16();
            foreach (var io in Ios)
            {
                io.Function = (GsIo) r.ReadInt32();
                io.Cfg32 = r.ReadUInt32();
                io.TimeCfg = r.ReadUInt16();
            }
            foreach (var bank in Banks) bank.Read(r);
        }

        private static BankObj[] NewBanks() =>
            Enumerable.Range(0, 1 << SelectPairs).Select(i => (BankObj) new GsBank(i)).ToArray();

        /// <summary>
        /// The fixed pins as the settings page writes them; OSSD1 and OSSD2 start with auto reset,
        /// EDM off and a 90 ms EDM time. All inputs are free.
        /// </summary>
        private static SafeAreaIo[] NewIos()
        {
            var ios = Enumerable.Range(0, 28).Select(i => new SafeAreaIo()).ToArray();
            var ossd = (uint) (Option.Ossd0closed | Option.EdmDisable | Option.OssdAutoReset) | 3 << 8;
            ios[0].Function = GsIo.EdmIn2;
            ios[2] = new SafeAreaIo { Function = GsIo.Path1, Cfg32 = ossd };
            ios[3] = new SafeAreaIo { Function = GsIo.Path2, Cfg32 = ossd };
            ios[8].Function = GsIo.EdmInPath;
            ios[10] = new SafeAreaIo { Function = GsIo.MutingInPath1, Cfg32 = ossd };
            ios[11] = new SafeAreaIo { Function = GsIo.MutingInPath2, Cfg32 = ossd };
            return ios;
        }
    }

    /// <summary>
    /// The project information of a GS configuration.
    /// </summary>
    public class GsInfo
    {
        public ushort ModelId { get; set; }
        public string SerialNo { get; set; } = "";
        public string Connector { get; set; } = "";
        public string Author { get; set; } = "";
        public string Name { get; set; } = "";
        public string Notes { get; set; } = "";
        public DateTime Date { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// Areas 0, 1 and 2 switch OSSD1, OSSD2 and the SSD output (0).
    /// </summary>
    public class GsBank : BankObj
    {
        public GsBank(int bankId) : base(bankId, new GsArea { OutputPinA = GsOutput.OSSD1 },
            new GsArea { OutputPinA = GsOutput.OSSD2 }, new GsArea())
        {
        }
    }

    /// <summary>
    /// StartAngle is in hundredths of a degree; the AngleCount beams spread over 270° and Ranges
    /// holds one range per beam in millimetres. MaxMuteTime is in seconds.
    /// </summary>
    public class GsArea : AreaObj
    {
        public GsOutput OutputPinA { get; set; }
        public int StartAngle { get; set; } = 4500;
        public int AngleCount { get; set; } = 540;
        public ushort[] Ranges { get; set; } = new ushort[540];
        public ushort MinLen { get; set; } = 70;
        public byte SampleFrame { get; set; } = 2;
        public Option MuteOnOff { get; set; } = Option.OFF;
        public SafeInput MutePin1 { get; set; } = SafeInput.IN1P;
        public SafeInput MutePin2 { get; set; } = SafeInput.IN2P;
        public ushort MuteInterval { get; set; } = 1;
        public ushort MaxMuteTime { get; set; } = 60;

        internal override void Write(BinaryWriter w)
        {
            base.Write(w);
            w.Write((int) OutputPinA);
            w.Write(StartAngle);
            w.Write(AngleCount);
            w.Write(Ranges.Length);
            foreach (var range in Ranges) w.Write(range);
            w.Write(MinLen);
            w.Write(SampleFrame);
            w.Write((int) MuteOnOff);
            w.Write((int) MutePin1);
            w.Write((int) MutePin2);
            w.Write(MuteInterval);
            w.Write(MaxMuteTime);
        }

        internal override void Read(BinaryReader r)
        {
            base.Read(r);
            OutputPinA = (GsOutput) r.ReadInt32();
            StartAngle = r.ReadInt32();
            AngleCount = r.ReadInt32();
            Ranges = new ushort[r.ReadInt32()];
            for (var i = 0; i < Ranges.Length; i++) Ranges[i] = r.ReadUInt16();
            MinLen = r.ReadUInt16();
            SampleFrame = r.ReadByte();
            MuteOnOff = (Option) r.ReadInt32();
            MutePin1 = (SafeInput) r.ReadInt32();
            MutePin2 = (SafeInput) r.ReadInt32();
            MuteInterval = r.ReadUInt16();
            MaxMuteTime = r.ReadUInt16();
        }
    }
}
