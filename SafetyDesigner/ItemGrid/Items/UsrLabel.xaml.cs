/*
 * A title and text pair held as dependency properties so XAML can bind both.
 */
using System.Windows;
using System.Windows.Controls;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrLabel.xaml 的交互逻辑
    /// </summary>
    public partial class UsrLabel : UserControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
            typeof(string), typeof(UsrLabel));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof(string), typeof(UsrLabel));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        
        public UsrLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent before the two properties are set.
        /// </summary>
        public UsrLabel(string title, string text) : this()
        {
            Title = title;
            Text = text;
        }
    }
}
