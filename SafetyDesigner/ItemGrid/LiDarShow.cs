/*
 * A monitoring page shows the live safety-zone state of the current LiDAR device against a flash
 * object passed in at construction. On load it creates the device through Model.LiDarFactory, and
 * when the device supports safe-zone events, it shows a read-only plot view and subscribes to
 * them. Each event picks the active bank from FlashBin.Banks, updates the shared Model.CurrentBank
 * and the bank panel, stores speed and point count from the raw data, and refreshes the labels
 * through LangUpdate. LangUpdate also derives response and restore times for VfBank banks.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.ConfigItem;
using SafetyDesigner.ItemGrid.FindItems;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Gs;
using SafetyLib.BinObj.Vf;
using Diagnostics = System.Diagnostics;
using Function = LiDarHelper.Public.Function;
using System;
using System.Threading;
using LiDarHelper;
using LiDarHelper.Interface;
using LiDarHelper.LiDarObject._2D;
using LiDarHelper.Public;

namespace SafetyDesigner.ItemGrid
{
    /// <summary>
    /// LiDarShow.xaml 的交互逻辑
    /// </summary>
    public partial class LiDarShow : UsrControl, ILangUpdate
    {
        /// <summary>
        /// Flash contents whose Banks array is indexed by the Input value of each safe-zone event.
        /// Only the public constructor sets it.
        /// </summary>
        protected FlashObj FlashBin;
        /// <summary>
        /// The last rotation value and point count read from event data. The event handler writes
        /// them and LangUpdate shows them.
        /// </summary>
        private int rpm = 0;
        private int count = 0;

        protected LiDarShow()
        {
            InitializeComponent();
        }

        public LiDarShow(FlashObj bin) : this()
        {
            FlashBin = bin;
        }

        private void LiDarShow_Loaded(object sender, RoutedEventArgs e)
        {
            LangUpdate();
            // Puts the output panel in a fixed starting state of 0xFF before any event arrives.
            ThisBank.SetOutputGs(0xFF);
            liDarItem.Child = new FindLiDarItem(Model.CurrentLiDar) { IsEnabled = false };
            // Only devices that implement ISafeLiDar get a plot view and an event subscription.
            // For other devices the view area stays empty and no bank updates happen.
            var liDar = Model.LiDarFactory.Create(Model.CurrentLiDar.ModelID);
            if (liDar is ISafeLiDar safeLiDar)
            {
                safeLiDar.SafeZoneReceive += SafeLiDar_SafeZoneReceive;
                var cfgItem = new UsrViewOnly(liDar);
                cfgItem.CfView.AddPolygon = false;
                cfgItem.CfView.PlotInit(0);
                cfgItem.ConnLiDar();
                View.Child = cfgItem;
                // CheckSafeZone is called last, once the handler and the view are in place.
                safeLiDar.CheckSafeZone();
            }

            // Vf1_X devices show generic OUT labels in black instead of the default output names.
            if (liDar is Vf1_X)
            {
                ThisBank.OSSD1.Foreground = ThisBank.OSSD2.Foreground = ThisBank.SSD.Foreground = Brushes.Black;
                ThisBank.OSSD1.Content = "OUT 1";
                ThisBank.OSSD2.Content = "OUT 2";
                ThisBank.SSD.Content = "OUT 3";
            }
        }

        private void SafeLiDar_SafeZoneReceive(object sender, SafeZoneEventArgs e)
        {
            // Events whose Input is 0xFFFF, or not below Banks.Length, are dropped, which keeps
            // the index below in range.
            if (e.Input != 0xFFFF && e.Input < FlashBin.Banks.Length)
            {
                // UI updates are marshalled to the dispatcher, and exceptions inside are logged
                // instead of escaping.
                Dispatcher.Invoke(() =>
                {
                    try
                    {
                        Model.CurrentBank = FlashBin.Banks[(int)e.Input];
                        Model.OnBankChanged(Model.CurrentBank);
                        ThisBank.Id = e.Input;
                        ThisBank.Bank = Model.CurrentBank;
                        ThisBank.SetBrush(Model.CurrentBank);
                        ThisBank.SetOutputGs(e.Output);
                        ThisBank.Update();
                        if(e.Data != null)
                        {
                            // Bytes 24-25 and 26-27 are read as 16-bit values in machine byte
                            // order. The rotation value has its top bit cleared, so it is at most
                            // 32767. Data shorter than 28 bytes throws here, and the catch then
                            // skips the label refresh.
                            Interlocked.Exchange(ref rpm, BitConverter.ToUInt16(e.Data, 24) & 0x7FFF);
                            Interlocked.Exchange(ref count, BitConverter.ToUInt16(e.Data, 26));
                        }

                        // Also redraws the RPM, point and timing labels, so it runs on every
                        // accepted event.
                        LangUpdate();
                    }
                    catch (Exception ex)
                    {
                        Function.IrLogExpand.ToError(ex, "SafeLiDar_SafeZoneReceive:");
                    }
                });
            }
        }

        /// <summary>
        /// The menu always holds the manual item and a recovery item, tagged "FactoryReset" for
        /// VfFlash and "Net Config Recovery" otherwise. VfFlash also gets a firmware upgrade item,
        /// plus a web page item when the device IP is known. Tags serve both as translation keys
        /// and as the keys Menu_OnClick switches on.
        /// </summary>
        public override List<UserMenuItem> GetMenu()
        {
            var list = new List<UserMenuItem>();
            var menuItem = new UserMenuItem
            {
                Tag = "UserManual",
                Header = "UserManual".ToI18N()
            };
            menuItem.Click += Menu_OnClick;
            list.Add(menuItem);

            var menuItemRecovery = "Net Config Recovery";
            if (FlashBin is VfFlash) menuItemRecovery = "FactoryReset";

            var ctlRecoveryIp = new UserMenuItem
            {
                Tag = menuItemRecovery,
                Header = menuItemRecovery.ToI18N()
            };
            ctlRecoveryIp.Click += Menu_OnClick;
            list.Add(ctlRecoveryIp);
            if (FlashBin is VfFlash)
            {
                var menuItemFirmwareUpgrade = new UserMenuItem
                {
                    Tag = "FirmwareUpgrade",
                    Header = "FirmwareUpgrade".ToI18N()
                };
                menuItemFirmwareUpgrade.Click += Menu_OnClick;
                list.Add(menuItemFirmwareUpgrade);

                if (Model.CurrentLiDar != null && !string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                {
                    var webMenuItem = new UserMenuItem
                    {
                        Tag = "LiDAR Web Page",
                        Header = "LiDAR Web Page".ToI18N()
                    };
                    webMenuItem.Click += Menu_OnClick;
                    list.Add(webMenuItem);
                }
            }

            return list;
        }

        /// <summary>
        /// Only the web page tag is handled here, and it opens a browser only when Model.Oem is
        /// "dl" and an IP is known. Every other tag goes to the base handler.
        /// </summary>
        protected override void Menu_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem mi)
                switch (mi.Tag as string)
                {
                    case "LiDAR Web Page":
                        if (Model.Oem == "dl" && Model.CurrentLiDar != null &&
                            !string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                        {
                            Diagnostics.Process.Start("http://" + Model.CurrentLiDar.IP);
                        }

                        break;
                    default:
                        base.Menu_OnClick(sender, e);
                        break;
                }
        }

        public override void Dispose()
        {
            // Disposes the plot view if it implements IDisposable.
            if (View.Child is IDisposable c) c.Dispose();
        }

        public override void LangUpdate()
        {
            try
            {
                labMonitoring.Content = "Monitoring".ToI18N();

                LabRpm.Content = $"RPM: {rpm}";
                LabPointCount.Content = $"{"Points".ToI18N()}: {count}";
                switch (Model.CurrentBank)
                {
                    case VfBank vfBank:
                        LabDetectionCapability.Content = $"{"DetectionCapability".ToI18N()}: {vfBank.SizeMin}";
                        LabResponseTime.Content = $"{"ResponseTime".ToI18N()}: {vfBank.StayTime}";
                        // The rotation value is rounded to hundreds to pick a time factor: 600
                        // gives 6 and factor 100, and 1480 rounds to 15 and factor 40. Any value
                        // that does not round to 6, 9 or 15 gives factor 0, so both times read 0
                        // ms.
                        var rpms = Math.Round(rpm / 100f, 0);
                        float factor = 100f;
                        switch (rpms)
                        {
                            case 6:
                                factor = 100;
                                break;
                            case 9:
                                factor = 66.7f;
                                break;
                            case 15:
                                factor = 40f;
                                break;
                            default:
                                factor = 0;
                                break;
                        }

                        // Response is (StayTime + 1) times the factor, so StayTime 2 at factor
                        // 66.7 gives 3 * 66.7 ≈ 200 ms. Restore is four times the factor, so 66.7
                        // gives about 267 ms.
                        labResponse.Content = $"{"Response".ToI18N()}: {(vfBank.StayTime + 1) * factor:f0} ms";
                        labRestore.Content = $"{"Restore".ToI18N()}: {factor * 4f:f0} ms";
                        spBankInfo.Visibility = Visibility.Visible;
                        break;
                    // Banks other than VfBank hide the timing panel.
                    case GsBank _:
                        spBankInfo.Visibility = Visibility.Hidden;
                        break;
                    default:
                        spBankInfo.Visibility = Visibility.Hidden;
                        break;
                }
            }
            catch (Exception e)
            {
                Function.IrLogExpand.ToError(e);
            }
        }
    }
}
