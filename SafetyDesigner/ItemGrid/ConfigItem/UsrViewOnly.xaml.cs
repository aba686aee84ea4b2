using LiDarHelper.LiDarObject.Base;
using SafetyDesigner.BinObj.Base;
using SafetyLib.BinObj.Base;
using System.Windows;


namespace SafetyDesigner.ItemGrid.ConfigItem
{
    /// <summary>
    /// UsrViewOnly.xaml 的交互逻辑
    /// </summary>
    public partial class UsrViewOnly : UserBaseView
    {
        public UsrViewOnly(LiDarBase liDar) : base(liDar, null)
        {
            InitializeComponent();
        }
        /// <summary>
        /// 数据流发生改变
        /// </summary>
        /// <param name="bank"></param>
        /// <param name="areaIndex"></param>
        protected override void Model_BankChanged(BankObj bank, int areaIndex)
        {
            // areaIndex is ignored; every bank change redraws with int.MaxValue as the second
            // argument.
            CfView.LoadDraw(bank, int.MaxValue);
        }
        /// <summary>
        /// 视窗加载完毕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            // CfView is placed into the border only once loaded, not in the constructor.
            view.Child = CfView;
        }
    }
}
