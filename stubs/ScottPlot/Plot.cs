// Stand-in for ScottPlot 4 (a renderer; not served here): the plot that PclView and the area
// overlays use. It keeps its plottables in a list, holds the axis limits, converts between
// pixels and coordinates, and renders everything with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using ScottPlot.Plottable;
using ScottPlot.Renderable;

namespace ScottPlot
{
    /// <summary>
    /// Space in pixels between the figure's edges and the data area.
    /// </summary>
    public struct PixelPadding
    {
        public float Left, Right, Bottom, Top;

        public PixelPadding(float left, float right, float bottom, float top)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
        }
    }

    public class Plot
    {
        public Axis XAxis { get; } = new Axis();
        public Axis YAxis { get; } = new Axis();

        private readonly List<IPlottable> plottables = new List<IPlottable>();
        private Color figureBackground = Color.White, dataBackground = Color.White, grid = Color.LightGray;
        private PixelPadding padding;
        private bool scaleLock;
        private float width = 800, height = 600;

        /// <summary>
        /// The data area in pixels of the last Resize or Render.
        /// </summary>
        internal RectangleF DataArea => new RectangleF(padding.Left, padding.Top,
            width - padding.Left - padding.Right, height - padding.Top - padding.Bottom);

        public void Style(Color? figureBackground = null, Color? dataBackground = null, Color? grid = null)
        {
            this.figureBackground = figureBackground ?? this.figureBackground;
            this.dataBackground = dataBackground ?? this.dataBackground;
            this.grid = grid ?? this.grid;
        }

        public void Clear()
        {
            lock (plottables) plottables.Clear();
        }

        private T Add<T>(T plottable) where T : IPlottable
        {
            lock (plottables) plottables.Add(plottable);
            return plottable;
        }

        public void AddHorizontalLine(double y, Color? color = null) => Add(new AxisLine(y, false, color ?? Color.Black));

        public void AddVerticalLine(double x, Color? color = null) => Add(new AxisLine(x, true, color ?? Color.Black));

        public void AddPolygon(double[] xs, double[] ys, Color? fillColor = null) => Add(new Polygon(xs, ys, fillColor ?? Color.Gray));

        public ScatterPlot AddScatterPoints(double[] xs, double[] ys, Color? color = null, float markerSize = 5) =>
            Add(new ScatterPlot(xs, ys, color ?? Color.Black, markerSize, false));

        public ScatterPlot AddScatterLines(double[] xs, double[] ys, Color? color = null) =>
            Add(new ScatterPlot(xs, ys, color ?? Color.Black, 0, true));

        public Ellipse AddCircle(double x, double y, double radius, Color? color = null) =>
            Add(new Ellipse(x, y, radius, color ?? Color.Black));

        /// <summary>
        /// Keeps one unit per pixel the same on both axes: the Y span follows the X span.
        /// </summary>
        public void AxisScaleLock(bool enable) => scaleLock = enable;

        public void ManualDataArea(PixelPadding padding) => this.padding = padding;

        public void SetAxisLimits(double? xMin = null, double? xMax = null, double? yMin = null, double? yMax = null)
        {
            XAxis.Min = xMin ?? XAxis.Min;
            XAxis.Max = xMax ?? XAxis.Max;
            YAxis.Min = yMin ?? YAxis.Min;
            YAxis.Max = yMax ?? YAxis.Max;
        }

        /// <summary>
        /// Fits both axes to the data of every plottable, within each axis's zoom limits and boundary.
        /// </summary>
        public void AxisAuto()
        {
            List<(double X, double Y)> points;
            lock (plottables)
                points = plottables.SelectMany(p => p.Extent())
                    .Where(p => !double.IsNaN(p.X) && !double.IsNaN(p.Y)).ToList();
            if (points.Count == 0) return;
            XAxis.Set(points.Min(p => p.X), points.Max(p => p.X), .05);
            YAxis.Set(points.Min(p => p.Y), points.Max(p => p.Y), .1);
        }

        /// <summary>
        /// Moves the view by dx, dy in axis units.
        /// </summary>
        public void AxisPan(double dx, double dy)
        {
            XAxis.Set(XAxis.Min + dx, XAxis.Max + dx);
            YAxis.Set(YAxis.Min + dy, YAxis.Max + dy);
        }

        /// <summary>
        /// Zooms both axes by frac (above 1 zooms in) about the point x, y, which stays in place.
        /// </summary>
        public void AxisZoom(double frac, double x, double y)
        {
            frac = YAxis.LimitZoom(XAxis.LimitZoom(frac));
            XAxis.Zoom(frac, x);
            YAxis.Zoom(frac, y);
        }

        public float GetPixelX(double x) => (float)(DataArea.Left + (x - XAxis.Min) / XAxis.Span * DataArea.Width);

        public float GetPixelY(double y) => (float)(DataArea.Top + (YAxis.Max - y) / YAxis.Span * DataArea.Height);

        internal PointF GetPixel(double x, double y) => new PointF(GetPixelX(x), GetPixelY(y));

        public double GetCoordinateX(float pixelX, int xAxisIndex = 0) =>
            XAxis.Min + (pixelX - DataArea.Left) / DataArea.Width * XAxis.Span;

        public double GetCoordinateY(float pixelY, int yAxisIndex = 0) =>
            YAxis.Max - (pixelY - DataArea.Top) / DataArea.Height * YAxis.Span;

        /// <summary>
        /// Sets the figure's size in pixels, which the pixel conversions use, and applies the scale lock.
        /// </summary>
        public void Resize(float width, float height)
        {
            this.width = width;
            this.height = height;
            if (!scaleLock) return;
            var half = XAxis.Span / DataArea.Width * DataArea.Height / 2;
            var centre = (YAxis.Min + YAxis.Max) / 2;
            YAxis.Min = centre - half;
            YAxis.Max = centre + half;
        }

        /// <summary>
        /// Renders the figure at width × height pixels, the bitmap being scale times larger.
        /// Safe against ScatterPlot.Update from another thread.
        /// </summary>
        public Bitmap Render(int width, int height, bool lowQuality = false, double scale = 1)
        {
            Resize(width, height);
            var bitmap = new Bitmap((int)(width * scale), (int)(height * scale));
            using (var g = Graphics.FromImage(bitmap))
            {
                g.ScaleTransform((float)scale, (float)scale);
                g.SmoothingMode = lowQuality ? SmoothingMode.HighSpeed : SmoothingMode.AntiAlias;
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                g.Clear(figureBackground);
                using (var brush = new SolidBrush(dataBackground)) g.FillRectangle(brush, DataArea);
                DrawTicks(g, XAxis, true);
                DrawTicks(g, YAxis, false);
                g.SetClip(DataArea);
                lock (plottables)
                    foreach (var plottable in plottables)
                        plottable.Render(g, this);
            }
            return bitmap;
        }

        /// <summary>
        /// Grid lines and labels at a step of 1, 2 or 5 × 10ⁿ, about one per 80 pixels.
        /// </summary>
        private void DrawTicks(Graphics g, Axis axis, bool horizontal)
        {
            var area = DataArea;
            var raw = axis.Span / Math.Max(1, (horizontal ? area.Width : area.Height) / 80);
            var magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            var n = raw / magnitude;
            var step = magnitude * (n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10);
            using (var pen = new Pen(grid))
            using (var font = new Font(FontFamily.GenericSansSerif, 8))
            {
                for (var i = Math.Ceiling(axis.Min / step); i * step <= axis.Max; i++)
                {
                    var label = axis.Format(i * step);
                    var size = g.MeasureString(label, font);
                    if (horizontal)
                    {
                        var x = GetPixelX(i * step);
                        g.DrawLine(pen, x, area.Top, x, area.Bottom);
                        g.DrawString(label, font, Brushes.Gray, x - size.Width / 2, area.Bottom + 3);
                    }
                    else
                    {
                        var y = GetPixelY(i * step);
                        g.DrawLine(pen, area.Left, y, area.Right, y);
                        g.DrawString(label, font, Brushes.Gray, area.Left - size.Width - 3, y - size.Height / 2);
                    }
                }
            }
        }
    }
}
