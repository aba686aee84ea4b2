/*
 * Renders the first page of a PDF file into the Img element on a worker thread. A missing file
 * leaves the image as it was, and any error goes to ToError.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using LiDarHelper.Public.Function;
using PdfiumViewer;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrPdf.xaml 的交互逻辑
    /// </summary>
    public partial class UsrPdf : UserControl
    {
        private PdfDocument pdfDoc;
        private readonly CancellationTokenSource tokenSource = new CancellationTokenSource();

        public UsrPdf()
        {
            InitializeComponent();
        }

        ~UsrPdf()
        {
            pdfDoc?.Dispose();
        }

        /// <summary>
        /// The method is async void, so callers cannot await it; exceptions are caught here and not
        /// passed back.
        /// </summary>
        public async void Load(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    Img.Source = await Task.Run(() =>
                    {
                        tokenSource.Token.ThrowIfCancellationRequested();
                        using (var doc = pdfDoc = PdfDocument.Load(file))
                        {
                            // Page 0 is drawn to a 326 by 500 pixel bitmap at 96 dpi on both axes,
                            // not for printing.
                            using (var image = pdfDoc.Render(0, 326, 500, 96, 96, false))
                                return IrCommon.BitmapToBitmapImage(image);
                        }
                    }, tokenSource.Token);
                }
            }
            catch (Exception e)
            {
                e.ToError();
            }
        }
    }
}
