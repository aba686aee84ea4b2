/*
 * Binds the project header of a GsFlash image to the editing fields. Update(flash) first fills the
 * serial and connector from the connected sensor, if there is one, and then copies every header
 * field into the text boxes. Update() later copies the edited text back into the same Bin.Info.
 * Both calls share the Bin reference, so Update() does nothing until Update(flash) has accepted a
 * GsFlash.
 */
using System;
using System.Net;
using System.Windows.Controls;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using LiDarHelper.Struct;
using SafetyDesigner.BinObj.Gs.Folder;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Gs;
using SafetyLib.Public;

namespace SafetyDesigner.BinObj.Gs
{
    /// <summary>
    /// UsrConfigBase.xaml 的交互逻辑
    /// </summary>
    public partial class UsrConfigBase : IUpdate
    {
        public UsrConfigBase() { InitializeComponent(); }

        /// <summary>
        /// Fills the fields at once. The result is dropped, so a non-GsFlash argument leaves Bin
        /// unset.
        /// </summary>
        public UsrConfigBase(FlashObj flash) : this() { Update(flash); }

        /// <summary>
        /// 信息更新
        /// </summary>
        public bool Update(FlashObj flash)
        {
            try
            {
                // Any other FlashObj type, null included, skips every step and yields false, and
                // Bin keeps its earlier value.
                if (flash is GsFlash)
                {
                    Bin = (GsFlash) flash;

                    // With no sensor or an empty IP, the serial is forced to a placeholder while
                    // Connector keeps what the image already held.
                    if (string.IsNullOrEmpty(Model.CurrentLiDar?.IP))
                    {
                        Bin.Info.SerialNo = "Undefined"; // 默认无连接状态
                    }
                    else
                    {
                        // If the query returns null or fails (an unparsable IP included), the
                        // stored serial is kept, yet Connector still takes the sensor model.
                        try
                        {
                            // Queries the sensor at the fixed port 13700 on its IP.
                            var ipe = new IPEndPoint(IPAddress.Parse(Model.CurrentLiDar.IP), 13700);
                            var port = LiDarCmd.QueryNet(ipe);
                            if (port != null)
                                Bin.Info.SerialNo = port.SerialNo;
                        }
                        catch (Exception ex)
                        {
                            ex.ToDebug();
                        }
                        Bin.Info.Connector = Model.CurrentLiDar.Model;
                    }

                    proSn.Text = Bin.Info.SerialNo;
                    proConnector.Text = Bin.Info.Connector;
                    proAuthor.Text = Bin.Info.Author;
                    proName.Text = Bin.Info.Name;
                    // Trim removes NUL and blank padding from the short-date text.
                    proDate.Text = Bin.Info.Date.ToShortDateString().Trim('\0', ' ');
                    proNotes.Text = Bin.Info.Notes;

                    return true;
                }
            }
            catch (Exception e)
            {
                // Any other failure is logged and yields false.
                e.ToDebug();
            }

            return false;
        }

        public void Update()
        {
            try
            {
                // Bin is null until Update(flash) has taken a GsFlash, so nothing is written back
                // before that.
                if (Bin != null)
                {
                    Bin.Info.SerialNo = proSn.Text;
                    Bin.Info.Connector = proConnector.Text;
                    Bin.Info.Author = proAuthor.Text;
                    Bin.Info.Name = proName.Text;
                    // Date is always reset to the current time, so an edit in proDate never
                    // reaches the image.
                    Bin.Info.Date = DateTime.Now;
                    Bin.Info.Notes = proNotes.Text;
                }
            }
            catch (Exception e)
            {
                e.ToError("UsrConfigBase:");
            }
        }

        /// <summary>
        /// Sets each caption from the current language and touches no data.
        /// </summary>
        public override void LangUpdate()
        {
            title.Content = Lang.ToI18N("Configuration");
            titProject.Content = Lang.ToI18N("Sensor");
            labConnector.Content = Lang.ToI18N("Connector:");
            labSn.Content = Lang.ToI18N("SerialNo:");
            ellOwner.Content = Lang.ToI18N("Owner");
            labAuthor.Content = Lang.ToI18N("Author:");
            labDate.Content = Lang.ToI18N("Date:");
            ellProject.Content = Lang.ToI18N("Project");
            labName.Content = Lang.ToI18N("Name:");
            labNotes.Content = Lang.ToI18N("Notes:");
        }
    }
}
