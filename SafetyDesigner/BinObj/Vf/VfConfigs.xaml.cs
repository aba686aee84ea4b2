using System;
using System.Windows;
using LiDarHelper.Interface;
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.Public.Function;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;

namespace SafetyDesigner.BinObj.Vf
{
    /// <summary>
    /// VfConfigs.xaml 的交互逻辑
    /// </summary>
    public partial class VfConfigs : UserBaseConfig
    {
        /// <summary>
        /// Offline, the view gets no scanner and the save-to-sensor control is hidden.
        /// </summary>
        public VfConfigs(FlashObj flash, bool isOnline = true)
        {
            FlashBin = flash;
            IsOnline = isOnline;
            InitializeComponent();
            labSave.Visibility = isOnline ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void ConfigOnLoad(object sender, RoutedEventArgs e)
        {
            try
            {
                base.ConfigOnLoad(liDarItem, e);
                // Online, the scanner comes from the factory and is connected as GsConfigs does
                // for GsView; a null from the factory leaves the view without one.
                LiDarBase liDar = null;
                if (IsOnline && Model.CurrentLiDar != null)
                    liDar = Model.LiDarFactory.Create(Model.CurrentLiDar.ModelID);
                var vfView = new VfView(liDar, FlashBin) { Owner = Owner };
                if (liDar != null) vfView.ConnLiDar();
                // VfView reads the scanner's speed from its zone answers. It listens from its own
                // Loaded handler, so they are asked for after that one has run.
                vfView.Loaded += (o, args) => (liDar as ISafeLiDar)?.CheckSafeZone();
                ConfigContent.Child = vfView;
            }
            catch (Exception ex)
            {
                IrLogExpand.ToError(ex);
            }
        }

        /// <summary>
        /// The view is set as the event source before the base handler runs.
        /// </summary>
        protected override void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            e.Source = ConfigContent.Child;
            base.MenuItem_OnClick(sender, e);
        }

        public override void LangUpdate()
        {
            meuNew.Header = Lang.ToI18N("New");
            meuOpen.Header = Lang.ToI18N("Open");
            meuSave.Header = Lang.ToI18N("Save");
            meuSaveAs.Header = Lang.ToI18N("SaveAs");
            labSave.Content = Lang.ToI18N("Save to sensor");
            if (ConfigContent.Child is ILangUpdate lang) lang.LangUpdate();
            if (liDarItem.Child is ILangUpdate liDar) liDar.LangUpdate();
        }

        public override void Dispose()
        {
            if (ConfigContent.Child is IDisposable dispose) dispose.Dispose();
            ConfigContent.Child = null;
        }
    }
}
