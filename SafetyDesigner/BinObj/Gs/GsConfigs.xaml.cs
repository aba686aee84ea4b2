/*
 * Hosts the GS configuration pages in ConfigContent and switches between them when a title label
 * is clicked. Every page is built on the same FlashBin, so the page being left writes its edits
 * back before its replacement is created. Online, the monitoring page gets a LiDAR from
 * Model.LiDarFactory; offline, it gets none. One title asks for a password and calls BuildBin
 * without changing the page. GetMenu's password entries are enabled only when online.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiDarHelper;
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.BinObj.Gs.Folder;
using SafetyDesigner.ItemGrid.FindItems;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;
using SafetyLib.Public;
using SafetyLib;
using SafetyDesigner.I18n;
using SafetyLib.BinObj.Gs;

namespace SafetyDesigner.BinObj.Gs
{
    /// <summary>
    /// GsConfigs.xaml 的交互逻辑
    /// </summary>
    public partial class GsConfigs : UserBaseConfig
    {
        public GsConfigs():this(new GsFlash())
        {

        }
        /// <summary>
        /// data becomes the FlashBin shared by every page, and isOnline decides whether a LiDAR is
        /// used and whether the password menu entries are enabled.
        /// </summary>
        public GsConfigs(FlashObj data, bool isOnline=true)
        {
            FlashBin = data;
            IsOnline = isOnline;
            InitializeComponent();
            // Offline, a default NetInfo is stored only when Model.CurrentLiDar is null, so an
            // existing selection is kept.
            if (!isOnline) Model.CurrentLiDar =Model.CurrentLiDar?? new NetInfo("GS1-5", 769);
        }

        protected override void ConfigOnLoad(object sender, RoutedEventArgs e)
        {
            try
            {
                // The base handler receives liDarItem as sender rather than the control that
                // raised Loaded.
                base.ConfigOnLoad(liDarItem, e);
                ConfigContent.Child = new UsrConfigBase(FlashBin) { Owner=Owner}; 
                if (IsOnline)
                {
                    // Online, the flash takes the current LiDAR's model ID; a null CurrentLiDar
                    // throws here and is logged below.
                    if (FlashBin is GsFlash flash)
                        flash.Info.ModelId = Model.CurrentLiDar.ModelID;
                }
            }
            catch (Exception ex)
            {
                IrLogExpand.ToError(ex);
            }
        }
        protected override void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            // The base handler gets the page shown as the event source instead of the menu item.
            e.Source = ConfigContent.Child;
            base.MenuItem_OnClick(sender, e);
        }

        private void MenuTitle_OnClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!(sender is Label label)) return;
                // The selected title has opacity 1 and the others 0.5, so clicking the title
                // already shown does nothing.
                if (label.Opacity > 0.6) return;

                // The old page writes its boxes into FlashBin before the new page is built from it,
                // and before Dispose disposes and detaches ConfigContent.Child.
                var update = ConfigContent.Child as IUpdate;
                update?.Update();
                UIElement ele = null;
                // An unknown tag leaves ele null, so the page and highlight stay as they are; a
                // null Tag throws and is logged.
                switch (label.Tag.ToString())
                {
                    case "1":
                        ele = new UsrConfigBase(FlashBin) { Owner = Owner };
                        break;
                    case "2":
                        ele = new UsrConfigSetting(FlashBin) { Owner = Owner };
                        break;
                    case "3":
                        // Offline, or with no current LiDAR, the monitoring page is built with no
                        // device.
                        if (!IsOnline || Model.CurrentLiDar == null)// No Net Config
                        {
                            ele = new GsView(null, FlashBin);
                            break;
                        }
                        // If the factory returns null for the model ID, the error is logged and
                        // shown, ele stays null and the current page remains.
                        var liDar = Model.LiDarFactory.Create(Model.CurrentLiDar.ModelID);
                        if (liDar != null)
                        {
                            var gsView =new GsView(liDar, FlashBin);
                            gsView.ConnLiDar();
                            ele = gsView;
                        }
                        else
                        {
                            IrLogExpand.ToError($"Can't Created LiDAR,Model ID :[{Model.CurrentLiDar.ModelID}] Error");
                            MessageBox.Show($"Can't Created LiDAR", $"Error id:{Model.CurrentLiDar.ModelID}",MessageBoxButton.OK);
 
                        }
                        break;
                    case "99":
                        // This title only saves: after the dialog is confirmed, the value returned
                        // for the LiDAR's IP and the entered password goes into the file name
                        // "SA<value>.sa" for BuildBin. A null CurrentLiDar or an unparsable IP
                        // throws and is logged.
                        var f = new FrmPassword(Lang.ToI18N("Save SafeAreaBank to LiDar")) { Owner = Owner };
                        f.ShowDialog();
                        if (f.Enter)
                        {
						    var pw = SafetyLib.Public.Common.GsCheckPassword(new IPEndPoint(IPAddress.Parse(Model.CurrentLiDar.IP), 13700), f.Pw);
                            BuildBin("SA"+pw+".sa");
                        }
                        break;
                    case "4":
                        ele = new UsrConfirm(FlashBin) { Owner = Owner };
                        break;
                }

                if (ele != null )
                {
                    // Opacity and font size are both the highlight and the "selected" flag read
                    // above, so they move only when the new page is shown.
                    foreach (var child in menuTitle.Children.OfType<Label>())
                    {
                        // Only the clicked label ends at opacity 1 and size 16; every other label
                        // gets 0.5 and 14.
                        child.Opacity = child.Equals(label) ? 1 : 0.5; 
						child.FontSize = child.Equals(label) ? 16 : 14;
					}
                    Dispose();
                    ConfigContent.Child = ele;
                  
                }
            }
            catch(Exception ex)
            {
                // Errors are logged and swallowed; the highlight stays on the page shown.
                IrLogExpand.ToError(ex, "GsConfig:");
            }
        }

        /// <summary>
        /// Builds a new list on each call: UserManual and Net Config Recovery at top level, plus a
        /// Password parent holding ChangePassword and ForgetPassword. The parent has no Click
        /// handler; it and both children are disabled when offline.
        /// </summary>
        public override List<UserMenuItem> GetMenu()
        {
            var menu = new List<UserMenuItem>();
            var userManual = new UserMenuItem() { Tag = "UserManual", Header = Lang.ToI18N("UserManual") };
            userManual.Click += Menu_OnClick;
            menu.Add(userManual);

            var netReset = new UserMenuItem() { Tag = "Net Config Recovery", Header = Lang.ToI18N("Net Config Recovery") };
            netReset.Click += Menu_OnClick;
            menu.Add(netReset);

            var password =  new UserMenuItem { Tag = "Password",IsEnabled=IsOnline, Header = Lang.ToI18N("Password")};
            var changePassword = new UserMenuItem { Tag = "ChangePassword",IsEnabled=IsOnline, Header = Lang.ToI18N("ChangePassword") };
            changePassword.Click += Menu_OnClick;
            var forgetPassword = new UserMenuItem { Tag = "ForgetPassword", IsEnabled = IsOnline, Header = Lang.ToI18N("ForgetPassword") };
            forgetPassword.Click += Menu_OnClick;
            password.Items.Add(changePassword);
            password.Items.Add(forgetPassword);
            menu.Add(password);

            return menu;
        }

        /// <summary>
        /// Only ChangePassword and ForgetPassword are handled here, each as a modal dialog centered
        /// on Owner. Every other tag goes to the base handler, and senders that are not MenuItem
        /// are ignored.
        /// </summary>
        protected override void Menu_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                switch (menuItem.Tag)
                {
                    case "ChangePassword":
                        new FrmChangePassword { Owner = Owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
                        break;
                    case "ForgetPassword":
                        new FrmPasswordReset { Owner = Owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
                        break;
                    default:
                        base.Menu_OnClick(sender, e);
                        break;
                }

            }
        }

        /// <summary>
        /// After relabeling its own menus and titles, this control passes the update to the shown
        /// page and to liDarItem's child when they implement ILangUpdate.
        /// </summary>
        public override void LangUpdate()
        {
            meuNew.Header = Lang.ToI18N("New");
            meuOpen.Header = Lang.ToI18N("Open");
            meuSave.Header = Lang.ToI18N("Save");
            meuSaveAs.Header = Lang.ToI18N("SaveAs");
            labProject.Content = Lang.ToI18N("ProjectInfo");
            labConfiguration.Content = Lang.ToI18N("Configuration");
            labMonitoring.Content = Lang.ToI18N("Monitoring");
            labConfirm.Content = Lang.ToI18N("Confirm");
            if (ConfigContent.Child is ILangUpdate lang ) lang.LangUpdate();
            if (liDarItem.Child is ILangUpdate liDar ) liDar.LangUpdate();
        }

        /// <summary>
        /// Disposes the shown page when it is IDisposable and leaves ConfigContent empty until a
        /// caller sets a new child. It does not dispose this control itself. A full garbage
        /// collection is then forced.
        /// </summary>
        public override void Dispose()
        {
            if (ConfigContent.Child is IDisposable dispose) dispose.Dispose();
            ConfigContent.Child = null;
            GC.Collect();
        }
    }
}
