/*
 * Hosts the main window, which shows one page at a time in ContentGrid, chosen by the step numbers
 * raised through Model.StepChanged. Main_OnLoad subscribes to that event, applies OEM branding and
 * shows the guide page. Each step change disposes the current page before building the next one,
 * then rebuilds the Help menu from the new page's items. LangUpdate re-translates the window and
 * passes the change on to the page and the Help items, and closing the window ends the process.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.BinObj.Gs;
using SafetyDesigner.BinObj.Gs.Folder;
using SafetyDesigner.BinObj.Vf;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using LiDarHelper.Public.Function;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Gs;
using SafetyLib.BinObj.Vf;

namespace SafetyDesigner
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow: ILangUpdate, IDisposable
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Main_OnLoad(object sender, RoutedEventArgs e)
        {
            MeuOpt.Header = new UsrTitle(true) { Text = Lang.ToI18N("Options") };
            MeuLang.Header = new UsrTitle(true) { Text = Lang.ToI18N("Language") };
            MeuHelp.Header = new UsrTitle(true) { Text = Lang.ToI18N("Help") };
            Model.StepChanged += Model_StepChanged;
            Console.WriteLine(Assembly.GetExecutingAssembly().GetName().Name);
            // With no OEM set, the window keeps its existing icon and logo; if either image fails
            // to load, ToError receives the exception and loading continues.
            if (!string.IsNullOrEmpty(Model.Oem))
            {
                try
                {
                    Icon = new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/" + "Resources/public/" + Model.Oem + "_logo.ico", UriKind.RelativeOrAbsolute));
                    ImgLogo.Source = new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/" + "Resources/public/" + Model.Oem + "_logo.png", UriKind.RelativeOrAbsolute));
                }
                catch (Exception exception)
                {
                    exception.ToError();
                }
            }
            // For this OEM the first Language menu item is removed and English is forced.
            if (Model.Oem == "dl")
            {
                MeuLang.Items.RemoveAt(0);
                Lang.SetCurrentCulture("en-us");
            }
            // Step -1 falls to the default case, so the operation guide is the first page shown.
            Model_StepChanged(null, -1);
            LangUpdate();
        }

        private void Icon_OnCheck(object sender, MouseButtonEventArgs e)
        {
            Panel panel;
            // The sender's type picks the exclusive group: icons in ToolPanel, titles in
            // MenuPanel, and any other sender is ignored.
            switch (sender)
            {
                case UsrIcon _:
                    panel = ToolPanel;
                    break;
                case UsrTitle _:
                    panel = MenuPanel;
                    break;
                default:
                    panel = null;
                    break;
            }
            if (panel == null) return;
            if (!(sender is ISetCheck iChanged)) return;
            foreach (var child in panel.Children.OfType<ISetCheck>())
            {
                // Clicking the item tagged Home, when it belongs to that panel, resets the content
                // to the operation guide.
                if (child == iChanged)
                {
                    switch (iChanged.Tag.ToString())
                    {
                        case "Home":
                            Model_StepChanged(null, -1);
                            break;
                    }

                }
                // Only the clicked item ends up checked; if the sender is not among the panel's
                // children, every child is unchecked.
                child.SetCheck(child == iChanged);
            }
        }

        /// <summary>
        /// Step codes: 0 and 1 show FindLiDar (0 passes true), 2 shows the Gs or Vf configuration
        /// page for the flash object sent as sender, 3 shows LiDarShow, 4 clears Model.CurrentLiDar
        /// and shows the configuration page with false, and any other value shows the guide.
        /// </summary>
        private void Model_StepChanged(object sender, int e)
        {
            // Disposing first detaches the old page, so for steps 2 to 4 without a matching flash
            // sender the content area stays empty.
            Dispose();
            switch (e)
            {
                case 0:
                    ContentGrid.Child = new FindLiDar(true);
                    break;
                case 1:
                    ContentGrid.Child = new FindLiDar();
                    break;
                case 2:
                    if (sender is FlashObj flash)
                    {
                        switch (sender)
                        {
                            case GsFlash _:
                                ContentGrid.Child = new GsConfigs(flash);
                                break;
                            case VfFlash _:
                                ContentGrid.Child = new VfConfigs(flash);
                                break;
                        }
                    }
                    break;
                case 3:
                    if (sender is FlashObj flash1) ContentGrid.Child = new LiDarShow(flash1);
                    break;
                case 4:
                    if (sender is FlashObj flash2)
                    {
                        Model.CurrentLiDar = null;
                        switch (sender)
                        {
                            case GsFlash _:
                                ContentGrid.Child = new GsConfigs(flash2, false);
                                break;
                            case VfFlash _:
                                ContentGrid.Child = new VfConfigs(flash2, false);
                                break;
                        }
                    }
                    break;
                default:
                    ContentGrid.Child = new OperaGuide();
                    break;
            }
            // Help items come from the new page only if it implements IUsrMenu; otherwise the
            // previous items stay in the menu.
            if (ContentGrid.Child is IUsrMenu menu)
            {
                MeuHelp.Items.Clear();
                menu.Owner = this;
                foreach (var item in menu.GetMenu())
                {
                    MeuHelp.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// The menu item's Tag selects the action; the language tags switch the culture and
        /// re-translate at once, and unknown tags do nothing.
        /// </summary>
        private void Menu_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is MenuItem item)) return;
            switch (item.Tag)
            {
                case "Wire":
                    var frm = new FrmReportPin { Owner = this };
                    frm.ShowDialog();
                    break;
                case "About":
                    new FrmAbout { Owner = this }.ShowDialog();
                    break;
                case "cn":
                    Lang.SetCurrentCulture("zh-CN");
                    LangUpdate();
                    break;
                case "en":
                    Lang.SetCurrentCulture("en-US");
                    LangUpdate();
                    break;

            }
        }
        /// <summary>
        /// Re-applies every translated text; it runs after load and after each language change made
        /// from the menu.
        /// </summary>
        public void LangUpdate()
        {
            Title = Lang.ToI18N("Safety Designer") + $"   Ver:{Assembly.GetExecutingAssembly().GetName().Version}";
            if (Model.Oem == "dl")
            {
                // This OEM replaces the translated title with a fixed name but keeps the version
                // suffix.
                Title = "LGS PRO" + $"   Ver:{Assembly.GetExecutingAssembly().GetName().Version}";
            }
            titleHome.Text = Lang.ToI18N("Home");
            Wire.Header = Lang.ToI18N("Wire connection");
            About.Header = Lang.ToI18N("About");
            if (MeuOpt.Header is UsrTitle usr) usr.Text = Lang.ToI18N("Options");
            if (MeuLang.Header is UsrTitle usr2) usr2.Text = Lang.ToI18N("Language");
            if (MeuHelp.Header is UsrTitle usr3) usr3.Text = Lang.ToI18N("Help");
            // The hosted page and the Help items translate themselves, since their contents change
            // with each step.
            if (ContentGrid.Child is ILangUpdate child) child.LangUpdate();
            foreach (var item in MeuHelp.Items.OfType<ILangUpdate>())
            {
                item.LangUpdate();
            }
        }

        private void MainOnClosing(object sender, CancelEventArgs e)
        {
            Dispose();
            // Environment.Exit ends the process with code 0 even if other windows or foreground
            // threads are still running.
            Environment.Exit(0);
        }

        /// <summary>
        /// Runs both on step changes and on closing; afterwards ContentGrid stays empty until a new
        /// page is assigned.
        /// </summary>
        public void Dispose()
        {
            if (ContentGrid.Child is IDisposable dispose) dispose.Dispose();
            ContentGrid.Child = null;
            GC.Collect(0);
        }
    }
}
