/*
 * Edits the mute settings of one GsArea against the input-pin functions stored in a GsFlash. Init
 * stores the flash and the area and calls LoadGsIo, which lists only the input pairs whose
 * function matches the area's output. The check box, the three combo boxes and LoadGsIo all write
 * straight into that same GsArea, and LoadGsIo runs again after each check-box click to refresh
 * the view. LoadGsIo and CBox_OnClick read flashBin and areaObj without null checks, so they need
 * Init to have run. Only the combo-box handler tests for a null area, which keeps the
 * constructor's first selections from writing anything.
 */
namespace SafetyDesigner.BinObj.Gs.Folder
{
    public class UsrMute : global::System.Windows.Controls.UserControl, global::SafetyDesigner.Public.Interface.ILangUpdate, global::System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Backing dependency property of Title.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty TitleProperty = global::System.Windows.DependencyProperty.Register("Title", typeof(string), typeof(global::SafetyDesigner.BinObj.Gs.Folder.UsrMute));

        /// <summary>
        /// Backing dependency property of Text, registered with type int.
        /// </summary>
        public static readonly global::System.Windows.DependencyProperty TextProperty = global::System.Windows.DependencyProperty.Register("Text", typeof(int), typeof(global::SafetyDesigner.BinObj.Gs.Folder.UsrMute));

        private global::SafetyLib.BinObj.Gs.GsFlash flashBin;

        private global::SafetyLib.BinObj.Gs.GsArea areaObj;

        /// <summary>
        /// Twelve inputs in order; neighbouring entries form the pairs that LoadGsIo offers, so the
        /// last pair is IN11P with IN12P.
        /// </summary>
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

        /// <summary>
        /// Interval choices in seconds, as their labels show; the handler writes the chosen Value
        /// unchanged to MuteInterval.
        /// </summary>
        private readonly global::SafetyDesigner.Public.UsrValue[] interval = new global::SafetyDesigner.Public.UsrValue[]
        {
            new global::SafetyDesigner.Public.UsrValue(1, "{0} s"),
            new global::SafetyDesigner.Public.UsrValue(3, "{0} s"),
            new global::SafetyDesigner.Public.UsrValue(5, "{0} s"),
            new global::SafetyDesigner.Public.UsrValue(10, "{0} s")
        };

