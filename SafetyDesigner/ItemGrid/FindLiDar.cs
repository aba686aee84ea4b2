/*
 * A WPF control lets the user pick a LiDAR device, either from devices found on the network or, in
 * edit mode, from models listed in Config.xml, and then moves to the next step with a flash object
 * for it. Discovery runs in a SearchLiDar instance that OnLoad starts and the Find button
 * restarts, and each device it reports becomes a FindLiDarItem in the online list. Selecting an
 * item stores its info in the shared Model.CurrentLiDar and fills the detail labels.
 * BtnNext_OnClick reads that state, checks the host settings, builds or fetches a GsFlash or
 * VfFlash by model id, and calls Model.OnStepChanged.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.FindItems;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using LiDarHelper;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Gs;
using SafetyLib.BinObj.Vf;
using Function = LiDarHelper.Public.Function;

namespace SafetyDesigner.ItemGrid
{
    public partial class FindLiDar : UsrControl, ILangUpdate
    {
        /// <summary>
        /// Discovery source: its NewLiDar event feeds the online list, and it is disposed both when
        /// moving on in BtnNext_OnClick and in Dispose.
        /// </summary>
        private readonly SearchLiDar search = new SearchLiDar();
        /// <summary>
        /// Edit mode is fixed at construction and the parameterless constructor leaves it false.
        /// When true, the offline tab is filled from Config.xml and BtnNext_OnClick passes
        /// different step numbers.
        /// </summary>
        private readonly bool IsEdit = false;

        public FindLiDar()
        {
            InitializeComponent();
        }

        public FindLiDar(bool edit = false) : this()
        {
            IsEdit = edit;
        }

        /// <summary>
        /// Runs on Loaded. It hooks discovery output to the online list, then fills the offline tab
        /// or hides it depending on IsEdit, applies translated texts, and starts the first search
        /// through the Find button handler.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            search.NewLiDar += (s, info) =>
            {
                // Items are added on the UI thread. A serial number is fetched first, on the
                // discovery thread, when discovery left it empty but gave an IP; GetSn returns an
                // empty string on failure.
                if (string.IsNullOrEmpty(info.SerialNo) && !string.IsNullOrEmpty(info.IP))
                    info.SerialNo = GetSn(info.IP);
                // Invoke blocks the discovery thread until the add has run, so items are listed in
                // the order they were reported.
                Dispatcher.Invoke(() =>
                {
                    lstBox.Items.Add(new FindLiDarItem(info));

                    // Selects the first found scanner while the online list shows no selection, so
                    // Model.CurrentLiDar is set without a click and a chosen entry stays chosen.
                    if (lstBox.SelectedIndex == -1 && TabOnline.IsSelected) lstBox.SelectedIndex = 0;
                });
            };
            if (IsEdit)
            {
                try
                {
                    // Config.xml is read for a LiDar element whose Model children each carry Name
                    // and Id attributes, and other child elements are skipped. A missing file or
                    // node leaves the offline list as it was.
                    var myXmlDocument = IrXmlReader.ReadXml("Config.xml");
                    var nodeLists = myXmlDocument == null ? null : IrXmlReader.GetNode(myXmlDocument, "LiDar");
                    if (nodeLists != null)
                    {
                        // The list is cleared only once the node is found, so a repeated load does
                        // not duplicate entries.
                        lstOffLineBox.Items.Clear();
                        foreach (XmlNode node in nodeLists)
                        {
                            if (node.LocalName == "Model")
                            {
                                var name = IrXmlReader.GetAttrString(node, "Name");
                                // The cast keeps only the low 16 bits of the Id, so 0x10301 would
                                // become 0x0301.
                                var id = (ushort)IrXmlReader.GetAttrInt(node, "Id");
                                lstOffLineBox.Items.Add(new FindLiDarItem(new NetInfo(name, id)));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any read or parse error is logged, the entries added so far stay in the
                    // list, and loading continues.
                    Function.IrLogExpand.ToError(ex, "FindLiDar:");
                }
            }
            else
            {
                // Outside edit mode only discovered devices can be chosen.
                TabOff.Visibility = Visibility.Hidden;
            }

            LangUpdate();
            // The handler is called with null arguments, which it does not use.
            BtnSearch_OnClick(null, null);
        }

        /// <summary>
        /// Leaves the page for the device in Model.CurrentLiDar. The model id decides both how a
        /// host mismatch is handled and which flash type is built. Ids other than 0x0301, 0x0121
        /// and 0x0241 throw, and every exception ends in the catch below as an error box, so the
        /// user stays on this page.
        /// </summary>
        private void BtnNext_OnClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Model.CurrentLiDar != null)
                {
                    // Discovery stops before any dialog or network call, so no new items arrive
                    // while the step changes.
                    search.Dispose();
                    var modelId = Model.CurrentLiDar.ModelID;
                    Function.IrLogExpand.ToDebug($"BtnNext_OnClick ModelId:0x{modelId:X4}");
                    // The mismatch check runs only when both Host and Bind are known; otherwise
                    // the flow goes straight to building the flash object.
                    if (!string.IsNullOrEmpty(Model.CurrentLiDar.Host) && !string.IsNullOrEmpty(Model.CurrentLiDar.Bind))
                    {
                        // Host is "<ip>:<port>"; its address must be the Bind address.
                        if (Model.CurrentLiDar.Host.Split(':')[0] != Model.CurrentLiDar.Bind)
                        {
                            var t = new StringBuilder();
                            t.AppendLine("The sensor's host configuration <" + Model.CurrentLiDar.Host +
                                        ">, doesn't match the local IP <"+Model.CurrentLiDar.Bind+">, you can not receive the point data.");
                            switch (modelId)
                            {
                                case 0x0301:
                                    t.AppendLine("Do you want to overwrite the sensor's host configuration to local IP?");
                                    if (System.Windows.MessageBox.Show(t.ToString(), "Information",
                                        MessageBoxButton.OKCancel, MessageBoxImage.Information) ==
                                    MessageBoxResult.OK)
                                    {
                                        // On OK the device is asked over HTTP to use the local
                                        // Bind address as its host, and the flow goes on. Cancel
                                        // returns without changing step.
                                        IrCommon.GetStringFromUrl($"http://{Model.CurrentLiDar.IP}/SetNetConfig?HostIP={Model.CurrentLiDar.Bind}");
                                    }
                                    else return;

                                    break;
                                case 0x0121:
                                case 0x0241:
                                    t.AppendLine("Please visit the web page[http://" + Model.CurrentLiDar.IP + "] to change and confirm the network settings");
                                    System.Windows.MessageBox.Show(t.ToString(), "Information",
                                        MessageBoxButton.OK, MessageBoxImage.Information);
                                    // These models are not reconfigured from here: after the
                                    // message, the user is sent back to step 0.
                                    Model.OnStepChanged(0);
                                    return;
                                default: throw new Exception($"No Found Model id:0x{modelId:X4}");
                            }
                        }
                    }
                    // With an IP, the flash contents come from Model.GetBin. Without one, a new
                    // empty object of the matching type is built instead.
                    if (!string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    {
                        FlashObj newBin;
                        switch (modelId)
                        {
                            case 0x0301:
                                newBin = Model.GetBin<GsFlash>(Owner);
                                break;
                            case 0x0121:
                            case 0x0241:
                                {
                                    var vfFlash = Model.GetBin<VfFlash>(Owner);
                                    // DevId stores the exact model id, because one VfFlash type
                                    // serves both 0x0121 and 0x0241.
                                    vfFlash.DevId = modelId;
                                    newBin = vfFlash;
                                }
                                break;
                            default: throw new Exception($"No Found Model id:0x{modelId:X4}");
                        }

                        // A null result is turned into a translated error, which the catch block
                        // shows.
                        if (newBin != null)
                        {
                            // The step number depends on the mode: 2 in edit mode and 3 otherwise.
                            // The new-object branch below uses 4 and 3.
                            Model.OnStepChanged(IsEdit ? 2 : 3, newBin);
                        }
                        else
                        {
                            throw new Exception("Can't upload SafeAreaBank from LiDar".ToI18N());
                        }
                    }
                    else
                    {
                        FlashObj newBin;
                        switch (modelId)
                        {
                            case 0x0301:
                                newBin = new GsFlash();
                                break;
                            case 0x0121:
                            case 0x0241:
                                newBin = new VfFlash { DevId = modelId };
                                break;
                            default: throw new Exception($"No Found Model id:0x{modelId:X4}");
                        }

                        Model.OnStepChanged(IsEdit ? 4 : 3, newBin);
                    }
                }
                else
                {
                    // Reached when nothing is selected, including when discovery found no device.
                    System.Windows.MessageBox.Show("No LiDar found", "Error".ToI18N(),
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                Function.IrLogExpand.ToDebug(ex);
                System.Windows.MessageBox.Show(ex.Message, "Error".ToI18N(),
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Resets the online list and the detail panel to the not-found state, then starts
        /// discovery. Items then arrive through the NewLiDar handler set in OnLoad.
        /// </summary>
        private void BtnSearch_OnClick(object sender, MouseButtonEventArgs e)
        {
            lstBox.Items.Clear();
            foundLiDar.Visibility = Visibility.Hidden;
            noFound.Visibility = Visibility.Visible;
            LiDarModelTitle.Content = "";
            search.Start();
        }

        /// <summary>
        /// Sends "get uuid" to the device at ip and trims NUL characters from the reply. It returns
        /// the rest of the first CRLF-separated line that contains "SerialNo:", so "SerialNo:A1"
        /// gives "A1". A missing line, or a failure that gets logged, gives an empty string.
        /// </summary>
        public string GetSn(string ip)
        {
            try
            {
                var resp = LiDarCmd.SendCrptyStr("get uuid", ip).Trim('\0');
                var vs = resp.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (vs.Length > 0)
                {
                    foreach (var s in vs)
                    {
                        if (s.Contains("SerialNo:")) return s.Replace("SerialNo:", "");
                    }
                }
            }
            catch (Exception e)
            {
                Function.IrLogExpand.ToError(e);
            }

            return "";
        }

        /// <summary>
        /// Works on whichever ListBox raised the event. The selected item becomes
        /// Model.CurrentLiDar, which BtnNext_OnClick reads, and its fields fill the detail labels,
        /// with "--" shown for null values.
        /// </summary>
        private void LstBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox lst)
            {
                var s = lst.SelectedItem as FindLiDarItem;
                if (s != null)
                {
                    lstBox.SelectedItem = s;
                    // An item whose serial is still empty gets it fetched here, as a network call
                    // on the UI thread.
                    if (string.IsNullOrEmpty(s.Info.SerialNo) && !string.IsNullOrEmpty(s.Info.IP))
                        s.Info.SerialNo = GetSn(s.Info.IP);
                    Model.CurrentLiDar = s.Info;
                    LiDarModelTitle.Content = s.Info.Model ?? "";
                    LiDarPart.Content = s.Info.Model ?? "--";
                    LiDarPart.Content = s.Info.PartNo ?? "--";
                    LiDarModel.Content = s.Info.Model ?? "--";
                    LiDarSn.Content = s.Info.SerialNo ?? "--";
                    LiDarVersion.Content = s.Info.SoftVer ?? "--";
                    LiDarHost.Content = s.Info.Host ?? "--";
                    LiDarIp.Content = s.Info.IP ?? "--";
                    LiDarImg.Source = s.liDarImg.Source;
                    foundLiDar.Visibility = Visibility.Visible;
                    noFound.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// SelectionChanged is a routed event, so selection changes in the inner list boxes also
        /// bubble up to this handler. The two checks return unless the change involves TabItem
        /// objects.
        /// </summary>
        private void Tab_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is TabControl t && t.SelectedItem is TabItem tabItem)
            {
                if (e.AddedItems is { Count: > 0 }
                    && e.AddedItems[0] as TabItem == null)
                    return;

                if (e.RemovedItems is { Count: > 0 }
                    && e.RemovedItems[0] as TabItem == null)
                    return;

                switch (tabItem.Name)
                {
                    case "TabOnline":
                        // Setting -1 first means selecting item 0 always raises a fresh selection
                        // change. Model.CurrentLiDar and the details then follow the shown tab
                        // even when item 0 was already selected.
                        lstBox.SelectedIndex = -1;
                        if (lstBox.Items.Count > 0) lstBox.SelectedIndex = 0;

                        break;
                    case "TabOff":
                        lstOffLineBox.SelectedIndex = -1;
                        if (lstOffLineBox.Items.Count > 0) lstOffLineBox.SelectedIndex = 0;

                        break;
                }
            }
        }

        /// <summary>
        /// Sets the translated texts of the labels and tabs and passes the update on to each
        /// offline item; online items are not updated here.
        /// </summary>
        public override void LangUpdate()
        {
            labModel.Content = "Model:".ToI18N();

            labVersion.Content = "Firmware Version:".ToI18N();
            labPart.Content = "PartNo:".ToI18N();
            labSn.Content = "SerialNo:".ToI18N();
            labHost.Content = "Host:".ToI18N();
            labLiDar.Content = "LiDAR IP:".ToI18N();
            labChoose.Content = "Select the connected liDar:".ToI18N();
            labScanner.Content = "Scanner".ToI18N();
            TabOnline.Header = "Online in the network".ToI18N();
            TabOff.Header = "Supported LiDar".ToI18N();
            labOffTip.Content = "Tip: Offline project documents will be created".ToI18N();
            noFound.Content = "No LiDAR Found".ToI18N();
            labFind.Content = "Find".ToI18N();
            labNEXT.Content = "NEXT".ToI18N();
            foreach (var s in lstOffLineBox.Items.OfType<FindLiDarItem>())
            {
                s.LangUpdate();
            }
        }

        /// <summary>
        /// Stops discovery when the control is disposed. BtnNext_OnClick may already have disposed
        /// it.
        /// </summary>
        public override void Dispose()
        {
            search.Dispose();
        }
    }
}
