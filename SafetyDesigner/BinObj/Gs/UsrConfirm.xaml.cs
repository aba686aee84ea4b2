/*
 * Shows a read-only summary of a GsFlash image and lets the user send it to the sensor or save the
 * page as a PDF. Update(flash) rebuilds the header labels, decodes the OSSD1 and OSSD2
 * configuration words into mode, EDM and reset texts, and adds one bank view per configured bank.
 * BtnSave and BtnPdf then work on that state, so Update(flash) must have set Bin before Save is
 * clicked. Saving asks for a password, checks it against the sensor and hands the serialized image
 * to a download dialog.
 */
using System;
using System.IO;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LiDarHelper.Public.Function;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.BinObj.Gs.Folder;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Gs;
using SafetyLib.Public;

namespace SafetyDesigner.BinObj.Gs
{
    /// <summary>
    /// UsrConfirm.xaml 的交互逻辑
    /// </summary>
    public partial class UsrConfirm : IUpdate
    {
        public UsrConfirm() { InitializeComponent(); }

        public UsrConfirm(FlashObj flash) : this() { Update(flash); }

        /// <summary>
        /// 信息更新
        /// </summary>
        public bool Update(FlashObj flash)
        {
            // Confirm panel items draw!
            if (flash is GsFlash)
            {
                // Bin is kept for the save handlers, which read it later.
                Bin = (GsFlash) flash;

                // ProInfo
                ProInfo.Children.Clear(); 
                // Each label pairs a translated caption with a header value, and the date uses the
                // current culture's short date pattern.
                ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("Connector:"), Bin.Info.Connector));
                ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("SerialNo:"), Bin.Info.SerialNo));
                ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("Author:"), Bin.Info.Author));
                ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("Date:"), Bin.Info.Date.ToString("d")));
                ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("Name:"), Bin.Info.Name));
                ProInfo.Children.Add(new UsrLabel(Lang.ToI18N("Notes:"), Bin.Info.Notes));

                // Edm/Reset settings
                foreach (var ssIo in Bin.Ios)
                {
                    // Only the two OSSD outputs carry EDM and reset settings. Other IOs are
                    // skipped, and if an OSSD is absent its fields keep their previous text.
                    if (ssIo.Function != GsIo.Ossd1 && ssIo.Function != GsIo.Ossd2) continue;

                    // On a little-endian machine, bts[0] is the lowest byte of Cfg32 and holds the
                    // flag bits, and bts[1] is the next byte and holds the EDM time.
                    var bts = BitConverter.GetBytes(ssIo.Cfg32);
                    Option mode = Option.Latched;
                    var auto = (bts[0] & 0x02) == 0x02; // 自动/手动
                    var enbFd = (bts[0] & 0x8) == 0x8; // 反馈回路启用
                    // The three mode tests run in order and a later match overrides an earlier
                    // one; if none matches, Latched stays. Example: 0xD0 matches 0x90 and 0xC0 but
                    // not 0x60 (0xD0 & 0x60 = 0x40), so the mode is Override.
                    if ((bts[0] & 0x90) == 0x90) mode = Option.Latched;
                    if ((bts[0] & 0x60) == 0x60) mode = Option.Pulsed;
                    if ((bts[0] & 0xC0) == 0xC0) mode = Option.Override;
                    // Example: bts[1] = 4 gives "120".
                    var edmTime = (bts[1] * 30).ToString(); // 反馈关闭时间 30ms为单位
                    var resetTime = ssIo.TimeCfg.ToString();
                    switch (ssIo.Function)
                    {
                        case GsIo.Ossd1:
                            ossd1Mode.Text = mode.ToString();
                            edmStatus1.Text = enbFd ? Lang.ToI18N("Enabled") : Lang.ToI18N("Disabled");
                            // Pin and time show a dash when EDM is off. The reset pin follows the
                            // auto flag, and the reset delay appears only in Pulsed mode.
                            edmPin1.Text = enbFd ? "IN5P" : "--";
                            edmTime1.Text = enbFd ? edmTime : "--";
                            resetStatus1.Text = auto ? Lang.ToI18N("Enabled") : Lang.ToI18N("Disabled");
                            resetPin1.Text = auto ? "IN6P" : "--";
                            resetTime1.Text = mode == Option.Pulsed ? resetTime : "--";
                            break;
                        case GsIo.Ossd2:
                            ossd2Mode.Text = mode.ToString();
                            edmStatus2.Text = enbFd ? Lang.ToI18N("Enabled") : Lang.ToI18N("Disabled");
                            edmPin2.Text = enbFd ? "IN5N" : "--";
                            edmTime2.Text = enbFd ? edmTime : "--";
                            resetStatus2.Text = auto ? Lang.ToI18N("Enabled") : Lang.ToI18N("Disabled");
                            resetPin2.Text = auto ? "IN6N" : "--";
                            resetTime2.Text = mode == Option.Pulsed ? resetTime : "--";
                            break;
                    }
                }

                BankPanel.Children.Clear();
                // Entries that are not GsBank, and banks whose areas hold no mask, get no view.
                // The index i is passed so each view keeps the bank's position in Banks rather
                // than its place in the panel.
                for (int i = 0; i < Bin.Banks.Length; i++)
                {
                    var bank = Bin.Banks[i] as GsBank;
                    if (bank == null) continue;
                    // Sums Mask.Masks.Count over all areas; for example, areas with 2, 0 and 1
                    // masks give 3.
                    var cnt = bank.Areas.Aggregate(0, (current, anchor) => current + anchor.Mask.Masks.Count);
                    if (cnt <= 0) continue;
                    BankPanel.Children.Add(new UsrConfirmBank(bank, i));
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The summary is only shown, so there is nothing to write back.
        /// </summary>
        public void Update()
        {
        }

        public override void LangUpdate()
        {
            title.Content = Lang.ToI18N("Configuration Confirm");
            gBoxInfo.Header = Lang.ToI18N("Configuration");
            grbOssd1.Header = "[OSSD1]" + Lang.ToI18N("property");
            grbOssd2.Header = "[OSSD2]" + Lang.ToI18N("property");
            ossd1Mode.Title = ossd2Mode.Title = Lang.ToI18N("Mode");
            grbEdm1.Header = grbEdm2.Header = Lang.ToI18N("EDM Setting");
            grbInter1.Header = grbInter2.Header = Lang.ToI18N("InterLock Setting");
            edmStatus1.Title = edmStatus2.Title = resetStatus1.Title = resetStatus2.Title = Lang.ToI18N("Status");
            edmPin1.Title = edmPin2.Title = resetPin1.Title = resetPin2.Title = Lang.ToI18N("Enable PIN");
            edmTime1.Title = edmTime2.Title = Lang.ToI18N("Minimum shutdown time:");
            resetTime1.Title = resetTime2.Title = Lang.ToI18N("Delay");
            BtnSave.Content = Lang.ToI18N("Save to sensor");
            grbArea.Header = Lang.ToI18N("Area Setting");
            // The save button is hidden when no sensor IP is known at the time the captions are
            // set.
            BtnSave.Visibility = string.IsNullOrEmpty(Model.CurrentLiDar?.IP) ? Visibility.Hidden : Visibility.Visible;
        }

        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The number of shown banks, those with at least one mask, is compared with
                // PinCount(). On a mismatch the user can stop the save by answering No.
                if (BankPanel.Children.Count != Bin.PinCount())
                    if (MessageBox.Show(Lang.ToI18N("Not all Groups are Configured,Continue?"),
                            Lang.ToI18N("Continue?"), MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                        MessageBoxResult.No) return;

                // 填充信息 
                var frm = new FrmPassword(Lang.ToI18N("Save SafeAreaBank to LiDar"));
                frm.ShowDialog();
                // Cancelling the password dialog leaves Enter false, so nothing is sent.
                if (frm.Enter)
                {
                    // The entered password is checked against the sensor at port 13700, and the
                    // result becomes part of the file name as "SA" + result + ".sa".
                    var pw = SafetyLib.Public.Common.GsCheckPassword(new System.Net.IPEndPoint(
                            System.Net.IPAddress.Parse(Model.CurrentLiDar.IP), 13700)
                        , frm.Pw);
                    BuildBin("SA" + pw + ".sa");
                }
            }
            catch (Exception exception)
            {
                exception.ToError();
            }
        }

        protected void BuildBin(string fileName = "SafeAreaBank.bin")
        {
            try
            {
                // The image is serialized first. With the Debug setting on, a copy is also written
                // next to the program, named after Bin's type.
                var dst = Bin.GetBytes();
                if (IrIni.ReadBoolean("Debug")) File.WriteAllBytes($@"{AppDomain.CurrentDomain.BaseDirectory}{Bin.GetType().Name}SafeAreaBankDown.bin", dst);
                // Model.OnBankBuild runs whether or not a download follows.
                Model.OnBankBuild();

                // Without a sensor IP the image is built but not sent.
                if (Model.CurrentLiDar != null && !string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    using (var frm = new FrmDownLoad(dst, fileName, Model.CurrentLiDar.IP){ShowActivated = true})
                    {
                        frm.ShowDialog();
                    }
            }
            catch (Exception e)
            {
                e.ToError("BuildBin:");
            }
        }

        private void BtnPdf_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var saveFile = new Microsoft.Win32.SaveFileDialog
                {
                    DefaultExt = ".pdf",
                    Filter = Lang.ToI18N("PDF File") + "(*.pdf)|*.pdf",
                    Title = Lang.ToI18N("Save as PDF")
                };
                // Cancelling the file dialog ends the handler before anything is rendered.
                if (saveFile.ShowDialog() != true) return;

                // The page is drawn as shown on screen (96 dpi), and the PDF page takes the image's size.
                var bmp = new RenderTargetBitmap((int) ActualWidth, (int) ActualHeight, 96, 96, PixelFormats.Pbgra32);
                bmp.Render(this);
                var png = new PngBitmapEncoder();
                png.Frames.Add(BitmapFrame.Create(bmp));
                using (var ms = new MemoryStream())
                {
                    png.Save(ms);
                    // Rewinds the stream after saving so that XImage reads the PNG from its start.
                    ms.Position = 0;
                    var img = XImage.FromStream(ms);
                    var doc = new PdfDocument();
                    var page = doc.AddPage();
                    page.Width = img.PointWidth;
                    page.Height = img.PointHeight;
                    using (var g = XGraphics.FromPdfPage(page)) g.DrawImage(img, 0, 0);
                    doc.Save(saveFile.FileName);
                }
            }
            catch (Exception exception)
            {
                exception.ToError();
            }
        }
    }
}
