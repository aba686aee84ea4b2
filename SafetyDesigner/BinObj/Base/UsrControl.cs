/*
 * Base WPF user control that supplies a shared menu and empty language and dispose hooks. GetMenu
 * builds User Manual and Factory Reset items, plus Firmware Upgrade when Model.Oem is "dl", and
 * wires each item to Menu_OnClick. That handler reads the clicked item's Tag and either opens the
 * manual or shows a reset or upgrade dialog owned by Owner.
 */
using LiDarHelper.Plugin.ResetConfig;
using LiDarHelper.Plugin.Upgrade;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace SafetyDesigner.BinObj.Base
{
    public class UsrControl : UserControl, IUsrMenu, IDisposable, ILangUpdate
    {
        /// <summary>
        /// Used as the owner of the dialogs that Menu_OnClick opens; when it is null they open
        /// unowned.
        /// </summary>
        public Window Owner { get; set; }

        public virtual List<UserMenuItem> GetMenu()
        {
            var list = new List<UserMenuItem>();
            
            var userManual = new UserMenuItem
            {
                Tag = "UserManual",
                Header = "UserManual".ToI18N()
            };
            userManual.Click += Menu_OnClick;
            list.Add(userManual);
                
            var factoryReset = new UserMenuItem
            {
                Tag = "FactoryReset",
                Header = "FactoryReset".ToI18N()
            };
            factoryReset.Click += Menu_OnClick;
            list.Add(factoryReset);
            
            if (Model.Oem == "dl")
            {
                var firmwareUpgrade = new UserMenuItem
                {
                    Tag = "FirmwareUpgrade",
                    Header = "FirmwareUpgrade".ToI18N()
                };
                firmwareUpgrade.Click += Menu_OnClick;
                list.Add(firmwareUpgrade);
            }

            return list;
        }

        protected virtual void Menu_OnClick(object sender, RoutedEventArgs e)
        {
            // A sender that is not a MenuItem becomes null and matches no case.
            switch (sender as MenuItem)
            {
                case { } mi: 
                    switch (mi.Tag)
                    {
                        // For the "dl" Oem the manual is opened online. Otherwise it opens
                        // document\UserManual.pdf under the application base directory, and
                        // nothing happens if that file is missing.
                        case "UserManual":
                            if (Model.Oem == "dl")
                            {
                                Process.Start("https://www.lidar-vendor.example/products/lidar-manual");
                            }
                            else
                            {
                                var strPath = AppDomain.CurrentDomain.BaseDirectory +@"document\UserManual.pdf";
                                if(File.Exists(strPath)) Process.Start(strPath);
                            }

                            break;
                        // Both reset tags open the same dialog, passing the tag text as its
                        // argument.
                        case "Net Config Recovery":
                            new FrmResetConfig("Net Config Recovery")
                            {
                                Owner = Owner
                            }.ShowDialog();
                            break;
                        case "FactoryReset":
                            new FrmResetConfig("FactoryReset")
                            {
                                Owner = Owner
                            }.ShowDialog();
                            break;
                        case "FirmwareUpgrade":
                            // ShowDialog blocks until the dialog closes.
                            new FrmUpgrade
                            {
                                Owner = Owner
                            }.ShowDialog();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Empty hooks for subclasses to override.
        /// </summary>
        public virtual void LangUpdate()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
