/*
 * Shows the first page of a wiring PDF as an image, rendering it off the UI thread when the window
 * loads. The default path points to a PDF in the document folder under the application's base
 * directory, and the second constructor replaces it with a file the caller gives. A missing file
 * leaves the image empty without any message, while a rendering failure is passed to ToError.
 */
using LiDarHelper.Public.Function;

namespace SafetyDesigner.BinObj.Gs.Folder
{
    public class FrmReportPin : global::System.Windows.Window, global::SafetyDesigner.Public.Interface.ILangUpdate, global::System.Windows.Markup.IComponentConnector
    {
        internal global::System.Windows.Controls.ScrollViewer scr;

        internal global::System.Windows.Controls.Grid grid;

        internal global::System.Windows.Controls.Image pdf;

        private bool _contentLoaded;

        /// <summary>
        /// Its token is checked inside the render task before the PDF is opened, and it is also
        /// passed to Task.Run.
        /// </summary>
        private readonly global::System.Threading.CancellationTokenSource tokenSource = new global::System.Threading.CancellationTokenSource();

        /// <summary>
        /// The application base directory followed by a fixed relative part; the pinFile
        /// constructor assigns it again.
        /// </summary>
        private readonly string path = global::System.AppDomain.CurrentDomain.BaseDirectory + "\\document\\wire_connection_en.pdf";

        public FrmReportPin()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor runs first, so the markup is loaded before path is
        /// replaced.
        /// </summary>
        public FrmReportPin(string pinFile) : this()
        {
            this.path = pinFile;
        }

        private async void FrmReportPin_OnLoaded(object sender, global::System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (global::System.IO.File.Exists(this.path))
                {
                    // The PDF is opened and rendered on a thread-pool task; the await resumes on
                    // the UI thread, where the image source is set.
                    this.pdf.Source = await global::System.Threading.Tasks.Task.Run(delegate ()
                    {
                        this.tokenSource.Token.ThrowIfCancellationRequested();
                        using (global::PdfiumViewer.PdfDocument pdfDocument = global::PdfiumViewer.PdfDocument.Load(this.path))
                        {
                            // Page 0 is drawn at 450 × 600 pixels, at 96 dpi in both directions
                            // and not for printing.
                            using (global::System.Drawing.Image image = pdfDocument.Render(0, 450, 600, 96f, 96f, false))
                            {
                                // The conversion happens inside both using blocks, while the
                                // rendered image is still alive.
                                return image.BitmapToBitmapImage();
                            }
                        }
                    }, this.tokenSource.Token);
                }
                // Runs after rendering finishes, or at once if the file is missing; an exception
                // above skips it and leaves the title untranslated.
                this.LangUpdate();
            }
            catch (global::System.Exception ex)
            {
                ex.ToError("");
            }
        }

        public void LangUpdate()
        {
            this.Title = global::SafetyDesigner.I18n.Lang.ToI18N("Wire Connection");
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                global::System.Uri resourceLocator = new global::System.Uri("/SafetyConfigTool;component/binobj/gs/folder/frmreportpin.xaml", global::System.UriKind.Relative);
                global::System.Windows.Application.LoadComponent(this, resourceLocator);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            // Id 1 attaches the Loaded handler, and ids 2 to 4 bind the scroll viewer, the grid
            // and the image.
            switch (connectionId)
            {
                case 1:
                    {
                        ((global::SafetyDesigner.BinObj.Gs.Folder.FrmReportPin)(target)).Loaded += new global::System.Windows.RoutedEventHandler(this.FrmReportPin_OnLoaded);
                        break;
                    }

                case 2:
                    {
                        this.scr = (global::System.Windows.Controls.ScrollViewer)target;
                        break;
                    }

                case 3:
                    {
                        this.grid = (global::System.Windows.Controls.Grid)target;
                        break;
                    }

                case 4:
                    {
                        this.pdf = (global::System.Windows.Controls.Image)target;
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
