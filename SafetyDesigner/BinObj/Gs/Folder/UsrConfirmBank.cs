/*
 * Summarises the mute settings of up to two areas of a bank for confirmation. The constructor that
 * takes a bank fills row 1 from a GsArea whose OutputPinA is BSSI112 and row 2 from one on
 * BSSI122, then shows the bank's image. Areas on any other output are skipped, and a bank that is
 * not a GsBank gets only its header. Labels that no area fills keep whatever the markup gives
 * them.
 */
using System.Linq;
using LiDarHelper.Public.Function;

namespace SafetyDesigner.BinObj.Gs.Folder
{
    public class UsrConfirmBank : global::System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector
    {
        internal global::System.Windows.Controls.GroupBox BoxName;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel minLen1;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel sampleFrame1;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel status1;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel mutePin1;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel interval1;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel maxTime1;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel minLen2;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel sampleFrame2;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel status2;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel mutePin2;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel interval2;

        internal global::SafetyDesigner.ItemGrid.Items.UsrLabel maxTime2;

        internal global::System.Windows.Controls.Image Img;

        /// <summary>
        /// Set once the markup is loaded, so InitializeComponent loads it at most once.
        /// </summary>
        private bool _contentLoaded;

        public UsrConfirmBank()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor runs first, so the labels exist before they are filled.
        /// </summary>
        public UsrConfirmBank(global::SafetyLib.BinObj.Base.BankObj bank, int id) : this()
        {
            // The header shows the id that was passed in; for example, id 3 gives "Area ID:3".
            this.BoxName.Header = string.Format("Area ID:{0}", id);
            if (bank is global::SafetyLib.BinObj.Gs.GsBank gsBank)
            {
                // OfType skips any entry of Areas that is not a GsArea.
                foreach (global::SafetyLib.BinObj.Gs.GsArea gsArea in gsBank.Areas.OfType<global::SafetyLib.BinObj.Gs.GsArea>())
                {
                    // If two areas share one of these outputs, the later one in Areas overwrites
                    // the row filled by the earlier one.
                    if (gsArea.OutputPinA == global::SafetyLib.BinObj.Base.GsOutput.BSSI112 || gsArea.OutputPinA == global::SafetyLib.BinObj.Base.GsOutput.BSSI122)
                    {
                        string minLen = gsArea.MinLen.ToString();
                        string sampleFrame = gsArea.SampleFrame.ToString();
                        // With mute off, the status, pin, interval and time labels all show "--";
                        // the minimum length and the sample frame are shown either way.
                        bool muteOn = gsArea.MuteOnOff == global::SafetyLib.BinObj.Base.Option.ON;
                        // The pin text is a fixed string and is not read from the area.
                        string mutePin = muteOn ? "IN3P & IN4P" : "--";
                        string interval = muteOn ? gsArea.MuteInterval.ToString() : "--";
                        // Interval and maximum mute time are shown as the raw stored numbers,
                        // without units.
                        string maxTime = muteOn ? gsArea.MaxMuteTime.ToString() : "--";
                        global::SafetyLib.BinObj.Base.GsOutput outputPinA = gsArea.OutputPinA;
                        // BSSI112 fills the row-1 labels in the else branch, and BSSI122 fills the
                        // row-2 labels here.
                        if (outputPinA != global::SafetyLib.BinObj.Base.GsOutput.BSSI112)
                        {
                            if (outputPinA == global::SafetyLib.BinObj.Base.GsOutput.BSSI122)
                            {
                                this.minLen2.Text = minLen;
                                this.sampleFrame2.Text = sampleFrame;
                                this.status2.Text = (muteOn ? "启用" : "--");
                                this.mutePin2.Text = mutePin;
                                this.interval2.Text = interval;
                                this.maxTime2.Text = maxTime;
                            }
                        }
                        else
                        {
                            this.minLen1.Text = minLen;
                            this.sampleFrame1.Text = sampleFrame;
                            this.status1.Text = (muteOn ? "启用" : "--");
                            this.mutePin1.Text = mutePin;
                            this.interval1.Text = interval;
                            this.maxTime1.Text = maxTime;
                        }
                    }
                }
                // The image is set once, after the loop, and only for a GsBank.
                this.Img.Source = bank.GetImage().BitmapToBitmapImage();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                global::System.Uri resourceLocator = new global::System.Uri("/SafetyConfigTool;component/binobj/gs/folder/usrconfirmbank.xaml", global::System.UriKind.Relative);
                global::System.Windows.Application.LoadComponent(this, resourceLocator);
            }
        }

        /// <summary>
        /// Creates a delegate bound to this instance for one of its methods, found by handler name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal global::System.Delegate _CreateDelegate(global::System.Type delegateType, string handler)
        {
            return global::System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            // Ids 1 to 14 bind the group box, the six row-1 labels, the six row-2 labels and the
            // image, in that order; no handlers are attached.
            switch (connectionId)
            {
                case 1:
                    {
                        this.BoxName = (global::System.Windows.Controls.GroupBox)target;
                        break;
                    }

                case 2:
                    {
                        this.minLen1 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 3:
                    {
                        this.sampleFrame1 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 4:
                    {
                        this.status1 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 5:
                    {
                        this.mutePin1 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 6:
                    {
                        this.interval1 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 7:
                    {
                        this.maxTime1 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 8:
                    {
                        this.minLen2 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 9:
                    {
                        this.sampleFrame2 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 10:
                    {
                        this.status2 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 11:
                    {
                        this.mutePin2 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 12:
                    {
                        this.interval2 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 13:
                    {
                        this.maxTime2 = (global::SafetyDesigner.ItemGrid.Items.UsrLabel)target;
                        break;
                    }

                case 14:
                    {
                        this.Img = (global::System.Windows.Controls.Image)target;
                        break;
                    }

                default:
                    {
                        this._contentLoaded = true;
                        break;
                    }
            }
        }
    }
}
