/*
 * Shows one discovered lidar in a list, filling in its model, IP and serial number and loading a
 * model-specific icon. The values come from a NetInfo passed to the constructor. LangUpdate fills
 * them in right away, and because it is the ILangUpdate member it can run again when the language
 * changes to refresh the translated texts.
 */
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace SafetyDesigner.ItemGrid.FindItems
{
    /// <summary>
    /// FindLiDarItem.xaml 的交互逻辑
    /// </summary>
    public sealed partial class FindLiDarItem : ILangUpdate
    {
        public static readonly DependencyProperty LiDarTypeProperty = DependencyProperty.Register("LiDarType", typeof(string), typeof(FindLiDarItem));
        public string LiDarType
        {
            get => (string)GetValue(LiDarTypeProperty);
            set => SetValue(LiDarTypeProperty, value);
        }
        public static readonly DependencyProperty IpProperty = DependencyProperty.Register("Ip", typeof(string), typeof(FindLiDarItem));
        public string Ip
        {
            get => (string)GetValue(IpProperty);
            set => SetValue(IpProperty, value);
        }
        public static readonly DependencyProperty SerialNoProperty = DependencyProperty.Register("SerialNo", typeof(string), typeof(FindLiDarItem));
        public string SerialNo
        {
            get => (string)GetValue(SerialNoProperty);
            set => SetValue(SerialNoProperty, value);
        }
        /// <summary>
        /// Stays null when the parameterless constructor is used, and LangUpdate then leaves every
        /// field unset.
        /// </summary>
        public NetInfo Info { get; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public FindLiDarItem()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="info"></param>
        public FindLiDarItem(NetInfo info) : this()
        {
            Info = info;
            // Runs after InitializeComponent in this() so that liDarImg already exists when the
            // icon is assigned.
            LangUpdate();
        }
        /// <summary>
        /// 语言更新
        /// </summary>
        public void LangUpdate()
        {
            if (Info == null) return;
            LiDarType = Info.Model;
            // A missing IP is shown as the translated "Offline Config" label instead of an
            // address.
            Ip = Info.IP ?? Lang.ToI18N("Offline Config");
            // A missing serial number gives "S/N:--".
            SerialNo = $"S/N:{Info.SerialNo ?? "--"}";
            try
            {
                var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                // The icon path is built from the executing assembly's name and ModelID, for
                // example ModelID 12 gives .../Resources/LiDarIco/12.png.
                var imgSource = $"pack://application:,,,/{assemblyName};component/Resources/LiDarIco/{Info.ModelID}.png";
                liDarImg.Source = new BitmapImage(new Uri(imgSource, UriKind.RelativeOrAbsolute));
            }
            catch (Exception err)
            {
                // When building the image throws, the error is logged and a fixed fallback icon
                // from the same folder is used instead.
                err.ToDebug();
                var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                var imgSource = $"pack://application:,,,/{assemblyName};component/Resources/LiDarIco/577.png";
                liDarImg.Source = new BitmapImage(new Uri(imgSource, UriKind.RelativeOrAbsolute));
            }
        }
    }
}
