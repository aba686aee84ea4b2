/*
 * A titled combo box that mirrors the numeric Value of the selected UsrValue into its Text
 * property. Items either replace the whole list from an array, selecting the entry that matches a
 * given value, or are added one at a time. Every selection change raises TextChanged carrying the
 * control's Name, so listeners read Text themselves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrCombo.xaml 的交互逻辑
    /// </summary>
    public partial class UsrCombo : IUsrOut
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
            typeof(string), typeof(UsrCombo));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof(int), typeof(UsrCombo));

        public int Text
        {
            get => (int)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public event EventHandler<string> TextChanged;

        protected virtual void OnTextChanged(string e)
        {
        
            TextChanged?.Invoke(this, e);
        }
        public UsrCombo()
        {
            InitializeComponent();
        }
        public void AddItem(UsrValue[] value, ushort currentValue)
        {
            cmbBox.Items.Clear();
            foreach (var v in value)
            {
                cmbBox.Items.Add(v);
                if (currentValue == v.Value) cmbBox.SelectedItem = v;
            }
                
            // When no entry matched currentValue, the first entry is chosen; for example, values
            // 1, 2, 3 with currentValue 9 select 1.
            if(cmbBox.SelectedIndex == -1) cmbBox.SelectedIndex = 0;
        }

        public void AddItem(UsrValue value, bool current = false)
        {
            cmbBox.Items.Add(value);
            if(current) cmbBox.SelectedItem = value;
        }

        private void CmbBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Text changes only for UsrValue items, but the event fires on every selection change,
            // including the one caused by clearing the list.
            if(cmbBox.SelectedItem is UsrValue value) Text = value.Value;
            OnTextChanged(Name);
        }
    }
}
