/*
 * Shows a GS flash's banks and lets the user edit their areas on CfView. Update lists the banks
 * that pass the PinCode mask and selects the first one, which fills the OSSD tabs and headers. A
 * reported bank and area are loaded into Data, get a circle radius, and have their Ranges drawn as
 * debug hits. CfView edits go back through Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper;
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Gs;
using SafetyDesigner.ItemGrid.Items;

namespace SafetyDesigner.BinObj.Gs
{
	/// <summary>
	/// GsView.xaml 的交互逻辑
	/// </summary>
	public partial class GsView : UserBaseView, ILangUpdate
	{
		public GsView(LiDarBase liDar, FlashObj flash) : base(liDar, flash) { InitializeComponent(); }

		protected override void OnLoaded(object sender, RoutedEventArgs ex)
		{
			// Polygon drawing is switched on before the base load runs, and the base receives view
			// as sender.
			CfView.AddPolygon = true;

			base.OnLoaded( view, ex);
			LangUpdate();
		}

		protected override void CfView_Changed(object sender, int id)
		{
			// The current bank's area at AreaId receives the edit, and BankList is passed on as
			// sender.
			Data.SetAreaData(Model.CurrentBank.Areas[AreaId], id);
			base.CfView_Changed(BankList, id);
		}

		protected override void Model_BankChanged(BankObj bank, int areaId)
		{
			if (bank == null) return;
			// Nothing is redrawn when this bank and area are already shown.
			if (AreaId == areaId && bank.Equals(Model.CurrentBank)) return;
			base.Model_BankChanged(bank, areaId);
			if (bank is GsBank && bank.Areas[areaId] is GsArea gsArea)
			{
				// Areas whose pin is below OSSD1 get radius 20, the same fallback
				// AreaInfo_ChangeEvent uses.
				if (gsArea.OutputPinA < GsOutput.OSSD1)
					CfView.SetCircleR(20);
				else
					AreaInfo_ChangeEvent(gsArea, null);

				Data.SetAreaData(gsArea, -1);
				foreach (TabItem tab in bankTab.Items.OfType<TabItem>()) { 
					if (tab.Tag.ToInt() == areaId)
					{
						// StartAngle counts hundredths of a degree. Adding a full turn keeps the
						// sum non-negative before the modulo, and 90 degrees are subtracted. For
						// example, 4500 gives (4500+36000-9000)%36000 = 31500, which is 315
						// degrees.
						var angle = (((gsArea.StartAngle + 360 * 100 - 90 * 100) % (360 * 100)) / 100f);
						// AngleCount rays span 270 degrees, so 270 rays are 1 degree apart. Ranges
						// must hold at least AngleCount values, each divided by 1000 to give the
						// radius.
						float step = 270f / gsArea.AngleCount;
						var hit = new List<System.Drawing.PointF>();
						for (var i = 0; i < gsArea.AngleCount; i++) { 
							hit.Add(IrConvertFormat.PointToPolar(gsArea.Ranges[i] / 1000f, angle+step *i));
						} 
						CfView.Sharpe?.DebugHit.Clear();
						CfView.Sharpe?.DebugHit.AddRange(hit);

						break;
					}
				}
				
			} 
		}

		private void AreaInfo_ChangeEvent(object sender, EventArgs e)
		{
			if (sender is GsArea gsArea)
			{
				// Only the listed MinLen values have their own radius; any other value falls back
				// to 20.
				switch (gsArea.MinLen)
				{
					case 20:
						CfView.SetCircleR(1.25);
						break;
					case 30:
						CfView.SetCircleR(1.8);
						break;
					case 40:
						CfView.SetCircleR(2.8);
						break;
					case 50:
						CfView.SetCircleR(3.5);
						break;
					case 60:
						CfView.SetCircleR(3);
						break;
					case 70:
						CfView.SetCircleR(5);
						break;
					case 75:
						CfView.SetCircleR(5);
						break;
					case 150:
						CfView.SetCircleR(5);
						break;
					default:
						CfView.SetCircleR(20);
						break;
				}
			}
		}

		protected override void BankList_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (sender is ListBox { SelectedItem: BankItem bankItem })
			{
				base.BankList_OnSelectionChanged(sender, e);
				if (_bin is GsFlash gsFlash && bankItem.Bank is GsBank gsBank)
				{
					foreach (var area in gsBank.Areas.OfType<GsArea>())
					{
						// If several areas share a pin, the last one wins; areas on other pins are
						// skipped.
						switch (area.OutputPinA)
						{
							case GsOutput.OSSD1:
								OSSD1.Set(gsFlash, area);
								break;
							case GsOutput.OSSD2:
								OSSD2.Set(gsFlash, area);
								break;
						}
					}
				}
			 
				 
				grbConfig.Header = Lang.ToI18N("Bank Config") + $"[{bankItem.Id}]";
				title.Content = Lang.ToI18N("Regional configuration") +$"[{bankItem.Id}]";
			}
			// The event is marked handled even when no BankItem is selected.
			e.Handled = true;
		}

		public override void LangUpdate()
		{
			Data.LangUpdate();
			foreach (var langUpdate in BankList.Items.OfType<ILangUpdate>()) langUpdate.LangUpdate();
			if (BankList.SelectedItem is BankItem bankItem)
			{
				grbConfig.Header = Lang.ToI18N("Bank Config") + $"[{bankItem.Id}]";
				title.Content = Lang.ToI18N("Regional configuration") + $"[{bankItem.Id}]";
			}
			else
			{
				grbConfig.Header = Lang.ToI18N("Bank Config");
				title.Content = Lang.ToI18N("Regional configuration");
			}
			foreach (var langUpdate in bankTab.Items.OfType<TabItem>())
				if (langUpdate.Content is ILangUpdate update)
					update.LangUpdate();

			foreach (var line in spTool.Children.OfType<Border>())
				line.ToolTip=Lang.ToI18N(line.Tag.ToString());
		}

		public override bool Update(FlashObj flash)
		{
			if (flash is GsFlash gsFlash)
			{
				_bin = gsFlash;
				var r = gsFlash.PinCode();
				BankList.Items.Clear();
				for (byte index = 0; index < _bin.Banks.Length; index++)
				{
					// An index is kept only when all of its set bits are also set in the mask.
					// With mask 5, indices 0, 1, 4 and 5 are kept, while 2 (2&5=0) and 3 (3&5=1)
					// are dropped.
					if ((byte)(r & index) == index)
					{
						var bi = new BankItem(_bin.Banks[index]);
						bi.MenuEvent += Bank_MenuEvent;
						BankList.Items.Add(bi); 
					}
				}

				// Selecting the first bank raises SelectionChanged, which fills the OSSD tabs and
				// the headers. AreaId is reset so that the same bank and area are drawn anew.
				AreaId = -1;
				if (BankList.Items.Count > 0) BankList.SelectedIndex = 0;
			}
			// The result is true even when flash is not a GsFlash, and in that case the list is
			// left unchanged.
			return true;
		}
	}
}
