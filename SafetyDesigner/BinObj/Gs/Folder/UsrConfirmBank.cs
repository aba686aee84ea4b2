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

        private bool _contentLoaded;

        public UsrConfirmBank()
        {
            this.InitializeComponent();
        }

        public UsrConfirmBank(global::SafetyLib.BinObj.Base.BankObj bank, int id) : this()
        {
            this.BoxName.Header = string.Format("Area ID:{0}", id);
            global::SafetyLib.BinObj.Gs.GsBank gsBank = bank as global::SafetyLib.BinObj.Gs.GsBank;
            bool flag = gsBank != null;
            if (flag)
            {
                global::System.Collections.Generic.IEnumerable<global::SafetyLib.BinObj.Gs.GsArea> enumerable = gsBank.Areas.OfType<global::SafetyLib.BinObj.Gs.GsArea>();
                foreach (global::SafetyLib.BinObj.Gs.GsArea gsArea in enumerable)
                {
                    bool flag2 = gsArea.OutputPinA == global::SafetyLib.BinObj.Base.GsOutput.BSSI112 || gsArea.OutputPinA == global::SafetyLib.BinObj.Base.GsOutput.BSSI122;
                    if (flag2)
                    {
                        string s = gsArea.MinLen.ToString();
                        string s2 = gsArea.SampleFrame.ToString();
                        bool flag3 = gsArea.MuteOnOff == global::SafetyLib.BinObj.Base.Option.ON;
                        string text = flag3 ? "IN3P & IN4P" : "--";
                        string text2 = flag3 ? gsArea.MuteInterval.ToString() : "--";
                        string text3 = flag3 ? gsArea.MaxMuteTime.ToString() : "--";
                        global::SafetyLib.BinObj.Base.GsOutput outputPinA = gsArea.OutputPinA;
                        if (outputPinA != global::SafetyLib.BinObj.Base.GsOutput.BSSI112)
                        {
                            if (outputPinA == global::SafetyLib.BinObj.Base.GsOutput.BSSI122)
                            {
                                this.minLen2.Text = s;
                                this.sampleFrame2.Text = s2;
                                this.status2.Text = (flag3 ? "启用" : "--");
                                this.mutePin2.Text = text;
                                this.interval2.Text = text2;
                                this.maxTime2.Text = text3;
                            }
                        }
                        else
                        {
                            this.minLen1.Text = s;
                            this.sampleFrame1.Text = s2;
                            this.status1.Text = (flag3 ? "启用" : "--");
                            this.mutePin1.Text = text;
                            this.interval1.Text = text2;
                            this.maxTime1.Text = text3;
                        }
                    }
                }
                this.Img.Source = bank.GetImage().BitmapToBitmapImage();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            bool contentLoaded = this._contentLoaded;
            if (!contentLoaded)
            {
                this._contentLoaded = true;
                global::System.Uri resourceLocator = new global::System.Uri("/SafetyConfigTool;component/binobj/gs/folder/usrconfirmbank.xaml", global::System.UriKind.Relative);
                global::System.Windows.Application.LoadComponent(this, resourceLocator);
            }
        }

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
