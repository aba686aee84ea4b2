using System;
using System.Linq;
using System.Windows.Controls;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Gs;

namespace SafetyDesigner.BinObj.Gs.Folder
{
    /// <summary>
    /// AreaInfo.xaml 的交互逻辑
    /// </summary>
    public partial class AreaInfo : UserControl, ILangUpdate
    {
        /// <summary>
        /// MinLen changed; the sender is the area.
        /// </summary>
        public event EventHandler ChangeEvent;

        /// <summary>
        /// Null while Set fills the controls, so their change events write nothing back.
        /// </summary>
        private GsArea area;

        /// <summary>
        /// The MinLen values GsView maps to a circle radius.
        /// </summary>
        private readonly UsrValue[] lens = new[] { 20, 30, 40, 50, 60, 70, 75, 150 }.Select(v => new UsrValue(v, "{0} mm")).ToArray();

        public AreaInfo()
        {
            InitializeComponent();
        }

        public void Set(GsFlash flash, GsArea area)
        {
            this.area = null;
            minLen.AddItem(lens, area.MinLen);
            sampleFrame.Text = area.SampleFrame;
            mute.Init(flash, area);
            this.area = area;
        }

        public void LangUpdate()
        {
            minLen.Title = Lang.ToI18N("DetectionCapability");
            sampleFrame.Title = Lang.ToI18N("SampleFrame");
            mute.Title = Lang.ToI18N("Mute");
            mute.LangUpdate();
        }

        /// <summary>
        /// The controls pass their Name.
        /// </summary>
        private void Value_OnTextChanged(object sender, string e)
        {
            if (area == null) return;
            switch (e)
            {
                case "minLen":
                    area.MinLen = (ushort) minLen.Text;
                    ChangeEvent?.Invoke(area, EventArgs.Empty);
                    break;
                case "sampleFrame":
                    area.SampleFrame = (byte) sampleFrame.Text;
                    break;
            }
        }
    }
}
