/*
 * A pin control that holds an Id and two brushes, C1 and C2, for its XAML to bind. It raises
 * Changed each time its combo box drop-down closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrIoPin.xaml 的交互逻辑
    /// </summary>
    public partial class UsrIoPin : UserControl
    {
        public UsrIoPin()
        {
            InitializeComponent();
        }
        
        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id",
            typeof(ushort), typeof(UsrIoPin));

        public ushort Id
        {
            get => (ushort)GetValue(IdProperty);
            set => SetValue(IdProperty, value);
        }

        public static readonly DependencyProperty C1Property = DependencyProperty.Register("C1",
            typeof(Brush), typeof(UsrIoPin));

        public Brush C1
        {
            get => (Brush)GetValue(C1Property);
            set => SetValue(C1Property, value);
        }

        public static readonly DependencyProperty C2Property = DependencyProperty.Register("C2",
            typeof(Brush), typeof(UsrIoPin));

        public Brush C2
        {
            get => (Brush)GetValue(C2Property);
            set => SetValue(C2Property, value);
        }
        
        public event EventHandler Changed;

        /// <summary>
        /// This fires on every close, even when the user picks nothing, so the event does not show
        /// whether the selection actually changed.
        /// </summary>
        private void Cmb_OnDropDownClosed(object sender, EventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
