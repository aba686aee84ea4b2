/*
 * Edits the I/O pin assignment of a GsFlash through a row of UsrIoPin combo boxes and two OSSD
 * detail controls, usrOssd1 and usrOssd2. Update(FlashObj) stores the flash in Bin, fills every
 * pin's choice list, copies Ios[16..27] onto pins 9..20, initialises the OSSD controls and then
 * re-applies their restart and EDM rules. User edits arrive through UsrCombo_OnIoChanged or
 * UsrOssd_UpdateInfo; these keep paired pins consistent and clear duplicate functions, then call
 * Update() to write the pins back into Bin and LangUpdate to refresh the text. Update() and
 * LangUpdate both read Bin, so they rely on Update(FlashObj) having run with a GsFlash first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.BinObj.Gs.Folder;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Gs;

namespace SafetyDesigner.BinObj.Gs
{
    /// <summary>
    ///     UsrConfigSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UsrConfigSetting : UserBaseSetting, IUpdate
    {
        /// <summary>
        /// Only builds the XAML controls and does not assign Bin, so nothing here may call Update()
        /// or LangUpdate yet.
        /// </summary>
        public UsrConfigSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the pins exist before Update fills them; the
        /// bool result is discarded, so a flash that is not a GsFlash leaves the panel unfilled.
        /// </summary>
        public UsrConfigSetting(FlashObj flash) : this()
        {
            Update(flash);
        }

        /// <summary>
        /// "RESET" adjusts the restart pins 19 and 20 for dynamic mode; any other string adjusts
        /// the EDM pins 17 and 18. The sender's own pin is 19 (or 17) for Path1 and 20 (or 18) for
        /// Path2, and the other pin of the pair is its partner.
        /// </summary>
        private void UsrOssd_UpdateInfo(object sender, string e)
        {
            if (sender is UsrOssdInfo child)
            {
                Option edm = child.edm;
                Option mode = child.mode;
                if (e == "RESET")
                {
                    var path1 = FindIo(19);
                    var path2 = FindIo(20);
                    if (child.AreaIo.Function == GsIo.Path1)
                    {
                        // Example: usrOssd1 switches to AC_DYN, so pin 19 gets DynamicPath1 added
                        // and selected, and pin 20 is reset to Null unless it already shows
                        // DynamicPath2.
                        if (mode == Option.AC_DYN)
                        {
                            path1.Cmb.Items.Add(GsIo.DynamicPath1);
                            path1.Cmb.SelectedItem = GsIo.DynamicPath1;
                            if (path2.Cmb.Text != GsIo.DynamicPath2.ToString()) path2.Cmb.SelectedItem = GsIo.Null;
                        }
                        else
                        {
                            // Leaving dynamic mode takes the dynamic entry out of the list; the
                            // pin falls back to Null unless it still shows its normal restart
                            // function.
                            path1.Cmb.Items.Remove(GsIo.DynamicPath1);
                            if (path1.Cmb.Text != GsIo.RestartPath1.ToString()) path1.Cmb.SelectedItem = GsIo.Null;
                        }
                    }

                    if (child.AreaIo.Function == GsIo.Path2)
                    {
                        // Swaps the roles so that path1 always names the sender's own pin and
                        // path2 its partner.
                        path1 = FindIo(20);
                        path2 = FindIo(19);

                        if (mode == Option.AC_DYN)
                        {
                            path1.Cmb.Items.Add(GsIo.DynamicPath2);
                            path1.Cmb.SelectedItem = GsIo.DynamicPath2;
                            if (path2.Cmb.Text != GsIo.DynamicPath1.ToString()) path2.Cmb.SelectedItem = GsIo.Null;
                        }
                        else
                        {
                            path1.Cmb.Items.Remove(GsIo.DynamicPath2);
                            if (path1.Cmb.Text != GsIo.RestartPath2.ToString()) path1.Cmb.SelectedItem = GsIo.Null;
                        }
                    }

                    // Both restart pins stay disabled while either OSSD, not just the sender, is
                    // in AC_DYN, so the user cannot override the dynamic assignment.
                    path1.IsEnabled = path2.IsEnabled = usrOssd1.mode != Option.AC_DYN && usrOssd2.mode != Option.AC_DYN;
                }
                else
                {
                    var edm1 = FindIo(17);
                    var edm2 = FindIo(18);
                    if (child.AreaIo.Function == GsIo.Path1)
                    {
                        if (edm == Option.Enable)
                        {
                            edm1.Cmb.Items.Add(GsIo.EdmPath1);
                            edm1.Cmb.SelectedItem = GsIo.EdmPath1;
                            if (edm2.Cmb.Text != GsIo.EdmPath2.ToString()) edm2.Cmb.SelectedItem = GsIo.Null;
                        }
                        else
                        {
                            edm1.Cmb.Items.Remove(GsIo.EdmPath1);
                            if (edm1.Cmb.Text != GsIo.EdmOutPath1.ToString()) edm1.Cmb.SelectedItem = GsIo.Null;
                        }
                    }

                    if (child.AreaIo.Function == GsIo.Path2)
                    {
                        // Same swap as for the restart pins: edm1 becomes pin 18, the Path2 OSSD's
                        // own EDM pin.
                        edm1 = FindIo(18);
                        edm2 = FindIo(17);
                        if (edm == Option.Enable)
                        {
                            edm1.Cmb.Items.Add(GsIo.EdmPath2);
                            edm1.Cmb.SelectedItem = GsIo.EdmPath2;
                            if (edm2.Cmb.Text != GsIo.EdmPath1.ToString()) edm2.Cmb.SelectedItem = GsIo.Null;
                        }
                        else
                        {
                            edm1.Cmb.Items.Remove(GsIo.EdmPath2);
                            if (edm1.Cmb.Text != GsIo.EdmOutPath2.ToString()) edm1.Cmb.SelectedItem = GsIo.Null;
                        }
                    }

                    // Both EDM pins are locked while either OSSD has EDM enabled.
                    edm1.IsEnabled = edm2.IsEnabled = usrOssd1.edm != Option.Enable && usrOssd2.edm != Option.Enable;
                }

                // Writes the adjusted selections into Bin right away, so Bin matches the controls
                // after every OSSD change.
                Update(); // 저장
                LangUpdate(); // 多语言
            }
        }

        /// <summary>
        /// Pins that FindIo cannot locate are silently ignored.
        /// </summary>
        private void SetIo(ushort id, GsIo value)
        {
            var child = FindIo(id);
            if (child != null) child.Cmb.SelectedValue = value;
        }

        private GsIo GetIo(ushort id)
        {
            var child = FindIo(id);
            // A pin that is not found reads as GsIo.Null; a null selection gives the enum's
            // default value.
            if (child != null) return ((GsIo?) child.Cmb.SelectedValue).GetValueOrDefault();
            return GsIo.Null;
        }

        /// <summary>
        /// Searches the input panel before the output panel and returns the first pin with a
        /// matching Id, or null if neither panel has one.
        /// </summary>
        private UsrIoPin FindIo(ushort id)
        {
            foreach (var child in spIn.Children.OfType<UsrIoPin>())
                if (id == child.Id)
                    return child;

            return spOut.Children.OfType<UsrIoPin>().FirstOrDefault(child => id == child.Id);
        }

        /// <summary>
        /// Rebuilds the lists of pins 1 to 22 and selects index 0, which is the pin's own function
        /// because Init puts Null last.
        /// </summary>
        private void InitializeListBox()
        {
            for (ushort id = 1; id <= 22; id++) // 1 ~ 22
            {
                var child = FindIo(id);
                if (child != null)
                {
                    List<object> objList = Init(id);
                    child.Cmb.Items.Clear();
                    foreach (var item in objList)
                    {
                        child.Cmb.Items.Add(item);
                    }

                    child.Cmb.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Each pin offers only its dedicated function or functions plus Null. Pins 1, 2, 21 and 22
        /// show a fixed label string instead of a GsIo value, pins 13 to 16 offer two alternatives
        /// each, and any other id gets Null alone.
        /// </summary>
        private List<object> Init(ushort id)
        {
            List<object> tmpList = new List<object>();

            switch (id)
            {
                // 고정값 : 24VDC, GND, CANH(21), CANL(22)
                case 1:
                    tmpList.Add("24V DC");
                    break;
                case 2:
                    tmpList.Add("0V DC");
                    break;
                case 21:
                    tmpList.Add("CANH");
                    break;
                case 22:
                    tmpList.Add("CANL");
                    break;

                case 3:
                    tmpList.Add(GsIo.Path1);
                    break;
                case 4:
                    tmpList.Add(GsIo.MutingInPath1);
                    break;
                case 5:
                    tmpList.Add(GsIo.Path2);
                    break;
                case 6:
                    tmpList.Add(GsIo.MutingInPath2);
                    break;
                case 7:
                    tmpList.Add(GsIo.EdmIn2);
                    break;
                case 8:
                    tmpList.Add(GsIo.EdmInPath);
                    break;

                // EOM
                case 9:
                    tmpList.Add(GsIo.MutingOutPath1);
                    break;
                case 10:
                    tmpList.Add(GsIo.MutingOutPath2);
                    break;
                case 11:
                    tmpList.Add(GsIo.MutingTestPath1);
                    break;
                case 12:
                    tmpList.Add(GsIo.MutingTestPath2);
                    break;

                // Mute Sensor A
                case 13:
                    tmpList.Add(GsIo.MutingSensorA1);
                    tmpList.Add(GsIo.MutingSensorAdot1);
                    break;
                case 14:
                    tmpList.Add(GsIo.MutingSensorA2);
                    tmpList.Add(GsIo.MutingSensorAdot2);
                    break;
                // Mute Sensor B
                case 15:
                    tmpList.Add(GsIo.MutingSensorB1);
                    tmpList.Add(GsIo.MutingSensorBdot1);
                    break;
                case 16:
                    tmpList.Add(GsIo.MutingSensorB2);
                    tmpList.Add(GsIo.MutingSensorBdot2);
                    break;

                // EDM
                case 17:
                    tmpList.Add(GsIo.EdmOutPath1);
                    break;
                case 18:
                    tmpList.Add(GsIo.EdmOutPath2);
                    break;

                // Restart
                case 19:
                    tmpList.Add(GsIo.RestartPath1);
                    break;
                case 20:
                    tmpList.Add(GsIo.RestartPath2);
                    break;
            }

            // Appended after the switch so that Null is always the last choice and never the
            // default.
            tmpList.Add(GsIo.Null);
            return tmpList;
        }

        /// <summary>
        /// After a pin changes, CheckLock makes pairs 9/10 to 19/20 agree. Then the same non-Null
        /// value is removed from every other pin from 5 to 20, so each function is assigned once.
        /// Example: choosing EdmOutPath1 on pin 17 makes CheckLock set pin 18 to EdmOutPath2.
        /// </summary>
        private void UsrCombo_OnIoChanged(object sender, EventArgs e)
        {
            if (sender is UsrIoPin usrIo)
            {
                var id = usrIo.Id;
                var text = usrIo.Cmb.Text;

                Console.WriteLine($"OnIoChanged\t id:{id}\t ComboBox:{text}");

                var value = GetIo(id); // 변경후 값
                switch (id)
                {
                    case 9: // Out 1
                    case 10:
                        CheckLock(id, value, GsIo.MutingOutPath1, GsIo.MutingOutPath2);
                        break;
                    case 11: // Test 1
                    case 12:
                        CheckLock(id, value, GsIo.MutingTestPath1, GsIo.MutingTestPath2);
                        break;
                    case 13: // Mute A 1
                    case 14:
                        CheckLock(id, value, GsIo.MutingSensorA1, GsIo.MutingSensorA2);
                        break;
                    case 15: // Mute B 1
                    case 16:
                        CheckLock(id, value, GsIo.MutingSensorB1, GsIo.MutingSensorB2);
                        break;
                    case 17:
                    case 18:
                        CheckLock(id, value, GsIo.EdmOutPath1, GsIo.EdmOutPath2);
                        break;
                    case 19:
                    case 20:
                        CheckLock(id, value, GsIo.RestartPath1, GsIo.RestartPath2);
                        break;
                }

                // 현재 값은 공통값이므로 나머지 Id 는 null 설정
                if (value != GsIo.Null)
                    for (ushort i = 5; i < 21; i++) // 5:Path2, IN ~ 20:Aux 2
                        if (id != i && GetIo(i) == value)
                            SetIo(i, GsIo.Null);

                // Saves only after every dependent pin has been adjusted, so Bin never holds a
                // half-applied pair.
                Update(); // 저장
                LangUpdate(); // 多语言
            }
        }

        /// <summary>
        /// Pairs odd and even ids: an odd id pairs with id+1 and an even id with id-1; the odd pin
        /// is meant to hold p and the even pin n. Trace for id 14: other is 13, cVal is n and oVal
        /// is p. If pin 14 now holds n, pin 13 is forced to p; if pin 14 moves away from n while
        /// pin 13 still holds p, pin 13 is cleared.
        /// </summary>
        public void CheckLock(ushort id, GsIo cio, GsIo p, GsIo n)
        {
            // Casts back to ushort because the sum of a ushort and an int is an int.
            var other = (ushort) (id + (id % 2 != 0 ? 1 : -1));
            var oio = GetIo(other);
            var cVal = id % 2 != 0 ? p : n;
            var oVal = id % 2 != 0 ? n : p;

            if (cio == cVal && oio != oVal) SetIo(other, oVal);
            if (cio != cVal && oio == oVal) SetIo(other, GsIo.Null);

            if (!cio.ToString().StartsWith("MUTE") && GetIo(other).ToString().StartsWith("MUTE")) SetIo(other, GsIo.Null);

            if (cio.ToString().StartsWith("MUTE"))
            {
                // For the "dot" sensor variants, the partner gets the matching variant of the
                // other channel, e.g. MutingSensorAdot1 on pin 13 puts MutingSensorAdot2 on pin
                // 14.
                var aVal1 = id % 2 != 0 ? GsIo.MutingSensorAdot1 : GsIo.MutingSensorAdot2;
                var aVal2 = id % 2 != 0 ? GsIo.MutingSensorAdot2 : GsIo.MutingSensorAdot1;
                if (cio == aVal1 && oio != aVal2) SetIo(other, aVal2);

                var bVal1 = id % 2 != 0 ? GsIo.MutingSensorBdot1 : GsIo.MutingSensorBdot2;
                var bVal2 = id % 2 != 0 ? GsIo.MutingSensorBdot2 : GsIo.MutingSensorBdot1;
                if (cio == bVal1 && oio != bVal2) SetIo(other, bVal2);

                // Uses the first five characters of the new value's name as a group prefix and
                // clears every other input pin outside this pair whose selection starts with it.
                string cPin = cio.ToString().Substring(0, 5);
                foreach (var usrIo in spIn.Children.OfType<UsrIoPin>())
                    if (usrIo.Cmb.SelectedItem is GsIo selectedIo &&
                        selectedIo.ToString().StartsWith(cPin) &&
                        usrIo.Id != id &&
                        usrIo.Id != other) SetIo(usrIo.Id, GsIo.Null);
            }
        }

        /// <summary>
        /// Returns false and changes nothing unless the flash is a GsFlash. The lists must be built
        /// before SetIo, because SetIo can only select values that the list contains. Pin 9+k reads
        /// Ios[16+k], e.g. Ios[16] goes to pin 9 and Ios[27] to pin 20.
        /// </summary>
        public bool Update(FlashObj flash)
        {
            if (flash is GsFlash gs)
            {
                Bin = gs;

                InitializeListBox();

                for (ushort id = 0; id < 12; id++)
                {
                    SafeAreaIo info = Bin.Ios[id + 16];
                    SetIo((ushort) (id + 9), info.Function);
                }

                // Scans the whole array; if several entries carry Path1 or Path2, the last one
                // found initialises the control.
                for (ushort i = 0; i < Bin.Ios.Length; i++)
                {
                    SafeAreaIo io = Bin.Ios[i];
                    if (io.Function == GsIo.Path1) usrOssd1.Init(io);
                    if (io.Function == GsIo.Path2) usrOssd2.Init(io);
                }

                // Re-applies the OSSD rules after loading, so the restart and EDM pins reflect the
                // loaded modes. Each call touches only the sender's own pin pair, and each one
                // also writes back to Bin through Update().
                if (usrOssd1.mode == Option.AC_DYN || usrOssd2.mode == Option.AC_DYN)
                {
                    UsrOssd_UpdateInfo(usrOssd1, "RESET"); // Reset IO 재설정
                    UsrOssd_UpdateInfo(usrOssd2, "RESET"); // Reset IO 재설정
                }

                if (usrOssd1.edm == Option.Enable || usrOssd2.edm == Option.Enable)
                {
                    UsrOssd_UpdateInfo(usrOssd1, "EDM"); // EDM IO 재설정
                    UsrOssd_UpdateInfo(usrOssd2, "EDM"); // EDM IO 재설정
                }

                cmbInputDelay.Items.Clear();
                // Offers 0, 30, ... up to 990, which is 34 entries, since 1020 exceeds the limit.
                // A stored delay that matches none of them leaves no selection, and the next line
                // falls back to 0.
                for (ushort i = 0; i <= 1000; i += 30) cmbInputDelay.Items.Add(i);
                cmbInputDelay.Text = Bin.InputDelay.ToString();
                if (cmbInputDelay.SelectedIndex == -1) cmbInputDelay.SelectedIndex = 0;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies pins 9..20 into Ios[16..27], which mirrors the load mapping, then saves the OSSD
        /// details and rewrites the hardwired entries 0 to 15.
        /// </summary>
        public void Update()
        {
            for (byte id = 0; id < 12; id++)
            {
                Bin.Ios[id + 16].Function = GetIo((ushort) (id + 9)); // 9 ~ 20, Eom ~ Pair2 Eodm2 In
            }

            // Runs before the fixed entries below, so Ios[10] and Ios[11] copy whatever timing and
            // config Ios[2] and Ios[3] hold after these saves.
            usrOssd1.Save(); // OSSD1 상세 정보 저장
            usrOssd2.Save(); // OSSD2 상세 정보 저장

            // 고정값
            Bin.Ios[0].Function = GsIo.EdmIn2; // AuxEDM
            Bin.Ios[0].Cfg32 = 0;
            Bin.Ios[2].Function = GsIo.Path1;
            Bin.Ios[3].Function = GsIo.Path2;
            // These slots hold no function and are reset to a default SafeAreaIo on every save.
            Bin.Ios[1] = Bin.Ios[4] = Bin.Ios[5] = Bin.Ios[6] = Bin.Ios[7] = new SafeAreaIo();
            Bin.Ios[8].Function = GsIo.EdmInPath;
            Bin.Ios[8].Cfg32 = 0;
            Bin.Ios[10].Function = GsIo.MutingInPath1;
            // The muting input of each path mirrors the timing and config of that path's OSSD
            // entry, Ios[2] for path 1 and Ios[3] for path 2.
            Bin.Ios[10].TimeCfg = Bin.Ios[2].TimeCfg;
            Bin.Ios[10].Cfg32 = Bin.Ios[2].Cfg32;
            Bin.Ios[11].Function = GsIo.MutingInPath2;
            Bin.Ios[11].TimeCfg = Bin.Ios[3].TimeCfg;
            Bin.Ios[11].Cfg32 = Bin.Ios[3].Cfg32;
            Bin.Ios[9] = Bin.Ios[12] = Bin.Ios[13] = Bin.Ios[14] = Bin.Ios[15] = new SafeAreaIo();
        }

        public override void LangUpdate()
        {
            LabInputDelay.Content = Lang.ToI18N("Input Delay:");
            title.Content = Lang.ToI18N("Configuration Settings");
            // Appends the count from Bin.PinCount(), so Bin must be loaded before this runs.
            areaCount.Content = $"{Lang.ToI18N("Available area groups:")}{Bin.PinCount()}";

            usrOssd1.LangUpdate(); //多语言
            usrOssd2.LangUpdate(); //多语言
        }

        /// <summary>
        /// Ignores selections that do not parse as ushort, such as the null selection left while
        /// the items are being cleared; a valid value is stored straight into Bin without going
        /// through Update().
        /// </summary>
        private void CmbInputDelay_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox delay)
                if (ushort.TryParse(delay.SelectedItem?.ToString(), out ushort value))
                    Bin.InputDelay = value;
        }
    }
}
