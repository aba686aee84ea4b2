/*
 * The button handler checks its inputs locally, hashes both passwords, sends them in one request
 * and reads the reply's Code and ErrMsg; only a Code of 200 closes the window. LangUpdate runs at
 * construction, so the labels start out translated.
 */
using System;
using System.Text;
using System.Windows;
using LiDarHelper.Public.Function;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;
using SafetyLib.Public;

namespace SafetyDesigner.BinObj.Gs.Folder
{
    /// <summary>
    /// Changes the current sensor's password over HTTP. Both passwords are sent as MD5 hashes;
    /// errors, the sensor's included, are shown in a message box and the window stays open.
    /// </summary>
    public partial class FrmChangePassword : Window, ILangUpdate
    {
        public FrmChangePassword()
        {
            InitializeComponent();
            LangUpdate();
        }

        private void OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both checks run before any hashing or request, so a missing sensor address or a
                // mismatched repeat never reaches the network.
                if (Model.CurrentLiDar == null || string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    throw new Exception(Lang.ToI18N("Current LiDar is NULL."));
                if (pRepeat.Password != pNew.Password)
                    throw new Exception(Lang.ToI18N("Your confirmed password and new password do not match."));

                // Each password is UTF-8 encoded before hashing, so the sensor gets the hash of
                // those bytes.
                var old = IrCommon.GetMd5(Encoding.UTF8.GetBytes(pOld.Password));
                var pw = IrCommon.GetMd5(Encoding.UTF8.GetBytes(pNew.Password));
                var reply = IrCommon.GetStringFromUrl(
                    "http://" + Model.CurrentLiDar.IP + "/ChangePassword?old=" + old + "&new=" + pw, true, 30);
                // The reply text is parsed into a Pwd; any Code other than 200 becomes an
                // exception carrying the sensor's ErrMsg.
                var pwd = IrConvertFormat.Read<Pwd>(Encoding.UTF8.GetBytes(reply));
                if (pwd.Code != 200) throw new Exception(pwd.ErrMsg);

                // On success the sensor's ErrMsg is passed through translation and shown as the
                // success text.
                MessageBox.Show(Lang.ToI18N(pwd.ErrMsg), Lang.ToI18N("Success"), MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Lang.ToI18N("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        public void LangUpdate()
        {
            // One translated string serves as both the button text and the window title.
            btnChange.Content = Title = Lang.ToI18N("ChangePassword");
            labOld.Content = Lang.ToI18N("Old Password");
            labNew.Content = Lang.ToI18N("New Password");
            labRep.Content = Lang.ToI18N("Repeat Password");
        }
    }
}
