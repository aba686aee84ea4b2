/*
 * An image toggle that shows ImgOn while Check is true and ImgOff otherwise. A mouse click flips
 * the state, and loading syncs the picture with the initial Check. SetCheck is the one place that
 * keeps Source and Check in step; setting Check alone leaves the picture unchanged.
 */
#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SafetyDesigner.Public.Interface;

#endregion

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrIcon.xaml 的交互逻辑
    /// </summary>
    public partial class UsrIcon : ISetCheck
    {
        public UsrIcon()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty ImgOnProperty = DependencyProperty.Register("ImgOn",
            typeof(ImageSource), typeof(UsrIcon));

        public ImageSource ImgOn
        {
            get => (ImageSource)GetValue(ImgOnProperty);
            set => SetValue(ImgOnProperty, value);
        }

        public static readonly DependencyProperty ImgOffProperty = DependencyProperty.Register("ImgOff",
            typeof(ImageSource), typeof(UsrIcon));

        public ImageSource ImgOff
        {
            get => (ImageSource)GetValue(ImgOffProperty);
            set => SetValue(ImgOffProperty, value);
        }

        public static readonly DependencyProperty CheckProperty = DependencyProperty.Register("Check",
            typeof(bool), typeof(UsrIcon));

        public bool Check
        {
            get => (bool)GetValue(CheckProperty);
            set => SetValue(CheckProperty, value);
        }

        /// <summary>
        /// Source is assigned only in SetCheck, so this call on load shows the right image for a
        /// Check value set in XAML.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e) => SetCheck(Check);

        private void ImgMouseUp(object sender, MouseButtonEventArgs e) => SetCheck(!Check);

        public void SetCheck(bool value)
        {
            Check = value;
            Source = Check ? ImgOn : ImgOff;
        }
    }
}
