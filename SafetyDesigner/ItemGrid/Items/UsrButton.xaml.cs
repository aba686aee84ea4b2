/*
 * A Button subclass whose code only loads its XAML layout.
 */
using System.Windows.Controls;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrButton.xaml 的交互逻辑
    /// </summary>
    public partial class UsrButton : Button
    {
        public UsrButton()
        {
            InitializeComponent();
        }
    }
}
