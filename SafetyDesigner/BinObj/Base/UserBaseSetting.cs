/*
 * Base for settings pages that hold a GsFlash in Bin and refresh their texts when loaded.
 */
using System.Windows;
using SafetyLib.BinObj.Gs;

namespace SafetyDesigner.BinObj.Base
{
    /// <summary>
    ///     基础设置界面
    /// </summary>
    public class UserBaseSetting : UsrControl
    {
        protected GsFlash Bin;

        protected void OnLoaded(object sender, RoutedEventArgs e)
        {
            LangUpdate();
        }
    }
}
