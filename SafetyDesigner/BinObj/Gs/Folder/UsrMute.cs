namespace SafetyDesigner.BinObj.Gs.Folder
{
    public class UsrMute : global::System.Windows.Controls.UserControl, global::SafetyDesigner.Public.Interface.ILangUpdate, global::System.Windows.Markup.IComponentConnector
    {
        public static readonly global::System.Windows.DependencyProperty TitleProperty = global::System.Windows.DependencyProperty.Register("Title", typeof(string), typeof(global::SafetyDesigner.BinObj.Gs.Folder.UsrMute));

        public static readonly global::System.Windows.DependencyProperty TextProperty = global::System.Windows.DependencyProperty.Register("Text", typeof(int), typeof(global::SafetyDesigner.BinObj.Gs.Folder.UsrMute));

        private global::SafetyLib.BinObj.Gs.GsFlash flashBin;

        private global::SafetyLib.BinObj.Gs.GsArea areaObj;

        private readonly global::SafetyLib.BinObj.Base.SafeInput[] inArray = new global::SafetyLib.BinObj.Base.SafeInput[]
        {
            global::SafetyLib.BinObj.Base.SafeInput.IN1P,
            global::SafetyLib.BinObj.Base.SafeInput.IN2P,
            global::SafetyLib.BinObj.Base.SafeInput.IN3P,
            global::SafetyLib.BinObj.Base.SafeInput.IN4P,
            global::SafetyLib.BinObj.Base.SafeInput.IN5P,
            global::SafetyLib.BinObj.Base.SafeInput.IN6P,
            global::SafetyLib.BinObj.Base.SafeInput.IN7P,
            global::SafetyLib.BinObj.Base.SafeInput.IN8P,
            global::SafetyLib.BinObj.Base.SafeInput.IN9P,
            global::SafetyLib.BinObj.Base.SafeInput.IN10P,
            global::SafetyLib.BinObj.Base.SafeInput.IN11P,
            global::SafetyLib.BinObj.Base.SafeInput.IN12P
        };

        private readonly global::SafetyDesigner.Public.UsrValue[] interval = new global::SafetyDesigner.Public.UsrValue[]
        {
            new global::SafetyDesigner.Public.UsrValue(1, "{0} s"),
            new global::SafetyDesigner.Public.UsrValue(3, "{0} s"),
            new global::SafetyDesigner.Public.UsrValue(5, "{0} s"),
            new global::SafetyDesigner.Public.UsrValue(10, "{0} s")
        };

        private readonly global::SafetyDesigner.Public.UsrValue[] time = new global::SafetyDesigner.Public.UsrValue[]
        {
            new global::SafetyDesigner.Public.UsrValue(1, "{0}" + global::SafetyDesigner.I18n.Lang.ToI18N("min.")),
            new global::SafetyDesigner.Public.UsrValue(5, "{0}" + global::SafetyDesigner.I18n.Lang.ToI18N("min.")),
            new global::SafetyDesigner.Public.UsrValue(10, "{0}" + global::SafetyDesigner.I18n.Lang.ToI18N("min.")),
            new global::SafetyDesigner.Public.UsrValue(20, "{0}" + global::SafetyDesigner.I18n.Lang.ToI18N("min.")),
            new global::SafetyDesigner.Public.UsrValue(30, "{0}" + global::SafetyDesigner.I18n.Lang.ToI18N("min.")),
            new global::SafetyDesigner.Public.UsrValue(255, "∞")
        };

        internal global::SafetyDesigner.BinObj.Gs.Folder.UsrMute usrMute;

        internal global::System.Windows.Controls.CheckBox cBox;

        internal global::System.Windows.Controls.ComboBox cmBox;

        internal global::System.Windows.Controls.Grid grdMute;

        internal global::System.Windows.Controls.Label labInterval;

        internal global::System.Windows.Controls.ComboBox muteInterval;

        internal global::System.Windows.Controls.Label labTime;

        internal global::System.Windows.Controls.ComboBox muteTime;

        private bool _contentLoaded;

        public string Title
        {
            get
            {
                return (string)this.GetValue(global::SafetyDesigner.BinObj.Gs.Folder.UsrMute.TitleProperty);
            }
            set
            {
                this.SetValue(global::SafetyDesigner.BinObj.Gs.Folder.UsrMute.TitleProperty, value);
            }
        }

        public int Text
        {
            get
            {
                return (int)this.GetValue(global::SafetyDesigner.BinObj.Gs.Folder.UsrMute.TextProperty);
            }
            set
            {
                this.SetValue(global::SafetyDesigner.BinObj.Gs.Folder.UsrMute.TextProperty, value);
            }
        }

        public UsrMute()
        {
            this.InitializeComponent();
            global::SafetyDesigner.Public.UsrValue[] array = this.interval;
            for (int i = 0; i < array.Length; i++)
            {
                global::SafetyDesigner.Public.UsrValue item = array[i];
                this.muteInterval.Items.Add(item);
            }
            foreach (global::SafetyDesigner.Public.UsrValue item2 in this.time)
            {
                this.muteTime.Items.Add(item2);
            }
            this.muteInterval.SelectedIndex = (this.muteTime.SelectedIndex = 0);
            this.LangUpdate();
        }

        public void Init(global::SafetyLib.BinObj.Gs.GsFlash flash, global::SafetyLib.BinObj.Gs.GsArea area)
        {
            this.flashBin = flash;
            this.areaObj = area;
            this.LoadGsIo();
        }

        public bool LoadGsIo()
        {
            this.cmBox.Items.Clear();
            this.cmBox.IsEnabled = false;
            this.grdMute.Visibility = global::System.Windows.Visibility.Hidden;
            for (int i = 0; i < this.inArray.Length - 1; i++)
            {
                global::SafetyLib.BinObj.Base.GsIo function = this.flashBin.Ios[i + 16].Function;
                global::SafetyDesigner.BinObj.Gs.Folder.Pin item = new global::SafetyDesigner.BinObj.Gs.Folder.Pin(function, this.inArray[i], this.inArray[i + 1]);
                global::SafetyLib.BinObj.Base.GsIo gsIo = (this.areaObj.OutputPinA == global::SafetyLib.BinObj.Base.GsOutput.BSSI112) ? global::SafetyLib.BinObj.Base.GsIo.MUTE1I1 : global::SafetyLib.BinObj.Base.GsIo.MUTE2I1;
                switch (function)
                {
                    case global::SafetyLib.BinObj.Base.GsIo.MUTE1I1:
                    case global::SafetyLib.BinObj.Base.GsIo.MUTE2I1:
                        bool flag = gsIo == function;
                        if (flag)
                        {
                            this.cmBox.Items.Add(item);
                            this.cmBox.SelectedIndex = 0;
                        }
                        break;
                }
            }
            bool flag2 = this.cmBox.Items.Count > 0;
            bool result;
            if (flag2)
            {
                this.muteInterval.SelectedIndex = (this.muteTime.SelectedIndex = -1);
                foreach (global::SafetyDesigner.Public.UsrValue usrValue in this.interval)
                {
                    bool flag3 = usrValue.Value == (int)this.areaObj.MuteInterval;
                    if (flag3)
                    {
                        this.muteInterval.SelectedItem = usrValue;
                    }
                }
                bool flag4 = this.muteInterval.SelectedIndex == -1;
                if (flag4)
                {
                    this.muteInterval.SelectedIndex = 0;
                }
                foreach (global::SafetyDesigner.Public.UsrValue usrValue2 in this.time)
                {
                    bool flag5 = usrValue2.Value == (int)(this.areaObj.MaxMuteTime / 60);
                    if (flag5)
                    {
                        this.muteTime.SelectedItem = usrValue2;
                    }
                }
                bool flag6 = this.muteTime.SelectedIndex == -1;
                if (flag6)
                {
                    this.muteTime.SelectedIndex = 0;
                }
                this.cBox.IsChecked = new global::System.Nullable<bool>(this.areaObj.MuteOnOff == global::SafetyLib.BinObj.Base.Option.ON);
                this.grdMute.Visibility = ((this.areaObj.MuteOnOff == global::SafetyLib.BinObj.Base.Option.ON) ? global::System.Windows.Visibility.Visible : global::System.Windows.Visibility.Hidden);
                result = true;
            }
            else
            {
                this.cBox.IsChecked = new global::System.Nullable<bool>(false);
                this.areaObj.MuteOnOff = global::SafetyLib.BinObj.Base.Option.OFF;
                result = false;
            }
            return result;
        }

        private void CBox_OnClick(object sender, global::System.Windows.RoutedEventArgs e)
        {
            global::SafetyLib.BinObj.Gs.GsArea gsArea = this.areaObj;
            global::SafetyLib.BinObj.Base.Option muteOnOff;
            bool? isChecked = this.cBox.IsChecked;
            bool flag = true;
            muteOnOff = ((isChecked.GetValueOrDefault() == flag & isChecked != null) ? global::SafetyLib.BinObj.Base.Option.ON : global::SafetyLib.BinObj.Base.Option.OFF);
            gsArea.MuteOnOff = muteOnOff;
            object selectedItem = this.cmBox.SelectedItem;
            bool flag2 = selectedItem is global::SafetyDesigner.BinObj.Gs.Folder.Pin;
            if (flag2)
            {
                global::SafetyDesigner.BinObj.Gs.Folder.Pin pin = (global::SafetyDesigner.BinObj.Gs.Folder.Pin)selectedItem;
                this.areaObj.MutePin1 = pin.PinA;
                this.areaObj.MutePin2 = pin.PinB;
            }
            this.LoadGsIo();
        }

        private void CmBox_OnSelectionChanged(object sender, global::System.Windows.Controls.SelectionChangedEventArgs e)
        {
            bool flag = this.areaObj == null;
            if (!flag)
            {
                global::System.Windows.Controls.ComboBox comboBox = sender as global::System.Windows.Controls.ComboBox;
                bool flag2 = comboBox != null && comboBox.SelectedItem is global::SafetyDesigner.Public.UsrValue;
                if (flag2)
                {
                    global::SafetyDesigner.Public.UsrValue usrValue = (global::SafetyDesigner.Public.UsrValue)comboBox.SelectedItem;
                    string name = comboBox.Name;
                    bool flag3 = name != null;
                    if (flag3)
                    {
                        if (!(name == "muteInterval"))
                        {
                            if (name == "muteTime")
                            {
                                this.areaObj.MaxMuteTime = (ushort)(usrValue.Value * 60);
                            }
                        }
                        else
                        {
                            this.areaObj.MuteInterval = (ushort)usrValue.Value;
                        }
                    }
                }
            }
        }

        public void LangUpdate()
        {
            this.labInterval.Content = global::SafetyDesigner.I18n.Lang.ToI18N("MuteInterval");
            this.labTime.Content = global::SafetyDesigner.I18n.Lang.ToI18N("MaxMuteTime");
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            bool contentLoaded = this._contentLoaded;
            if (!contentLoaded)
            {
                this._contentLoaded = true;
                global::System.Uri resourceLocator = new global::System.Uri("/SafetyConfigTool;component/binobj/gs/folder/usrmute.xaml", global::System.UriKind.Relative);
                global::System.Windows.Application.LoadComponent(this, resourceLocator);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.usrMute = (global::SafetyDesigner.BinObj.Gs.Folder.UsrMute)target;
                    break;
                case 2:
                    this.cBox = (global::System.Windows.Controls.CheckBox)target;
                    this.cBox.Click += new global::System.Windows.RoutedEventHandler(this.CBox_OnClick);
                    break;
                case 3:
                    this.cmBox = (global::System.Windows.Controls.ComboBox)target;
                    this.cmBox.SelectionChanged += new global::System.Windows.Controls.SelectionChangedEventHandler(this.CmBox_OnSelectionChanged);
                    break;
                case 4:
                    this.grdMute = (global::System.Windows.Controls.Grid)target;
                    break;
                case 5:
                    this.labInterval = (global::System.Windows.Controls.Label)target;
                    break;
                case 6:
                    this.muteInterval = (global::System.Windows.Controls.ComboBox)target;
                    this.muteInterval.SelectionChanged += new global::System.Windows.Controls.SelectionChangedEventHandler(this.CmBox_OnSelectionChanged);
                    break;
                case 7:
                    this.labTime = (global::System.Windows.Controls.Label)target;
                    break;
                case 8:
                    this.muteTime = (global::System.Windows.Controls.ComboBox)target;
                    this.muteTime.SelectionChanged += new global::System.Windows.Controls.SelectionChangedEventHandler(this.CmBox_OnSelectionChanged);
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
