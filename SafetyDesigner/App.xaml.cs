/*
 * Handles application startup. If another process with the same name is already running, it asks
 * the application to shut down. One OEM value forces the English culture, and a "-l <culture>"
 * argument pair, read afterwards, can override that. Any exception is written to the console and
 * startup carries on.
 */
using System;
using System.Diagnostics;
using System.Windows;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;

namespace SafetyDesigner
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            try
            {
                if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                {
                    Application.Current.Shutdown();
                }
                if (Model.Oem == "dl")
                {
                    Lang.SetCurrentCulture("en-US");
                }
                for (var i = 0; i < e.Args.Length; i++)
                {
                    var arg = e.Args[i];
                    // A trailing "-l" with no value after it is ignored.
                    if (e.Args.Length <= i + 1) continue;
                    switch (arg)
                    {
                        case "-l":
                            Lang.SetCurrentCulture(e.Args[i + 1]);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
