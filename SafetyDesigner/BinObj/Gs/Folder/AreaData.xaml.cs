using System;
using System.Linq;
using System.Windows.Controls;
using SafetyDesigner.I18n;
using SafetyLib.BinObj.Base;
using SafetyLib.Sharpe.DwMask;

namespace SafetyDesigner.BinObj.Gs.Folder
{
    /// <summary>
    /// AreaData.xaml 的交互逻辑
    /// </summary>
    public partial class AreaData : UserControl
    {
        /// <summary>
        /// A point was typed in: sender is a DwPoint, the argument the point's index.
        /// </summary>
        public event EventHandler<int> Edited;

        public AreaData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the points of the area's mask and selects the one at pointIndex (-1 selects
        /// none). Called while a point is dragged, so it only refills the rows.
        /// </summary>
        public void SetAreaData(AreaObj area, int pointIndex)
        {
            grid.ItemsSource = area.Mask.Masks.Select((p, i) => new AreaPoint((short) i, p.X, p.Y)).ToList();
            grid.SelectedIndex = pointIndex;
        }

        public void LangUpdate()
        {
            grb.Header = Lang.ToI18N("Points");
        }

        /// <summary>
        /// The row's values reach its AreaPoint only after this event, so Edited is raised
        /// once the edit is over; its listeners then refill the rows.
        /// </summary>
        private void Grid_OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit && e.Row.Item is AreaPoint p)
                Dispatcher.BeginInvoke(new Action(() => Edited?.Invoke(new DwPoint(p.Id, p.A, p.B), p.Id)));
        }
    }
}
