/*
 * Resets the current sensor's password in two HTTP steps. When the window loads, it requests a
 * reset key and shows it in pKey; the button then sends the typed verify code with an MD5 hash of
 * the new password. Both steps first require a sensor with a non-empty IP. Every failure, local or
 * reported by the sensor, is shown in an error box and the window stays open. Connect binds the
 * loaded markup's named elements to the fields and attaches OnLoaded and OnClick, so neither
 * handler can run before InitializeComponent has loaded the markup.
 */
namespace SafetyDesigner.BinObj.Gs.Folder
{
    public class FrmPasswordReset : global::System.Windows.Window, global::SafetyDesigner.Public.Interface.ILangUpdate, global::System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Shows the reset key fetched in OnLoaded, or the sensor's error text when that request is
        /// refused.
        /// </summary>
        internal global::System.Windows.Controls.TextBox pKey;

        internal global::System.Windows.Controls.Label labVerify;

        internal global::System.Windows.Controls.TextBox txtVerify;

        internal global::System.Windows.Controls.Label labNew;

        internal global::System.Windows.Controls.PasswordBox pNew;

        internal global::System.Windows.Controls.Label labRep;

        internal global::System.Windows.Controls.PasswordBox pRepeat;

        internal global::System.Windows.Controls.Button btnReset;

        /// <summary>
        /// Set once the markup is loaded, so InitializeComponent loads it at most once.
        /// </summary>
        private bool _contentLoaded;

        public FrmPasswordReset()
        {
            this.InitializeComponent();
        }

