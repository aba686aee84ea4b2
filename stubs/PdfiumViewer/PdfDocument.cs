// Stand-in for PdfiumViewer (a PDF renderer; not served here): loads a PDF and renders one page
// to a bitmap through Docnet.Core.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;

namespace PdfiumViewer
{
    public class PdfDocument : IDisposable
    {
        private byte[] file;

        private PdfDocument(byte[] file)
        {
            this.file = file;
        }

        public static PdfDocument Load(string path) => new PdfDocument(File.ReadAllBytes(path));

        /// <summary>
        /// The page (from 0) drawn on white and stretched to width × height pixels, marked with
        /// dpiX × dpiY as its resolution.
        /// </summary>
        public Image Render(int page, int width, int height, float dpiX, float dpiY, bool forPrinting)
        {
            var flags = RenderFlags.RenderAnnotations | (forPrinting ? RenderFlags.RenderForPrinting : 0);
            using (var doc = DocLib.Instance.GetDocReader(file, new PageDimensions(Math.Min(width, height), Math.Max(width, height))))
            using (var reader = doc.GetPageReader(page))
            using (var pageImage = new Bitmap(reader.GetPageWidth(), reader.GetPageHeight(), PixelFormat.Format32bppArgb))
            {
                var bgra = reader.GetImage(flags);
                var data = pageImage.LockBits(new Rectangle(0, 0, pageImage.Width, pageImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(bgra, 0, data.Scan0, bgra.Length);
                pageImage.UnlockBits(data);
                var image = new Bitmap(width, height);
                image.SetResolution(dpiX, dpiY);
                using (var g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    g.DrawImage(pageImage, 0, 0, width, height);
                }
                return image;
            }
        }

        public void Dispose() => file = null;
    }
}
