/*
 * A small WPF user control that exposes two string dependency properties, Num and Title, for its
 * XAML to display.
 */
using System.Windows;
using System.Windows.Controls;

namespace SafetyDesigner.ItemGrid.ConfigItem
{
    /// <summary>
    /// EllipseIco.xaml 的交互逻辑
    /// </summary>
    public partial class EllipseIco : UserControl
    {
        /// <summary>
        /// Registered with no default metadata, so Num stays null until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty NumProperty = DependencyProperty.Register("Num", typeof(string), typeof(EllipseIco));
        public string Num
        {
            get => (string)GetValue(NumProperty);
            set => SetValue(NumProperty, value);
        }
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(EllipseIco));
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        public EllipseIco()
        {
            InitializeComponent();
        }
    }
}
