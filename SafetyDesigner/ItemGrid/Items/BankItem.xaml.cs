/*
 * Shows one bank as a tile: its rendered area image plus three coloured labels, OSSD1, OSSD2 and
 * SSD. Building the tile from a bank converts the bank's three area brushes, draws its image and
 * sets the localized menu text. SetOutputGs greys each label whose bit is set in an output mask
 * and otherwise restores the colour that SetBrush stored, so SetBrush must run first. Clicking a
 * label reports the bank and the label's Tag index to Model.OnBankChanged and then borders that
 * label. Context menu clicks raise MenuEvent with the bank as sender and the menu item's Tag as
 * text.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LiDarHelper.Public.Function;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.BinObj.Base;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// BankItem.xaml 的交互逻辑
    /// </summary>
    public partial class BankItem : ILangUpdate
    {
        public BankItem()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id",
            typeof(ushort), typeof(BankItem));

        public ushort Id
        {
            get => (ushort)GetValue(IdProperty);
            set => SetValue(IdProperty, value);
        }

        public BankObj Bank { get; set; }
        public event EventHandler<string> MenuEvent;

        protected virtual void OnMenuEvent(object sender, string e)
        {
        
            MenuEvent?.Invoke(sender, e);
        }

        /// <summary>
        /// These three colours apply only until SetBrush replaces them; SetOutputGs falls back to
        /// whatever they hold for each bit that is clear.
        /// </summary>
        public Brush BrushRed = new SolidColorBrush(Color.FromRgb(239, 83, 80));
        public Brush BrushYellow = new SolidColorBrush(Color.FromRgb(255, 213, 79));
        public Brush BrushBlue = new SolidColorBrush(Color.FromRgb(128, 222, 234));
        public BankItem(BankObj bank) : this((ushort)bank.BankId, bank)
        {
        }

        protected BankItem(ushort id, BankObj bank) : this()
        {
            Id = id;
            Bank = bank;
            SetBrush(bank);
            Update();
            LangUpdate();
        }

        public void SetBrush(BankObj bank)
        {
            // AreaBrush entries 0, 1 and 2 map to OSSD1, OSSD2 and SSD, so the bank needs at least
            // three entries; each assignment also updates the matching field.
            OSSD1.Background = BrushRed = ToBrush(bank.AreaBrush[0]);
            OSSD2.Background = BrushYellow = ToBrush(bank.AreaBrush[1]);
            SSD.Background = BrushBlue = ToBrush(bank.AreaBrush[2]);
        }

        public void SetOutputGs(ushort output)
        {
            // Each label is tested against its own bit; for example, output 5 (binary 101) greys
            // OSSD1 and SSD and leaves OSSD2 in its stored colour.
            OSSD1.Background = (output & 1) == 1 ? Brushes.Gray : BrushRed;
            OSSD2.Background = (output & 2) == 2 ? Brushes.Gray : BrushYellow;
            SSD.Background = (output & 4) == 4 ? Brushes.Gray : BrushBlue;
        }
        
        protected void Area_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is Label label)
            {
                var index = label.Tag.ToInt(0);
                Model.OnBankChanged(Bank, index);
                Set(index);
            }
        }

        public void Set(int index)
        {
            foreach (var lab in Sp.Children.OfType<Label>())
            {
                // Only labels whose Tag equals index get a border, so a click moves the highlight
                // to the clicked area.
                lab.BorderThickness = new Thickness(lab.Tag.ToInt(0) == index ? 1 : 0);
            }
        }

        public void Update()
        {
            Img.Source = IrCommon.BitmapToBitmapImage(Bank.GetImage());
        }

        protected void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem item) OnMenuEvent(Bank, item.Tag.ToString());
        }

        private Brush ToBrush(System.Drawing.Brush brush)
        {
            // Only solid drawing brushes carry over, with their alpha; any other brush kind shows
            // as transparent.
            return brush is SolidBrush solid
                ? new SolidColorBrush(Color.FromArgb(solid.Color.A, solid.Color.R, solid.Color.G, solid.Color.B))
                : Brushes.Transparent;
        }

        public void LangUpdate()
        {
            MeuClear.Header = Lang.ToI18N(MeuClear.Tag.ToString());
            MeuPaste.Header = Lang.ToI18N(MeuPaste.Tag.ToString());
            MeuCopy.Header = Lang.ToI18N(MeuCopy.Tag.ToString());
        }
    }
}
