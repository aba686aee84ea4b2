/*
 * Drives the editor page for a VfFlash, which holds a list of zone-set banks. Update(FlashObj)
 * fills BankList with the banks. The selected bank's SizeMin and StayTime are edited through the
 * Min and Sample combo controls, and drawing-tool clicks replace the current area's mask. When the
 * lidar supports safe-zone data, each received packet updates the shared rpm field from a worker
 * thread. UpdateRestore, run on the UI thread, turns rpm and StayTime into the response and
 * restore labels.
 */
using LiDarHelper.Interface;
using LiDarHelper.LiDarObject.Base;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.BinObj.Gs.Folder;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Vf;
using SafetyLib.Sharpe.DwMask;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SafetyDesigner.BinObj.Vf
{
    /// <summary>
    /// VfView.xaml 的交互逻辑
    /// </summary>
    public partial class VfView
    {
        /// <summary>
        /// Starts at 900, so before any packet arrives UpdateRestore rounds it to 9 and uses the
        /// 66.7 case. It is written with Interlocked because the safe-zone event can arrive off the
        /// UI thread.
        /// </summary>
        private int rpm = 900;

        public VfView(LiDarBase liDar, FlashObj bin) : base(liDar, bin)
        {
            InitializeComponent();
        }

        protected override void OnLoaded(object sender, RoutedEventArgs ex)
        {
            CfView.AddPolygon = false;
            // The subscription is only made when the lidar implements ISafeLiDar. Otherwise rpm
            // keeps its default value.
            if (OleLiDar is ISafeLiDar safeLiDar)
                safeLiDar.SafeZoneReceive += SafeLiDar_SafeZoneReceive;
            base.OnLoaded(view, ex);
            LangUpdate();
        }

        private void SafeLiDar_SafeZoneReceive(object sender, SafeZoneEventArgs e)
        {
            // Reads the unsigned 16-bit value at byte offset 24 and clears its top bit, which
            // keeps it in the range 0 to 32767.
            Interlocked.Exchange(ref rpm, BitConverter.ToUInt16(e.Data, 24) & 0x7FFF);

            BankObj bank = Model.CurrentBank;
            if (bank is VfBank vfBank)
                Dispatcher.Invoke(() => UpdateRestore(vfBank.StayTime));
        }

        protected override void CfView_Changed(object sender, int id)
        {
            // Pushes the current bank's selected area into the Data panel before the base handler
            // runs.
            Data.SetAreaData(Model.CurrentBank.Areas[AreaId], id);
            base.CfView_Changed(BankList, id);
        }

        protected override void Draw_OnClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is Border border)
            {
                AreaObj area = Model.CurrentBank.Areas[AreaId];
                // The clicked Border's name, in lower case, selects the mask type. An unknown name
                // leaves the mask unchanged, but the view is still refreshed below.
                switch (border.Name.ToLower())
                {
                    case "clear": area.Mask = new DmBase(); break;
                    case "poly": area.Mask = new DmPoly(); break;
                    case "poly_fix": area.Mask = new DmPolyFix(); break;
                    case "rect": area.Mask = new DmRect(); break;
                    case "rect_fix": area.Mask = new DmRectFix(); break;
                    // An outline mask is only built while the lidar is open, because it is taken
                    // from CfView.Cf.
                    case "area": if (OleLiDar?.IsOpen == true) area.Mask = new DmOutline(CfView.Cf); break;
                    case "line": area.Mask = new DmLine(); break;
                    case "line_free": area.Mask = new DmLineFree(); break;
                    case "sector": area.Mask = new DmSector(); break;
                }
                CfView.Refresh();
                CfView.LoadDraw(area);
                CfView.LoadDraw(Model.CurrentBank, AreaId);
                // Passing -1 re-sends the area data to the Data panel with no particular item id.
                CfView_Changed(null, -1);
            }
        }

        protected override void Model_BankChanged(BankObj bank, int areaId)
        {
            base.Model_BankChanged(bank, areaId);
            Data.SetAreaData(bank.Areas[areaId], -1);
        }

        protected override void BankList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox listBox && listBox.SelectedItem is BankItem bankItem)
            {
                base.BankList_OnSelectionChanged(sender, e);

                grbConfig.Header = title.Content = Lang.ToI18N("Zoneset") + $"[{bankItem.Id}]";

                Update();
            }
            // The event is marked handled even when the selection is not a BankItem, so it does
            // not bubble up to parent controls.
            e.Handled = true;
        }

        public override void LangUpdate()
        {
            Min.Title = Lang.ToI18N("DetectionCapability");
            Sample.Title = Lang.ToI18N("ResponseTime");

            Data.LangUpdate();

            foreach (ILangUpdate item in BankList.Items.OfType<ILangUpdate>()) item.LangUpdate();
            if (BankList.SelectedItem is BankItem bankItem)
            {
                grbConfig.Header = title.Content = Lang.ToI18N("Zoneset") + $"[{bankItem.Id}]";
            }
            else
            {
                grbConfig.Header = title.Content = Lang.ToI18N("Zoneset");
            }

            foreach (Border border in spTool.Children.OfType<Border>())
                border.ToolTip = Lang.ToI18N(border.Tag.ToString());
        }

        private void OnComboTextChanged(object sender, string e)
        {
            if (sender is IUsrOut userout)
            {
                VfBank bank = Model.CurrentBank as VfBank;
                if (bank != null)
                {
                    // The key says which combo changed. "Sample" also updates the timing labels,
                    // because they depend on StayTime.
                    switch (e)
                    {
                        case "Min": bank.SizeMin = (byte)userout.Text; break;
                        case "Sample":
                            bank.StayTime = (byte)userout.Text;
                            labTime.Visibility = Visibility.Visible;
                            UpdateRestore(bank.StayTime);
                            break;
                    }
                }
            }
        }

        public override bool Update(FlashObj flash)
        {
            if (flash is VfFlash vfFlash)
            {
                _bin = vfFlash;
                BankList.Items.Clear();
                // Creates one BankItem per bank, in bank order, and relabels its three outputs.
                for (ushort i = 0; i < _bin.Banks.Length; i++)
                {
                    BankItem bankItem = new(_bin.Banks[i])
                    {
                        OSSD1 = { Content = "OUT 1", Foreground = Brushes.Black },
                        OSSD2 = { Content = "OUT 2", Foreground = Brushes.Black },
                        SSD = { Content = "OUT 3", Foreground = Brushes.Black }
                    };
                    bankItem.MenuEvent += Bank_MenuEvent;
                    BankList.Items.Add(bankItem);
                }
                if (BankList.Items.Count > 0)
                {
                    // Selecting index 0 raises the selection handler, which already calls
                    // Update(). Update() is then called again below.
                    BankList.SelectedIndex = 0;
                }

                Update();
                return true;
            }

            // Other flash types are rejected and the current list is left as it is.
            return false;
        }

        public override void Update()
        {
            // SizeMin can be 2 to 5 and StayTime can be 1 to 10. Each combo is preselected with
            // the bank's current value.
            UsrValue[] mins = new UsrValue[]
            {
                new(2,"{0}"),
                new(3,"{0}"),
                new(4,"{0}"),
                new(5,"{0}")
            };
            UsrValue[] samples = new UsrValue[10];
            for (int i = 0; i < samples.Length; i++) samples[i] = new(1 + i, "{0}");

            if (Model.CurrentBank is VfBank vfBank)
            {
                Min.AddItem(mins, (ushort)vfBank.SizeMin);
                Sample.AddItem(samples, (ushort)vfBank.StayTime);

                labTime.Visibility = Visibility.Visible;
                UpdateRestore(vfBank.StayTime);
            }
        }

        public void UpdateRestore(int stayTime)
        {
            // This local rpm shadows the field and holds it in hundreds, rounded to the nearest
            // whole number. For example, 900 becomes 9 and 1480 becomes 15.
            double rpm = Math.Round(this.rpm / 100f, 0);

            // Any rounded value other than 6, 9 or 15 gives 0, so both labels then show 0 ms.
            float frame = rpm switch
            {
                6 => 100,
                9 => 66.7f,
                15 => 40,
                _ => 0
            };
            // For example, with rpm 900 and StayTime 2, the response is (2 + 1) × 66.7 = 200.1,
            // shown as "200 ms", and the restore is 66.7 × 4 = 266.8, shown as "267 ms".
            labResponse.Content = $"{Lang.ToI18N("Response")}: {(stayTime + 1) * frame:f0} ms";
            labRestore.Content = $"{Lang.ToI18N("Restore")}: {frame * 4:f0} ms";
        }
    }
}
