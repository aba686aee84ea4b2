/*
 * A clickable title tab with a Check state. Clicking toggles the state, and SetCheck colours the
 * label and underline from the shared TitleMenuOn/TitleMenuOff brushes and shows the underline
 * only when checked.
 */
using SafetyDesigner.Public.Interface;
using static SafetyDesigner.Public.Model;
using System.Windows;
using System.Windows.Controls;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrTitle.xaml 的交互逻辑
    /// </summary>
    public partial class UsrTitle : ISetCheck
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(UsrTitle));
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        public static readonly DependencyProperty CheckProperty = DependencyProperty.Register("Check", typeof(bool), typeof(UsrTitle));
        public bool Check
        {
            get => (bool)GetValue(CheckProperty);
            set => SetValue(CheckProperty, value);
        }
        /// <summary>
        /// When set through the constructor, SetCheck does nothing, so clicks never change Check or
        /// the colours.
        /// </summary>
        private readonly bool meuFlag = false;
        public UsrTitle(bool meu)
        {
            meuFlag = meu;
            InitializeComponent();
            // Applies the initial Check value once loaded, so the visuals match a Check set in
            // XAML.
            Loaded += (a, b) => SetCheck(Check);
            MouseUp += (a, b) => SetCheck(!Check);
        }
        public UsrTitle() : this(false) { }
        public void SetCheck(bool value)
        {
            if (!meuFlag)
            {
                Check = value;
                // Uses Check rather than value, which holds the same value here after the
                // assignment above.
                myLab.Foreground = myline.Background = Check ? TitleMenuOn : TitleMenuOff;
                myline.Visibility = Check ? Visibility.Visible : Visibility.Hidden;
            }
        }
    }
}
