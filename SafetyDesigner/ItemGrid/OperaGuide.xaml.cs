/*
 * Start page offering three tasks, New, Open and Scanner, each chosen by the clicked tile's Tag.
 * New clears the current file path and moves to step 0, and Scanner moves to step 1. Open reads a
 * .bin file, records its path, and passes the parsed GsFlash or VfFlash to step 4, or shows an
 * error if neither accepts it. On load, the "dl" OEM setting swaps the three tile images;
 * LangUpdate then fills the localized text and loads the help page for the current language.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Gs;
using SafetyLib.BinObj.Vf;

namespace SafetyDesigner.ItemGrid
{
    public partial class OperaGuide : ILangUpdate
    {
        public OperaGuide()
        {
            InitializeComponent();
            
        }

        private void OperaGuide_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (Model.Oem == "dl")
            {
                // The pack URI takes the assembly name at run time, so the path points to this
                // assembly's own Resources/Guide images.
                pNew.ImgOn =
                    new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/Guide/new_dl.png"));
                pOpen.ImgOn = new BitmapImage(new Uri("pack://application:,,,/" +
                    Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/Guide/open_dl.png"));
                pScanner.ImgOn =
                    new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/Guide/modify_dl.png"));
            }
            LangUpdate();
        }

        private void Item_OnClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is Items.ProjectItem item)
            {
                // Tiles without a Tag do nothing.
                if (item.Tag == null) return;
                switch (item.Tag.ToString())
                {
                    case "New":
                        // A new project has no file yet, so its first Save asks for one.
                        Model.CurrentFilePath = "";
                        Model.OnStepChanged(0);
                        break;
                    case "Scanner":
                        Model.OnStepChanged(1);
                        break;
                    case "Open":
                        var ofd = new OpenFileDialog { Filter = Lang.ToI18N("Safety Designer Project") + "(*.bin)|*.bin", Multiselect = false };

                        // A cancelled dialog or an empty file name leaves the current path and
                        // step unchanged.
                        if (ofd.ShowDialog() != true) return;
                        if (ofd.FileName == "") return;
                        
                        var buff = System.IO.File.ReadAllBytes(ofd.FileName);
                        // The path is recorded before the content check, so it holds this file
                        // even when both checks reject it.
                        Model.CurrentFilePath = ofd.FileName;

                        // GsFlash is tested first, so a buffer that both checks accept opens as
                        // GsFlash.
                        if (GsFlash.CheckBin(buff))
                        {
                            Model.OnStepChanged(4, new GsFlash(buff));
                        }
                        else if (VfFlash.CheckBin(buff))
                        {
                            Model.OnStepChanged(4, new VfFlash(buff));
                        }
                        else MessageBox.Show(Owner, Lang.ToI18N("Check Bin file failed"), "Check failed", MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                }
            }
        }
        

        public override void LangUpdate()
        {
            labTask.Content = Lang.ToI18N("Task Selection");
            pNew.Text = Lang.ToI18N("New");
            pNew.Tip = Lang.ToI18N("Create a security system configuration");
            pOpen.Text = Lang.ToI18N("Open");
            pOpen.Tip = Lang.ToI18N("Open the safety system configuration from the PC");
            pScanner.Text = Lang.ToI18N("Scanner");
            pScanner.Tip = Lang.ToI18N("View monitoring liDar safety area response");
            // The help page name comes from the translated "lang" key; for example, if it yields
            // "en", this loads help\index_en.htm under the application's base directory.
            myHelp.Load(AppDomain.CurrentDomain.BaseDirectory + @"help\index_" + Lang.ToI18N("lang") + ".htm");
        }
    }
}
