/*
 * A titled integer entry box. It filters keystrokes to digits. On each key release it parses the
 * box text into Text, clamps it to Min..Max, and raises TextChanged. Min and Max default to the
 * full int range, so nothing is clamped unless a caller narrows them.
 */
using LiDarHelper.Public.Function;
using SafetyDesigner.Public.Interface;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrText.xaml 的交互逻辑
    /// </summary>
    public partial class UsrText : IUsrOut
    {
        /// <summary>
        /// 标题属性
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(UsrText));
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        /// <summary>
        /// 数据属性
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(int), typeof(UsrText));
        /// <summary>
        /// An int despite its name, so listeners read the parsed and clamped number, not the raw
        /// text.
        /// </summary>
        public int Text
        {
            get => (int)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        /// <summary>
        /// 最小值
        /// </summary>
        public int Min { set; get; } = int.MinValue;
        /// <summary>
        /// 最大值
        /// </summary>
        public int Max { set; get; } = int.MaxValue;
        /// <summary>
        /// 值更改事件
        /// </summary>
        public event EventHandler<string> TextChanged;
        protected virtual void OnTextChanged(string e)
        {
            TextChanged?.Invoke(this, e);
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public UsrText()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 只允许输入数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Text_OnInput(object sender, TextCompositionEventArgs e)
        {
            // 匹配非数字字符的正则表达式
            var regex = new Regex("[^0-9]+");
            // Any input with a character outside 0-9, such as '-' or '.', is marked handled and
            // never reaches the box.
            e.Handled = regex.IsMatch(e.Text);
        }
        /// <summary>
        /// 文本框松开键盘时校验格式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIElement_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // The text is reparsed on every key release, including keys such as arrows or
            // Backspace.
            Text = txtBox.Text.ToInt();
            if (Text < Min) Text = Min;
            // Clamping runs after parsing, for example with Min 0 and Max 100 a typed 150 becomes
            // 100.
            if (Text > Max) Text = Max;
            // The event argument is the control's Name, not the value, so one handler can tell
            // several boxes apart and read Text itself.
            OnTextChanged(Name);
        }
    }
}
