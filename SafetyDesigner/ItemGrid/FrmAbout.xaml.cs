/*
 * Fills the about dialog when it loads. The label shows the executing assembly's version, and the
 * image loads an icon named after Model.Oem from the assembly's Resources/public folder through a
 * pack URI.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using SafetyDesigner.Public;

namespace SafetyDesigner.ItemGrid
{
    /// <summary>
    /// FrmAbout.xaml 的交互逻辑
    /// </summary>
    public partial class FrmAbout
    {
        public FrmAbout()
        {
            InitializeComponent();
        }

        private void FrmAbout_OnLoaded(object sender, RoutedEventArgs e)
        {
            LabVer.Content = $"Version:{Assembly.GetExecutingAssembly().GetName().Version}";
            Img.Source = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/Resources/public/{Model.Oem}_logo.ico", UriKind.RelativeOrAbsolute));
        }
    }
}
