/*
 * Hosts a browser control that shows a local file by path and logs failures instead of throwing.
 */
using LiDarHelper.Public.Function;
using System;
using System.IO;
using System.Windows.Controls;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrWeb.xaml 的交互逻辑
    /// </summary>
    public partial class UsrWeb : UserControl
    {
        public UsrWeb()
        {
            InitializeComponent();
        }
        public void Load(string fileName)
        {
            try
            {
                // A missing file is silently ignored, and a relative path that exists makes new
                // Uri throw, which the catch logs.
                if (File.Exists(fileName)) web.Navigate(new Uri(fileName));
            }
            catch (Exception err)
            {
                err.ToError();
            }
        }
    }
}
