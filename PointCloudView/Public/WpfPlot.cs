namespace PointCloudView.Public
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using ScottPlot;
    using ScottPlot.Control;

    /// <summary>
    /// Shows the render of its Plot; where the plot's backgrounds are transparent, what lies under
    /// the control shows through, while the control still takes every mouse event over its area.
    /// A right drag pans, the wheel zooms about the cursor, and a middle click fits the axes to
    /// the data when MiddleClickAutoAxis is set.
    /// </summary>
    public class WpfPlot : UserControl
    {
        public Plot Plot { get; } = new Plot();
        public Configuration Configuration { get; } = new Configuration();

        private readonly Image image = new Image { Stretch = Stretch.Fill };
        private Point? panFrom;

        public WpfPlot()
        {
            Background = Brushes.Transparent;
            Content = image;
            SizeChanged += (s, e) => Render();
        }

        /// <summary>
        /// Renders the plot at the control's size; does nothing before the control has a size.
        /// </summary>
        public void Render(bool lowQuality = false)
        {
            var width = (int)ActualWidth;
            var height = (int)ActualHeight;
            if (width < 1 || height < 1) return;
            var ratio = Configuration.DpiStretchRatio;
            using (var bitmap = Plot.Render(width, height, lowQuality, ratio))
            {
                var data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                image.Source = BitmapSource.Create(bitmap.Width, bitmap.Height, 96 * ratio, 96 * ratio, PixelFormats.Bgra32, null,
                    data.Scan0, data.Stride * data.Height, data.Stride);
                bitmap.UnlockBits(data);
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.ChangedButton != MouseButton.Right) return;
            panFrom = e.GetPosition(this);
            CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (panFrom == null || e.RightButton != MouseButtonState.Pressed) return;
            var from = panFrom.Value;
            var to = e.GetPosition(this);
            // Dragging right moves the view left, so the point under the cursor follows it.
            Plot.AxisPan(Plot.GetCoordinateX((float)from.X) - Plot.GetCoordinateX((float)to.X),
                Plot.GetCoordinateY((float)from.Y) - Plot.GetCoordinateY((float)to.Y));
            panFrom = to;
            Render(true);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            switch (e.ChangedButton)
            {
                case MouseButton.Right when panFrom != null:
                    panFrom = null;
                    ReleaseMouseCapture();
                    Render();
                    break;
                case MouseButton.Middle when Configuration.MiddleClickAutoAxis:
                    Plot.AxisAuto();
                    Render();
                    break;
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            // Each notch zooms by 15 %, in for a forward turn; the point under the cursor stays put.
            var at = e.GetPosition(this);
            Plot.AxisZoom(e.Delta > 0 ? 1.15 : 1 / 1.15, Plot.GetCoordinateX((float)at.X), Plot.GetCoordinateY((float)at.Y));
            Render();
        }
    }
}
