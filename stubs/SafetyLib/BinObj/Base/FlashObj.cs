// Stand-in for SafetyLib's configuration image (the safety-configuration library can't be had
// here): the banks of a GS or VF configuration and its own binary file.
using System;
using System.IO;
using System.Text;

namespace SafetyLib.BinObj.Base
{
    /// <summary>
    /// The file is four ASCII letters naming the kind ("GSF1", "VFF1"), then the kind's fields
    /// in BinaryWriter form.
    /// </summary>
    public abstract class FlashObj
    {
        public BankObj[] Banks { get; protected set; }

        protected abstract string Kind { get; }

        public byte[] GetBytes()
        {
            using (var ms = new MemoryStream())
            {
                using (var w = new BinaryWriter(ms))
                {
                    w.Write(Encoding.ASCII.GetBytes(Kind));
                    Write(w);
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// False when the data is of another kind or cut short; this object then stays as it was.
        /// The data is read into a fresh copy first, then into this object's own banks, areas and
        /// pins, so whoever holds them sees the loaded values.
        /// </summary>
        public bool Load(byte[] data)
        {
            if (!IsKind(data, Kind)) return false;
            try
            {
                using (var r = new BinaryReader(new MemoryStream(data, 4, data.Length - 4)))
                    ((FlashObj)Activator.CreateInstance(GetType())).Read(r);
            }
            catch (Exception)
            {
                return false;
            }

            using (var r = new BinaryReader(new MemoryStream(data, 4, data.Length - 4)))
                Read(r);
            return true;
        }

        protected abstract void Write(BinaryWriter w);

        /// <summary>
        /// Reads everything into the existing objects.
        /// </summary>
        protected abstract void Read(BinaryReader r);

        protected static bool IsKind(byte[] data, string kind) =>
            data != null && data.Length >= 4 && Encoding.ASCII.GetString(data, 0, 4) == kind;
    }
}
