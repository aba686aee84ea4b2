// Stand-in for LiDarHelper's device-maintenance windows (the LiDAR SDK can't be had here):
// plain windows.
using System.Windows;

namespace LiDarHelper.Plugin.ResetConfig
{
    public class FrmResetConfig : Window
    {
        /// <summary>
        /// mode is "Net Config Recovery" or "FactoryReset", shown as the title.
        /// </summary>
        public FrmResetConfig(string mode)
        {
            Title = mode;
        }
    }
}

namespace LiDarHelper.Plugin.Upgrade
{
    public class FrmUpgrade : Window
    {
        public FrmUpgrade()
        {
            Title = "FirmwareUpgrade";
        }
    }
}
