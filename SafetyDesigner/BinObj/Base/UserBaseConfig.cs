/*
 * Base for configuration pages that edit a flash image held in FlashBin, which is either a GsFlash
 * or a VfFlash. Toolbar items create a new image, load one from a .bin file, or save it to the
 * current or a chosen path, and each pushes the result to the page that raised the event through
 * IUpdate. Dropping files loads the first .bin that FlashBin.Load accepts. BuildBin stamps the
 * current device's model id into the image, serializes it and, when the device has an IP, sends it
 * through the FrmDownLoad dialog. Model.CurrentFilePath decides whether Save writes directly or
 * asks for a path.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.FindItems;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using LiDarHelper.Public.Function;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Gs;
using SafetyLib.BinObj.Vf;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;

namespace SafetyDesigner.BinObj.Base
{
    public class UserBaseConfig : UsrControl, IDisposable, ILangUpdate, IUsrMenu
    {
        /// <summary>
        ///     配置文件对象
        /// </summary>
        protected FlashObj FlashBin;

        public bool IsOnline = true;

        protected virtual void ConfigOnLoad(object sender, RoutedEventArgs e)
        {
            LangUpdate();
            // When the handler is attached to a Border, the Border's content becomes a
            // FindLiDarItem for the current device.
            if (sender is Border b) b.Child = new FindLiDarItem(Model.CurrentLiDar);
        }

        /// <summary>
        ///     工具栏事件
        /// </summary>
        protected virtual void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            // Commands are chosen by the MenuItem's Name; other senders and unknown names do
            // nothing.
            if (sender is MenuItem me)
                switch (me.Name)
                {
                    //新建
                    case "meuNew":
                        if (MessageBox.Show(Lang.ToI18N("Create a new project."),
                                Lang.ToI18N("Create"), MessageBoxButton.OKCancel, MessageBoxImage.Warning) ==
                            MessageBoxResult.OK)
                        {
                            // A new image keeps the current kind: a GsFlash is replaced by a new
                            // GsFlash, and anything else, null included, by a VfFlash. Clearing
                            // the path makes the next Save ask for a file.
                            FlashBin = FlashBin is GsFlash ? (FlashObj) new GsFlash() : new VfFlash();
                            Model.CurrentFilePath = "";
                            if (e.Source is IUpdate db) db.Update(FlashBin);
                        }

                        break;
                    //打开
                    case "meuOpen":
                        var open = new Microsoft.Win32.OpenFileDialog
                        {
                            DefaultExt = ".bin",
                            Filter = Lang.ToI18N("Safety Designer Project") + "(*.bin)|*.bin",
                            Title = Lang.ToI18N("Load the project file from folder")
                        };
                        if (open.ShowDialog() == true)
                        {
                            // Load fills the existing FlashBin; when it rejects the bytes, the
                            // failure is only written to the console and the path and page stay as
                            // they were.
                            if (FlashBin.Load(File.ReadAllBytes(open.FileName)))
                            {
                                Model.CurrentFilePath = open.FileName;
                                if (e.Source is IUpdate dv) dv.Update(FlashBin);
                            }
                            else
                            {
                                Console.WriteLine("bin文件校验不通过");
                            }
                        }

                        break;
                    //储存
                    case "meuSave":
                        // The page's parameterless Update runs before the bytes are taken, so
                        // whatever it writes into FlashBin is saved.
                        if (e.Source is IUpdate dt) dt.Update();
                        if (string.IsNullOrEmpty(Model.CurrentFilePath))
                            SaveAs();
                        else
                            File.WriteAllBytes(Model.CurrentFilePath, FlashBin.GetBytes());
                        break;
                    //另存为
                    case "meuSaveAs":
                        if (e.Source is IUpdate du) du.Update();
                        SaveAs();
                        break;
                    default:
                        break;
                }
        }

        /// <summary>
        /// Cancelling the dialog writes nothing and keeps the current path; otherwise the chosen
        /// path becomes current for later Saves.
        /// </summary>
        protected virtual void SaveAs()
        {
            var saveFile = new Microsoft.Win32.SaveFileDialog
            {
                DefaultExt = ".bin",
                Filter = Lang.ToI18N("Safety Designer Project") + "(*.bin)|*.bin",
                Title = Lang.ToI18N("Save current project file to folder")
            };
            if (saveFile.ShowDialog() == true)
            {
                Model.CurrentFilePath = saveFile.FileName;
                File.WriteAllBytes(Model.CurrentFilePath, FlashBin.GetBytes());
            }
        }

        /// <summary>
        ///     写入
        /// </summary>
        protected virtual void Save_OnMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (MessageBox.Show(Lang.ToI18N("Save SafeAreaBank to LiDar"), Lang.ToI18N("Save"),
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                BuildBin();
        }

        /// <summary>
        /// fileName is the name the device receives. Model.OnBankBuild is raised even when no
        /// device with an IP is selected, and in that case nothing is sent. Any exception,
        /// including a failed file write, is logged and swallowed.
        /// </summary>
        protected void BuildBin(string fileName = "SafeAreaBank.bin")
        {
            try
            {
                // 操作ID设置
                // Without a current device the stored id is kept.
                if (FlashBin is VfFlash vfFlash) vfFlash.DevId = Model.CurrentLiDar?.ModelID ?? vfFlash.DevId;
                if (FlashBin is GsFlash gsFlash) gsFlash.Info.ModelId = Model.CurrentLiDar?.ModelID ?? gsFlash.Info.ModelId;

                // 配置文件
                var buffer = FlashBin.GetBytes();
                // With the Debug ini flag set, a copy of the exact bytes being sent is written to
                // the program's base directory.
                if (IrIni.ReadBoolean("Debug", false))
                    File.WriteAllBytes(AppDomain.CurrentDomain.BaseDirectory + "SafeAreaBankDown.bin", buffer);
                Model.OnBankBuild(null);

                // The download dialog is modal, so this returns only after it closes; leaving the
                // using block calls its Dispose.
                if (Model.CurrentLiDar != null && !string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    using (var down =
                        new FrmDownLoad(buffer, fileName, Model.CurrentLiDar.IP) {Owner = Owner, ShowActivated = true})
                    {
                        down.ShowDialog();
                    }
            }
            catch (Exception ex)
            {
                IrLogExpand.ToError(ex, "BuildBin:");
            }
        }

        protected virtual void BtnImport_OnPreviewDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                //取得文件拖放操作数据 
                var file = (Array) e.Data.GetData(DataFormats.FileDrop);
                // Any stops at the first .bin file that loads, so later files are not read. The
                // extension test ignores case. Only bank 0 is announced, and the open page (the
                // Border's Child) is updated as Open does.
                if (file?.Length > 0)
                    if (file.Cast<string>()
                        .Any(child => child.ToLower().EndsWith(".bin") && FlashBin.Load(File.ReadAllBytes(child))))
                    {
                        Model.OnBankChanged(FlashBin.Banks[0]);
                        if ((sender as Border)?.Child is IUpdate du) du.Update(FlashBin);
                    }
            }
        }

        ~UserBaseConfig()
        {
            Dispose();
        }
    }
}
