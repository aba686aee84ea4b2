using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
[assembly: AssemblyTitle("Safety Designer")]
[assembly: AssemblyDescription("Safety Designer")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("LannoFen")]
[assembly: AssemblyProduct("Safety Designer")]
[assembly: AssemblyCopyright("Copyright ©  2020 LannoFen")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: AssemblyVersion("2.0.0.604")]
[assembly: AssemblyFileVersion("2.0.0.604")]
[assembly: NeutralResourcesLanguage("zh-CN")]
