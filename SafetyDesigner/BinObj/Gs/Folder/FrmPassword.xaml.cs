using System.Windows;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.Gs.Folder
{
    /// <summary>
    /// Asks for the sensor password. After ShowDialog, Enter tells whether it was confirmed and Pw
    /// holds it; closing the window any other way leaves Enter false.
    /// </summary>
    public partial class FrmPassword : Window, ILangUpdate
    {
        public bool Enter { get; private set; }

        public string Pw { get; private set; }

        public FrmPassword(string title)
        {
            InitializeComponent();
            Title = title;
            LangUpdate();
        }

        private void BtnEnter_OnClick(object sender, RoutedEventArgs e)
        {
            Pw = pPassword.Password;
            Enter = true;
            Close();
        }

        public void LangUpdate()
        {
            labPw.Content = Lang.ToI18N("Password");
            btnEnter.Content = Lang.ToI18N("Confirm");
        }
    }
}