        private void OnLoaded(object sender, global::System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Texts are translated first, so the labels read correctly even when the checks or
                // the request below fail.
                this.LangUpdate();
                // A missing sensor and a sensor with an empty IP raise the same message.
                if (global::SafetyDesigner.Public.Model.CurrentLiDar == null)
                {
                    throw new global::System.Exception(global::SafetyDesigner.I18n.Lang.ToI18N("Current LiDar is NULL."));
                }
                if (string.IsNullOrEmpty(global::SafetyDesigner.Public.Model.CurrentLiDar.IP))
                {
                    throw new global::System.Exception(global::SafetyDesigner.I18n.Lang.ToI18N("Current LiDar is NULL."));
                }
                // The request asks with user=0, and the reply body is parsed into a ResetPwd.
                string stringFromUrl = global::LiDarHelper.Public.Function.IrCommon.GetStringFromUrl("http://" + global::SafetyDesigner.Public.Model.CurrentLiDar.IP + "/ResetPwdRequest?user=0", true, 30);
                global::SafetyLib.Public.ResetPwd resetPwd = global::LiDarHelper.Public.Function.IrConvertFormat.Read<global::SafetyLib.Public.ResetPwd>(global::System.Text.Encoding.UTF8.GetBytes(stringFromUrl));
                // On Code 200 the box shows ResetPwd.ToString; any other code puts the sensor's
                // ErrMsg in the same box, and no error box appears.
                this.pKey.Text = ((resetPwd.Code == 200) ? resetPwd.ToString() : resetPwd.ErrMsg);
            }
            catch (global::System.Exception ex)
            {
                global::System.Windows.MessageBox.Show(ex.Message, global::SafetyDesigner.I18n.Lang.ToI18N("Error"), global::System.Windows.MessageBoxButton.OK, global::System.Windows.MessageBoxImage.Hand);
            }
        }

        private void OnClick(object sender, global::System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (global::SafetyDesigner.Public.Model.CurrentLiDar == null)
                {
                    throw new global::System.Exception(global::SafetyDesigner.I18n.Lang.ToI18N("Current LiDar is NULL."));
                }
                if (string.IsNullOrEmpty(global::SafetyDesigner.Public.Model.CurrentLiDar.IP))
                {
                    throw new global::System.Exception(global::SafetyDesigner.I18n.Lang.ToI18N("Current LiDar is NULL."));
                }
                // The repeat check comes before any request, so a mismatch reaches the error box
                // through the else branch without contacting the sensor.
                if (this.pRepeat.Password == this.pNew.Password)
                {
                    // The verify code is upper-cased and trimmed, so " ab12 " is sent as "AB12".
                    string verify = this.txtVerify.Text.ToUpper().Trim();
                    // Only the new password is hashed; the verify code goes into the query as
                    // normalized above.
                    string newPasswordMd5 = global::LiDarHelper.Public.Function.IrCommon.GetMd5(global::System.Text.Encoding.UTF8.GetBytes(this.pNew.Password));
                    string stringFromUrl = global::LiDarHelper.Public.Function.IrCommon.GetStringFromUrl(string.Concat(new string[]
                    {
                        "http://",
                        global::SafetyDesigner.Public.Model.CurrentLiDar.IP,
                        "/ResetPassword?verify=",
                        verify,
                        "&new=",
                        newPasswordMd5
                    }), true, 30);
                    global::SafetyLib.Public.Pwd pwd = global::LiDarHelper.Public.Function.IrConvertFormat.Read<global::SafetyLib.Public.Pwd>(global::System.Text.Encoding.UTF8.GetBytes(stringFromUrl));
                    // A non-200 reply becomes an exception with the sensor's ErrMsg, which the
                    // catch below shows.
                    if (pwd.Code != 200)
                    {
                        throw new global::System.Exception(pwd.ErrMsg);
                    }
                    // On success the sensor's ErrMsg is translated and shown as the message, and
                    // then the window closes.
                    global::System.Windows.MessageBox.Show(global::SafetyDesigner.I18n.Lang.ToI18N(pwd.ErrMsg), global::SafetyDesigner.I18n.Lang.ToI18N("Success"), global::System.Windows.MessageBoxButton.OK, global::System.Windows.MessageBoxImage.Asterisk);
                    base.Close();
                }
                else
                {
                    throw new global::System.Exception(global::SafetyDesigner.I18n.Lang.ToI18N("Your confirmed password and new password do not match."));
                }
            }
            catch (global::System.Exception ex)
            {
                global::System.Windows.MessageBox.Show(ex.Message, global::SafetyDesigner.I18n.Lang.ToI18N("Error"), global::System.Windows.MessageBoxButton.OK, global::System.Windows.MessageBoxImage.Hand);
            }
        }

        public void LangUpdate()
        {
            // One translated string serves as both the button text and the window title.
            this.btnReset.Content = (base.Title = global::SafetyDesigner.I18n.Lang.ToI18N("ResetPassword"));
            this.labVerify.Content = global::SafetyDesigner.I18n.Lang.ToI18N("Verify");
            this.labNew.Content = global::SafetyDesigner.I18n.Lang.ToI18N("New Password");
            this.labRep.Content = global::SafetyDesigner.I18n.Lang.ToI18N("Repeat Password");
        }

        /// <summary>
        /// Loads the window's markup from the assembly resource on the first call only; later calls
        /// do nothing.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                global::System.Uri resourceLocator = new global::System.Uri("/SafetyConfigTool;component/binobj/gs/folder/frmpasswordreset.xaml", global::System.UriKind.Relative);
                global::System.Windows.Application.LoadComponent(this, resourceLocator);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            // Each connection id maps one named markup element to its field; ids 1 and 9 also
            // attach the Loaded and Click handlers.
            switch (connectionId)
            {
                case 1:
                    {
                        ((global::SafetyDesigner.BinObj.Gs.Folder.FrmPasswordReset)(target)).Loaded += new global::System.Windows.RoutedEventHandler(this.OnLoaded);
                        break;
                    }

                case 2:
                    {
                        this.pKey = (global::System.Windows.Controls.TextBox)target;
                        break;
                    }

                case 3:
                    {
                        this.labVerify = (global::System.Windows.Controls.Label)target;
                        break;
                    }

                case 4:
                    {
                        this.txtVerify = (global::System.Windows.Controls.TextBox)target;
                        break;
                    }

                case 5:
                    {
                        this.labNew = (global::System.Windows.Controls.Label)target;
                        break;
                    }

                case 6:
                    {
                        this.pNew = (global::System.Windows.Controls.PasswordBox)target;
                        break;
                    }

                case 7:
                    {
                        this.labRep = (global::System.Windows.Controls.Label)target;
                        break;
                    }

                case 8:
                    {
                        this.pRepeat = (global::System.Windows.Controls.PasswordBox)target;
                        break;
                    }

                case 9:
                    {
                        this.btnReset = (global::System.Windows.Controls.Button)target;
                        this.btnReset.Click += new global::System.Windows.RoutedEventHandler(this.OnClick);
                        break;
                    }

                // Any other id only marks the content as loaded.
                default:
                    {
                        this._contentLoaded = true;
                        break;
                    }
            }
        }
    }
}
