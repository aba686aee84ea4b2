/*
 * Edits the settings of one numbered OSSD output stored in a SafeAreaIo: a reset mode, EDM, a
 * minimum shutdown time and a delay value. Init names the radio group after the Ossd number, so
 * that controls for different outputs do not share a group. It then fills the shutdown times and
 * reads the io into the controls through Update. Save writes the controls back into Cfg32 and
 * TimeCfg. Clicking a mode or the EDM box only updates the fields and raises UpdateInfo, so AreaIo
 * changes only when Save runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Gs;

namespace SafetyDesigner.BinObj.Gs.Folder
{
    /// <summary>
    /// UsrOssdInfo.xaml 的交互逻辑
    /// </summary>
    public partial class UsrOssdInfo : UserControl, ILangUpdate
    {
        public static readonly DependencyProperty OssdProperty = DependencyProperty.Register(nameof(Ossd), typeof(int), typeof(UsrOssdInfo));

        public int Ossd
        {
            get => (int) GetValue(OssdProperty);
            set => SetValue(OssdProperty, value);
        }

        /// <summary>
        /// 是否更新信息
        /// </summary>
        public event EventHandler<string> UpdateInfo;

        protected virtual void OnUpdateInfo(string tag)
        {
            UpdateInfo?.Invoke(this, tag);
        }

        public SafeAreaIo AreaIo;

        /// <summary>
        /// 启动和重启的方式
        /// </summary>
        public Option startLock = Option.Ossd0closed;

        /// <summary>
        /// EDM
        /// </summary>
        public Option edm = Option.EdmDisable;

        /// <summary>
        ///     输出模式
        /// </summary>
        public Option mode = Option.OssdAutoReset;

        public UsrOssdInfo()
        {
            InitializeComponent();
        }

        public void Init(SafeAreaIo io)
        {
            radAuto.GroupName = radReset.GroupName = radSleep.GroupName = Ossd + "";
            LangUpdate();

            offTime.Items.Clear();
            // Offers nine values, 90 to 330 in steps of 30; byte 1 of Cfg32 stores the chosen
            // value divided by 30.
            for (var i = 90; i < 360; i += 30) offTime.Items.Add(i);
            offTime.SelectedIndex = 0;

            AreaIo = io;
            Update();
        }

        /// <summary>
        ///     更新
        /// </summary>
        public void Update()
        {
            if (AreaIo == null) return;

            // The settings live in the first two bytes of Cfg32, as laid out by BitConverter.
            var bytes = BitConverter.GetBytes(AreaIo.Cfg32);

            startLock = (bytes[0] & 0x01) == 0x01 ? Option.Ossd0closed : Option.StartDynamically;

            edm = (bytes[0] & 0x04) == 0x04 ? Option.EdmDisable : Option.EdmEnable;

            // The three mode patterns are tested in turn and the last match wins; when none
            // matches, mode keeps its previous value.
            if ((bytes[0] & (int) Option.OssdAutoReset) == (int) Option.OssdAutoReset) mode = Option.OssdAutoReset;
            if ((bytes[0] & (int) Option.DelayAutoResetMode) == (int) Option.DelayAutoResetMode) mode = Option.DelayAutoResetMode;
            if ((bytes[0] & (int) Option.OssdPinReset) == (int) Option.OssdPinReset) mode = Option.OssdPinReset;

            ckEdm.IsChecked = edm == Option.EdmEnable;

            radAuto.IsChecked = mode == Option.OssdAutoReset;
            radSleep.IsChecked = mode == Option.DelayAutoResetMode;
            radReset.IsChecked = mode == Option.OssdPinReset;

            // Example: byte 1 equal to 4 gives 120. A value not in the list, such as 0, leaves no
            // selection, and the first entry, 90, is selected instead.
            offTime.Text = (bytes[1] * 30).ToString();
            if (offTime.SelectedIndex == -1) offTime.SelectedIndex = 0;

            cmbSleep.Text = AreaIo.TimeCfg.ToString();
            if (cmbSleep.SelectedIndex == -1) cmbSleep.SelectedIndex = 0;
        }

        /// <summary>
        ///     保存
        /// </summary>
        public void Save()
        {
            // Requires Init with a non-null io. The start option is derived from the mode rather
            // than chosen: pin reset gives StartDynamically, and the other modes give Ossd0closed.
            if (radAuto.IsChecked == true) mode = Option.OssdAutoReset;
            if (radSleep.IsChecked == true) mode = Option.DelayAutoResetMode;
            if (radReset.IsChecked == true) mode = Option.OssdPinReset;

            startLock = mode == Option.OssdPinReset ? Option.StartDynamically : Option.Ossd0closed;

            edm = ckEdm.IsChecked == true ? Option.EdmEnable : Option.EdmDisable;

            var bytes = new byte[4];
            // Only bytes 0 and 1 are filled, so any other bits previously held in Cfg32 become
            // zero. Example: a shutdown time of 150 stores 5 in byte 1.
            bytes[0] = (byte) (startLock | edm | mode);
            bytes[1] = (byte) (int.Parse(offTime.Text) / 30);

            // The parse calls throw when a combo box holds text that is not a number in range.
            AreaIo.TimeCfg = ushort.Parse(cmbSleep.Text);
            AreaIo.Cfg32 = BitConverter.ToUInt32(bytes, 0);
        }

        public void LangUpdate()
        {
            // The OSSD number appears in the group header and in the reset pin label, so this must
            // run again after Ossd changes.
            grb.Header = $"[OSSD{Ossd}]" + Lang.ToI18N("property");
            radAuto.Content = Lang.ToI18N("Enable automatic reset");
            radReset.Content = Lang.ToI18N("Use") + $" [RESET{Ossd}]Pin " + Lang.ToI18N("reset");
            radSleep.Content = Lang.ToI18N("Delay automatic reset, Delay:");
            ckEdm.Content = Lang.ToI18N("Enable External Device Monitoring (EDM)");
            labTime.Content = Lang.ToI18N("Minimum shutdown time:");
        }

        private void Rad_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton rb)
            {
                switch (rb.Name)
                {
                    case "radAuto":
                        mode = Option.OssdAutoReset;
                        break;
                    case "radReset":
                        mode = Option.OssdPinReset;
                        break;
                    case "radSleep":
                        mode = Option.DelayAutoResetMode;
                        break;
                }

                // Listeners are told which setting changed; the new mode reaches AreaIo only on
                // Save.
                OnUpdateInfo("RESET");
            }
        }

        private void CkEdm_OnClick(object sender, RoutedEventArgs e)
        {
            edm = ckEdm.IsChecked == true ? Option.EdmEnable : Option.EdmDisable;
            OnUpdateInfo("EDM");
        }
    }
}
