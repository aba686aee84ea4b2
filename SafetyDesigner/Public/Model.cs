using System;
using System.Windows;
using System.Windows.Media;
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.BinObj.Base;
using SafetyLib.BinObj.Base;

namespace SafetyDesigner.Public
{
    /// <summary>
    /// The program's shared state: the edition, the current scanner, bank and project file, and
    /// the events that move the views between steps and banks.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// The edition, from the settings file: empty by default, "dl" for the dl edition.
        /// </summary>
        public static string Oem { get; } = IrIni.ReadString("Oem", "");

        public static NetInfo CurrentLiDar { get; set; }

        public static BankObj CurrentBank { get; set; }

        public static string CurrentFilePath { get; set; }

        public static LiDarFactory LiDarFactory { get; } = new LiDarFactory();

        public static Brush TitleMenuOn => Brushes.DodgerBlue;

        public static Brush TitleMenuOff => Brushes.Black;

        /// <summary>
        /// Raised with the step; the sender is the FlashObj the step works on, or null.
        /// </summary>
        public static event EventHandler<int> StepChanged;

        public static event Action<BankObj, int> BankChanged;

        public static event EventHandler<BankObj> BankBuild;

        public static void OnStepChanged(int step, FlashObj flash = null) => StepChanged?.Invoke(flash, step);

        public static void OnBankChanged(BankObj bank, int areaIndex = 0) => BankChanged?.Invoke(bank, areaIndex);

        public static void OnBankBuild(BankObj bank = null) => BankBuild?.Invoke(null, bank);

        /// <summary>
        /// Uploads the bank file from the current scanner and loads it; null when nothing came
        /// or the file doesn't load.
        /// </summary>
        public static T GetBin<T>(Window owner) where T : FlashObj, new()
        {
            var frm = new FrmUpLoad(CurrentLiDar.IP) { Owner = owner };
            frm.ShowDialog();
            var bin = new T();
            return frm.Data != null && bin.Load(frm.Data) ? bin : null;
        }
    }
}