        /// <summary>
        /// Minute choices; the handler stores Value × 60, so 20 gives 1200 and the 255 entry gives
        /// 15300. The unit text is translated once, when the control is built, and LangUpdate does
        /// not rebuild these labels.
        /// </summary>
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
            foreach (global::SafetyDesigner.Public.UsrValue item in this.interval)
            {
                this.muteInterval.Items.Add(item);
            }
            foreach (global::SafetyDesigner.Public.UsrValue item in this.time)
            {
                this.muteTime.Items.Add(item);
            }
            // These first selections fire the selection handler before Init, while areaObj is
            // still null, so nothing is written.
            this.muteInterval.SelectedIndex = (this.muteTime.SelectedIndex = 0);
            this.LangUpdate();
        }

        public void Init(global::SafetyLib.BinObj.Gs.GsFlash flash, global::SafetyLib.BinObj.Gs.GsArea area)
        {
            this.flashBin = flash;
            this.areaObj = area;
            this.LoadGsIo();
        }

        /// <summary>
        /// Returns true when at least one input pair matches the area's mute function; otherwise it
        /// forces mute off in the area and returns false.
        /// </summary>
        public bool LoadGsIo()
        {
            this.cmBox.Items.Clear();
            // The pin list is disabled on every load, so the user sees the matching pair but
            // cannot pick another one.
            this.cmBox.IsEnabled = false;
            this.grdMute.Visibility = global::System.Windows.Visibility.Hidden;
            // Eleven pairs are checked, i from 0 to 10, reading Ios[16] to Ios[26]; for example, i
            // = 2 reads Ios[18] and pairs IN3P with IN4P.
            for (int i = 0; i < this.inArray.Length - 1; i++)
            {
                global::SafetyLib.BinObj.Base.GsIo function = this.flashBin.Ios[i + 16].Function;
                global::SafetyDesigner.BinObj.Gs.Folder.Pin item = new global::SafetyDesigner.BinObj.Gs.Folder.Pin(function, this.inArray[i], this.inArray[i + 1]);
                // An area on BSSI112 looks for MUTE1I1 pins, and an area on any other output looks
                // for MUTE2I1.
                global::SafetyLib.BinObj.Base.GsIo gsIo = (this.areaObj.OutputPinA == global::SafetyLib.BinObj.Base.GsOutput.BSSI112) ? global::SafetyLib.BinObj.Base.GsIo.MUTE1I1 : global::SafetyLib.BinObj.Base.GsIo.MUTE2I1;
                switch (function)
                {
                    case global::SafetyLib.BinObj.Base.GsIo.MUTE1I1:
                    case global::SafetyLib.BinObj.Base.GsIo.MUTE2I1:
                        if (gsIo == function)
                        {
                            this.cmBox.Items.Add(item);
                            // Each match sets the selection back to the first item.
                            this.cmBox.SelectedIndex = 0;
                        }
                        break;
                }
            }
            if (this.cmBox.Items.Count > 0)
            {
                // Both selections are cleared first so that the -1 checks below can tell whether
                // the stored value was found; a cleared selection holds no UsrValue, so the
                // handler writes nothing for it.
                this.muteInterval.SelectedIndex = (this.muteTime.SelectedIndex = -1);
                foreach (global::SafetyDesigner.Public.UsrValue usrValue in this.interval)
                {
                    if (usrValue.Value == this.areaObj.MuteInterval)
                    {
                        // Setting the selection fires the handler, which writes the same value
                        // back to the area.
                        this.muteInterval.SelectedItem = usrValue;
                    }
                }
                if (this.muteInterval.SelectedIndex == -1)
                {
                    // A stored interval that is not in the list falls back to the first entry, and
                    // the handler then writes 1 to MuteInterval.
                    this.muteInterval.SelectedIndex = 0;
                }
                foreach (global::SafetyDesigner.Public.UsrValue usrValue in this.time)
                {
                    // The stored time is compared in minutes; for example, a stored 600 matches
                    // the 10 min entry.
                    if (usrValue.Value == this.areaObj.MaxMuteTime / 60)
                    {
                        this.muteTime.SelectedItem = usrValue;
                    }
                }
                if (this.muteTime.SelectedIndex == -1)
                {
                    // The same fallback applies here: an unmatched time selects 1 min, and the
                    // handler writes 60 to MaxMuteTime.
                    this.muteTime.SelectedIndex = 0;
                }
                this.cBox.IsChecked = this.areaObj.MuteOnOff == global::SafetyLib.BinObj.Base.Option.ON;
                // The interval and time grid is visible only while mute is on.
                this.grdMute.Visibility = ((this.areaObj.MuteOnOff == global::SafetyLib.BinObj.Base.Option.ON) ? global::System.Windows.Visibility.Visible : global::System.Windows.Visibility.Hidden);
                return true;
            }
            else
            {
                this.cBox.IsChecked = false;
                // With no matching pair, mute cannot stay on, so it is switched off in the area
                // itself.
                this.areaObj.MuteOnOff = global::SafetyLib.BinObj.Base.Option.OFF;
                return false;
            }
        }

        private void CBox_OnClick(object sender, global::System.Windows.RoutedEventArgs e)
        {
            // The pin pair is copied into the area whenever a pair is listed, whether mute was
            // switched on or off.
            this.areaObj.MuteOnOff = this.cBox.IsChecked == true ? global::SafetyLib.BinObj.Base.Option.ON : global::SafetyLib.BinObj.Base.Option.OFF;
            if (this.cmBox.SelectedItem is global::SafetyDesigner.BinObj.Gs.Folder.Pin pin)
            {
                this.areaObj.MutePin1 = pin.PinA;
                this.areaObj.MutePin2 = pin.PinB;
            }
            // Reloading refreshes the grid's visibility, and if no pair matches, it forces the
            // check box back off.
            this.LoadGsIo();
        }

        private void CmBox_OnSelectionChanged(object sender, global::System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // This handler serves all three combo boxes; the sender's Name decides which field is
            // written.
            if (this.areaObj != null)
            {
                // The items of cmBox are Pin objects, not UsrValue, so changes in that box write
                // nothing here.
                if (sender is global::System.Windows.Controls.ComboBox comboBox && comboBox.SelectedItem is global::SafetyDesigner.Public.UsrValue usrValue)
                {
                    string name = comboBox.Name;
                    if (name != null)
                    {
                        if (!(name == "muteInterval"))
                        {
                            if (name == "muteTime")
                            {
                                // Minutes are stored as seconds; for example, 5 becomes 300.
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
            if (!this._contentLoaded)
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
            // Id 2 attaches the click handler to the check box, and ids 3, 6 and 8 attach the same
            // selection handler to the three combo boxes.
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
                // Any other id only marks the content as loaded.
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
