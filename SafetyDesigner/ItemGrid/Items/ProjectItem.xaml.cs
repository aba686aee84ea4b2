/*
 * A menu-style tile that swaps between two looks as the pointer enters and leaves. The hovered
 * look is a dark background with white text and the ImgOn icon. The normal look is a light
 * background with grey text and the ImgOff icon. Text and Tip are dependency properties that the
 * XAML labels show.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// ProjectItem.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectItem : UserControl
    {
        public static readonly DependencyProperty ImgOnProperty = DependencyProperty.Register("ImgOn", typeof(System.Windows.Media.ImageSource), typeof(ProjectItem));
        public System.Windows.Media.ImageSource ImgOn
        {
            get => (System.Windows.Media.ImageSource)GetValue(ImgOnProperty);
            set => SetValue(ImgOnProperty, value);
        }
        public static readonly DependencyProperty ImgOffProperty = DependencyProperty.Register("ImgOff", typeof(System.Windows.Media.ImageSource), typeof(ProjectItem));
        public System.Windows.Media.ImageSource ImgOff
        {
            get => (System.Windows.Media.ImageSource)GetValue(ImgOffProperty);
            set => SetValue(ImgOffProperty, value);
        }
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ProjectItem));
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        public static readonly DependencyProperty TipProperty = DependencyProperty.Register("Tip", typeof(string), typeof(ProjectItem));
        public string Tip
        {
            get => (string)GetValue(TipProperty);
            set => SetValue(TipProperty, value);
        }
        /// <summary>
        /// The brushes are created once per instance and reused on every hover change rather than
        /// being allocated each time.
        /// </summary>
        private readonly Brush _onBrush = new SolidColorBrush(Color.FromRgb(47, 65, 89));
        private readonly Brush _offBrush = new SolidColorBrush(Color.FromRgb(247, 247, 247));
        public ProjectItem()
        {
            InitializeComponent();
            // Changes both labels at once through chained assignment, and the icon follows ImgOn
            // at the moment of entry.
            MouseEnter += (sender, args) =>
            {
                Background = _onBrush;
                tipLab.Foreground = txtLab.Foreground = Brushes.White;
                ico.Source = ImgOn;
            };
            MouseLeave += (sender, args) =>
            {
                Background = _offBrush;
                // Unlike the enter handler, this allocates a new grey brush on every leave.
                tipLab.Foreground = txtLab.Foreground = new SolidColorBrush(Color.FromRgb(80, 80, 80));
                ico.Source = ImgOff;
            };
            // Sets the icon once loaded so that the tile starts in the normal look before any
            // mouse event has fired.
            Loaded += (sender, args) => ico.Source = ImgOff;
        }
    }
}
