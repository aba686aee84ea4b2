/*
 * Base WPF control for editing a bank's area masks over a live point-cloud view. The constructor
 * queues each LiDAR refresh into the PclView and subscribes to the shared Model's bank events. On
 * load the view is placed in a Border and the current bank is shown at its first area.
 * Drawing-tool clicks, list selection, point edits and bank menu commands all change masks of
 * Model.CurrentBank at AreaId and then reload the view, so Model_BankChanged has to set AreaId
 * before any of them run. Dispose releases the view and the LiDAR and detaches the Model events.
 */
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.Public.Function;
using LiDarHelper.Struct;
using PointCloudView;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;
using SafetyLib.Public;
using SafetyLib.Sharpe.DwMask;
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SafetyDesigner.BinObj.Base
{
    public abstract class UserBaseView : UsrControl, IUpdate
    {
        /// <summary>
        /// Can be null; the constructor, the outline tool and Dispose check it before use.
        /// </summary>
        protected readonly LiDarBase OleLiDar;
        /// <summary>
        /// Flash data passed to Update on load; Paste searches its Banks for the source bank.
        /// </summary>
        protected FlashObj _bin;
        /// <summary>
        /// Index into the current bank's Areas and AreaBrush; -1 until Model_BankChanged sets it.
        /// </summary>
        protected int AreaId = -1;

        public readonly PclView CfView = new PclView(true);

        protected UserBaseView(LiDarBase liDar, FlashObj flash)
        {
            OleLiDar = liDar;
            _bin = flash;
            // Each LiDAR refresh payload is queued into the view for plotting.
            if (OleLiDar != null) OleLiDar.RefreshEvent += (sender, e) => CfView.AddQueue(e);
            CfView.Changed += CfView_Changed;

            Model.BankChanged += Model_BankChanged;
            Model.BankBuild += Model_BankBuild;
        }

        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Only a Border sender gets the view: the plot is initialised before the view becomes
            // the Border's child.
            switch (sender)
            {
                case Border b:
                    CfView.PlotInit();
                    b.Child = CfView;
                    break;
            }

            // Overrides load the flash data first, then the current bank is shown with its first
            // area.
            Update(_bin);
            Model_BankChanged(Model.CurrentBank, 0);
        }

        protected virtual void CfView_Changed(object sender, int id)
        {
            // The base handling only acts on a ListBox: it updates the first item holding the
            // current bank and stops there.
            switch (sender)
            {
                case ListBox clb:
                    foreach (var item in clb.Items.OfType<BankItem>())
                    {
                        if (item.Bank != Model.CurrentBank) continue;
                        item.Update();
                        break;
                    }

                    break;
            }
        }

        private void Model_BankBuild(object sender, BankObj e) => BankBuild();

        public void ConnLiDar()
        {
            try
            {
                if (Model.CurrentLiDar == null) return;
                if (Model.CurrentLiDar.Host == null || Model.CurrentLiDar.IP == null) return;
                // The port is the text after the first ':' in Host, parsed by ToInt; a Host with
                // no ':' or an unparsable IP throws, and the catch only logs it without
                // connecting.
                var port = IrPublicExpand.ToInt(Model.CurrentLiDar.Host.Split(':')[1]);
                OleLiDar.Conn(new IPEndPoint(IPAddress.Parse(Model.CurrentLiDar.IP), port));
            }
            catch (Exception e)
            {
                e.ToDebug("UserBaseView.ConnLiDar:");
            }
        }

        protected virtual void Draw_OnClick(object sender, MouseButtonEventArgs e)
        {
            switch (sender)
            {
                case Border b:
                    // The Border's Name, lower-cased, picks the mask type for the area being
                    // edited; a name that matches no case keeps the current mask but still
                    // redraws.
                    var area = Model.CurrentBank.Areas[AreaId];
                    switch (b.Name.ToLower())
                    {
                        case "clear":
                            area.Mask = new DmBase();
                            break;

                        case "poly":
                            area.Mask = new DmPoly();
                            break;

                        case "poly_fix":
                            area.Mask = new DmPolyFix();
                            break;

                        case "rect":
                            area.Mask = new DmRect();
                            break;

                        case "rect_fix":
                            area.Mask = new DmRectFix();
                            break;

                        case "area":
                            // The outline mask is built from the view's current cloud and only
                            // while the LiDAR is open; otherwise the mask stays as it was.
                            if(OleLiDar?.IsOpen??false)area.Mask = new DmOutline(CfView.Cf);
                            break;

                        case "line":
                            area.Mask = new DmLine();
                            break;

                        case "line_free":
                            area.Mask = new DmLineFree();
                            break;

                        case "sector":
                            area.Mask = new DmSector();
                            break;
                    }

                    // After any choice the view is refreshed, the area and the whole bank are
                    // redrawn, and change handling runs with a null sender and id -1, which the
                    // base switch ignores.
                    CfView.Refresh();
                    CfView.LoadDraw(area);
                    CfView.LoadDraw(Model.CurrentBank, AreaId);
                    CfView_Changed(null, -1);
                    break;
            }
        }

        protected virtual void Model_BankChanged(BankObj bank, int areaIndex)
        {
            // A null bank is ignored and leaves AreaId and the current bank as they were.
            if (bank == null) return;
            AreaId = areaIndex;
            Model.CurrentBank = bank;
            // An index outside AreaBrush or Areas throws here and is only logged, after AreaId and
            // CurrentBank have already been set.
            try
            {
                CfView.FillBrush = bank.AreaBrush[AreaId];
                CfView.LoadDraw(bank.Areas[AreaId]);
                CfView.LoadDraw(bank, areaIndex);
            }
            catch (Exception e)
            {
                e.ToError("");
            }
        }

        protected virtual void BankList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox lb && lb.SelectedItem is BankItem bankItem)
            {
                // Selecting a bank always starts at its first area; the selected item gets 0 and
                // every other item gets int.MaxValue.
                Model_BankChanged(bankItem.Bank, 0);
                foreach (var item in lb.Items.OfType<BankItem>())
                {
                    item.Set(item.Equals(bankItem) ? 0 : int.MaxValue);
                }
            }
        }

        protected virtual void BankBuild()
        {
            CfView.Sharpe?.Draw();
        }

        protected void Data_OnEdited(object sender, int e)
        {
            switch(sender)
            {
                // A point edit makes that point the shape's start point, hit-tests it, raises the
                // change and resets the shape's points; every sender still ends with the view
                // updated by id.
                case DwPoint dp:
                    CfView.Sharpe.StartDw = dp;
                    CfView.Sharpe.CheckHit();
                    CfView.OnChanged(e);
                    CfView.Sharpe.InitPoint();
                    break;
            }
            CfView.Update(e);
        }

        protected void Bank_MenuEvent(object sender, string e)
        {
            switch (sender)
            {
                case BankObj b:
                    switch (e)
                    {
                        case "Clear":
                            // Every area mask is reset to an empty base mask.
                            foreach (var area in b.Areas) area.Mask = new DmBase();
                            // The drawing is reloaded as Paste does, so no old tool stays over
                            // the new empty masks.
                            CfView.LoadDraw(b.Areas[AreaId]);
                            CfView.LoadDraw(b, AreaId);
                            CfView.Update();
                            CfView.OnChanged(-1);
                            break;
                        case "Copy":
                            // Only the bank id goes to the clipboard; Paste matches it against the
                            // ids in _bin.Banks.
                            Clipboard.SetDataObject(b.BankId.ToString());
                            break;
                        case "Paste":
                            var bankDataObject = Clipboard.GetDataObject();
                            if (bankDataObject == null) break;
                            if (!bankDataObject.GetDataPresent(DataFormats.Text)) break;
                            var bankData = (string)bankDataObject.GetData(DataFormats.Text);
                            // The first bank whose id text equals the clipboard text is the
                            // source. Example: copying bank 3 puts "3" on the clipboard, and
                            // pasting into bank 5 replaces each of bank 5's masks with a clone of
                            // bank 3's mask at the same index. The source needs at least as many
                            // areas as the target.
                            foreach (var origin in _bin.Banks)
                            {
                                if (origin.BankId.ToString() != bankData) continue;
                                for (int i = 0; i < b.Areas.Length; i++)
                                {
                                    var mask = origin.Areas[i].Mask;
                                    b.Areas[i].Mask = (DmBase)mask.Clone();
                                }

                                CfView.LoadDraw(b.Areas[AreaId]);
                                CfView.LoadDraw(b, AreaId);
                                CfView.Update();
                                CfView.OnChanged(-1);
                                break;
                            }

                            break;
                    }

                    break;
            }
            // Every command, handled or not, is written to the console.
            Console.WriteLine(e);
        }

        public override void Dispose()
        {
            try
            {
                // The Model events are detached so the shared Model stops calling into this
                // control; any failure is logged, and finalization is suppressed either way.
                CfView.Dispose();
                OleLiDar?.Dispose();
                Model.BankChanged -= Model_BankChanged;
                Model.BankBuild -= Model_BankBuild;
            }
            catch (Exception e)
            {
                e.ToError("");
            }
            GC.SuppressFinalize(this);
        }

        ~UserBaseView()
        {
            // Runs the same cleanup only if Dispose was never called.
            Dispose();
        }

        /// <summary>
        /// The base version accepts any data and loads nothing; overrides supply the loading.
        /// </summary>
        public virtual bool Update(FlashObj data) => true;

        public virtual void Update()
        {
        }
    }
}
