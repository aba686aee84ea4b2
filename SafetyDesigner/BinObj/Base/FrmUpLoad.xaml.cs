/*
 * Shows a modal progress window while the file SafeAreaBank.bin is fetched from a device over TFTP
 * into the public Data field. The load handler starts a worker thread that creates a TftpSession
 * on port 69 with a 30 second timeout, routes its events to the label, bar and tip text through
 * the Dispatcher, and blocks in Get. Finishing closes the window; closing and the close button
 * abort the worker through Dispose.
 */
using System;
using System.Threading;
using System.Windows;
using LiDarHelper.Public.Function;
using LiDarHelper.Public.Net.TFTP;
using SafetyDesigner.I18n;

namespace SafetyDesigner.BinObj.Base
{
    /// <summary>
    ///     FrmUpLoad.xaml 的交互逻辑
    /// </summary>
    public partial class FrmUpLoad : Window, IDisposable
    {
        private Thread thread;
        private readonly string Ip;
        public byte[] Data = null;

        /// <summary>
        /// Fixed 1 MiB size used only for progress: 524288 bytes received shows 50.00% Completed.
        /// </summary>
        private readonly float Len = 1024 * 1024;

        private readonly int Port = 69;

        private FrmUpLoad()
        {
            InitializeComponent();
        }

        public FrmUpLoad(string ip) : this()
        {
            Ip = ip;
        }

        private void FrmOnLoad(object sender, RoutedEventArgs e)
        {
            labUpload.Content = Lang.ToI18N("LiDar Bank UpLoad");
            thread = new Thread(delegate()
            {
                Console.WriteLine("UpLoad from liDar[" + Ip + "]");
                TftpSession tFtp = new TftpSession {Timeout = 30, Port = Port};
                try
                {
                    tFtp.Connected += () => { IrLogExpand.ToDebug("tFtp.Connected"); };
                    tFtp.Transferring += delegate(long transferred, long total)
                    {
                        Dispatcher.Invoke(delegate
                        {
                            lab.Content = $"{transferred / Len:P2} Completed";
                            // The maximum is reset on every event to one past Len, so the bar's
                            // value can be the raw byte count.
                            pb.Maximum = Len + 1;
                            pb.Value = transferred;
                        });
                    };
                    tFtp.TransferFailed += delegate(short code, string msg)
                    {
                        IrLogExpand.ToDebug($"tFtp.TransferFailed:ErrCode[{code}] {msg}");
                        Dispatcher.Invoke(() => tip.Text = $"ErrCode[{code}] {msg}");
                    };
                    tFtp.TransferFinished += delegate
                    {
                        IrLogExpand.ToDebug("tFtp.TransferFinished");
                        Dispatcher.Invoke(Close);
                    };
                    // Get blocks until the transfer ends and writes the received bytes straight
                    // into Data; errors are logged by message only, and the session is disposed in
                    // finally.
                    tFtp.Get(out Data, "SafeAreaBank.bin", Ip);
                }
                catch (Exception ex)
                {
                    IrLogExpand.ToDebug(ex.Message, "FrmUpLoad:");
                }
                finally
                {
                    tFtp.Dispose();
                }
            });
            thread.Start();
        }

        private void UIElement_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed) DragMove();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Dispose();
            Close();
        }

        public void Dispose()
        {
            thread?.Abort();
        }

        private void FrmOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Dispose();
        }
    }
}
