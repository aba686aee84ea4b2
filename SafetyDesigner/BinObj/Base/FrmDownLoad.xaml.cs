/*
 * Shows a modal progress window while a byte buffer is sent to a device over TFTP under a given
 * file name. Once the window has loaded, a worker thread opens a TftpSession and blocks in Put.
 * Alongside it, a pool thread runs a countdown that fills the first 20% of the bar over ClearTime
 * seconds, and the session's Transferring events fill the rest. A shared countingDown flag stops
 * the countdown as soon as data moves, the transfer fails or it finishes. Finishing closes the
 * window, and closing aborts the worker thread through Dispose.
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
    ///     FrmDownLoad.xaml 的交互逻辑
    /// </summary>
    public partial class FrmDownLoad : Window, IDisposable
    {
        /// <summary>
        /// Worker running the transfer; it is created in the Loaded handler, so it stays null if
        /// the window closes before loading.
        /// </summary>
        private Thread thread;

        public FrmDownLoad(byte[] data, string fileName, string ip)
        {
            InitializeComponent();
            labDownLoad.Content = Lang.ToI18N("LiDar Bank DownLoad");

            // The bar uses 0 to 20 for the countdown and 20 to 120 for the transfer, hence a
            // maximum of 120.
            pb.Maximum = 120;
            // Starting the worker on Loaded ensures the controls it updates through the Dispatcher
            // already exist.
            Loaded += (a, b) =>
            {
                thread = new Thread(delegate()
                {
                    IrLogExpand.ToDebug("Download " + fileName + "[size:" + data.Length + "] to liDar[" + ip + "]");
                    try
                    {
                        // ClearTime (default 40, raised to at least 2 seconds) is both the session
                        // timeout and the countdown length.
                        var clearTime = IrCommon.ReadInt("ClearTime", 40);
                        if (clearTime < 2) clearTime = 2;

                        using (var tFtp = new TftpSession {Timeout = clearTime})
                        {
                            var countingDown = true;
                            ThreadPool.QueueUserWorkItem(delegate
                            {
                                var startTime = DateTime.Now;
                                //倒数时间
                                while ((DateTime.Now - startTime).TotalSeconds < clearTime && countingDown)
                                {
                                    var t = (DateTime.Now - startTime).TotalSeconds;
                                    Dispatcher.Invoke(delegate
                                    {
                                        // Example: with ClearTime 40 and 10 s elapsed, 10/40*0.2 =
                                        // 0.05, shown as 5% with the bar at 5.
                                        var temp = t / clearTime * 0.2f;
                                        lab.Content = $"{temp:P0} Transferring";
                                        pb.Value = temp * 100;
                                    });
                                    Thread.Sleep(100);
                                }
                            });

                            tFtp.Connected += () => { IrLogExpand.ToDebug("tFtp.Connected"); };

                            tFtp.Transferring += delegate(long transferred, long total)
                            {
                                // The first progress event ends the countdown loop, so from then
                                // on only transfer events write the bar.
                                countingDown = false;
                                Dispatcher.Invoke(delegate
                                {
                                    // Example: with half of the data sent, temp is 0.5, the label
                                    // shows 0.5*0.8+0.2 = 60% and the bar is set to 70.
                                    var temp = transferred / (total * 1f);
                                    lab.Content = $"{temp * 0.8 + 0.2:P0} Transferring";
                                    pb.Value = temp * 100 + 20;
                                });
                            };
                            tFtp.TransferFailed += delegate(short code, string msg)
                            {
                                IrLogExpand.ToDebug($"tFtp.TransferFailed:ErrCode[{code}] {msg}");
                                countingDown = false;
                                Dispatcher.Invoke(() => tip.Text = $"ErrCode[{code}]:{msg}");
                            };
                            tFtp.TransferFinished += delegate
                            {
                                IrLogExpand.ToDebug("tFtp.TransferFinished");
                                countingDown = false;
                                Dispatcher.Invoke(delegate
                                {
                                    tip.Text = Lang.ToI18N("Transfer Finished");
                                    Close();
                                });
                            };
                            // Put blocks this thread until the transfer ends; the session is
                            // disposed when Put returns or throws, and any exception is only
                            // logged.
                            tFtp.Put(data, fileName, ip);
                        }
                    }
                    catch (Exception e)
                    {
                        IrLogExpand.ToError(e, "FrmDownLoad:");
                    }
                });
                thread.Start();
            };
        }

        private void UIElement_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed) DragMove();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public void Dispose()
        {
            thread?.Abort();
        }

        private void FrmDownLoad_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Dispose();
        }
    }
}
