// Stand-in for ScottPlot 4 (a renderer; not served here): the things a plot draws — axis lines,
// filled polygons, scatter points or lines, and circles — in axis units.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ScottPlot.Plottable
{
    internal interface IPlottable
    {
        void Render(Graphics g, Plot plot);

        /// <summary>
        /// The points that Plot.AxisAuto fits the axes to.
        /// </summary>
        IEnumerable<(double X, double Y)> Extent();
    }

    /// <summary>
    /// A line across the whole data area at one X (vertical) or one Y.
    /// </summary>
    internal class AxisLine : IPlottable
    {
        private readonly double position;
        private readonly bool vertical;
        private readonly Color color;

        public AxisLine(double position, bool vertical, Color color)
        {
            this.position = position;
            this.vertical = vertical;
            this.color = color;
        }

        public void Render(Graphics g, Plot plot)
        {
            var area = plot.DataArea;
            using (var pen = new Pen(color))
            {
                if (vertical)
                    g.DrawLine(pen, plot.GetPixelX(position), area.Top, plot.GetPixelX(position), area.Bottom);
                else
                    g.DrawLine(pen, area.Left, plot.GetPixelY(position), area.Right, plot.GetPixelY(position));
            }
        }

        public IEnumerable<(double X, double Y)> Extent() => Enumerable.Empty<(double, double)>();
    }

    internal class Polygon : IPlottable
    {
        private readonly double[] xs, ys;
        private readonly Color fill;

        public Polygon(double[] xs, double[] ys, Color fill)
        {
            this.xs = xs;
            this.ys = ys;
            this.fill = fill;
        }

        public void Render(Graphics g, Plot plot)
        {
            using (var brush = new SolidBrush(fill))
                g.FillPolygon(brush, xs.Select((x, i) => plot.GetPixel(x, ys[i])).ToArray());
        }

        public IEnumerable<(double X, double Y)> Extent() => xs.Select((x, i) => (x, ys[i]));
    }

    /// <summary>
    /// Points drawn as round markers, or joined by lines. Update may be called from any thread.
    /// </summary>
    public class ScatterPlot : IPlottable
    {
        /// <summary>
        /// What lines do at a NaN point: break there (Gap) or join the points either side (Ignore).
        /// NaN points get no marker either way.
        /// </summary>
        public enum NanBehavior { Gap, Ignore }

        public NanBehavior OnNaN = NanBehavior.Gap;

        private readonly object sync = new object();
        private readonly Color color;
        private readonly float markerSize;
        private readonly bool lines;
        private double[] xs, ys;

        internal ScatterPlot(double[] xs, double[] ys, Color color, float markerSize, bool lines)
        {
            this.xs = xs;
            this.ys = ys;
            this.color = color;
            this.markerSize = markerSize;
            this.lines = lines;
        }

        public void Update(double[] xs, double[] ys)
        {
            lock (sync)
            {
                this.xs = xs;
                this.ys = ys;
            }
        }

        private (double[] Xs, double[] Ys) Data()
        {
            lock (sync) return (xs, ys);
        }

        void IPlottable.Render(Graphics g, Plot plot)
        {
            var (x, y) = Data();
            var run = new List<PointF>();
            using (var brush = new SolidBrush(color))
            using (var pen = new Pen(color))
            {
                void DrawRun()
                {
                    if (lines && run.Count > 1) g.DrawLines(pen, run.ToArray());
                    run.Clear();
                }

                for (var i = 0; i < x.Length; i++)
                {
                    if (double.IsNaN(x[i]) || double.IsNaN(y[i]))
                    {
                        if (OnNaN == NanBehavior.Gap) DrawRun();
                        continue;
                    }
                    var p = plot.GetPixel(x[i], y[i]);
                    run.Add(p);
                    if (markerSize > 0) g.FillEllipse(brush, p.X - markerSize / 2, p.Y - markerSize / 2, markerSize, markerSize);
                }
                DrawRun();
            }
        }

        IEnumerable<(double X, double Y)> IPlottable.Extent()
        {
            var (x, y) = Data();
            return x.Select((v, i) => (v, y[i]));
        }
    }

    /// <summary>
    /// The outline of an ellipse about a fixed centre.
    /// </summary>
    public class Ellipse : IPlottable
    {
        private readonly double x, y;

        public Color Color { get; set; }
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }

        internal Ellipse(double x, double y, double radius, Color color)
        {
            this.x = x;
            this.y = y;
            RadiusX = RadiusY = radius;
            Color = color;
        }

        void IPlottable.Render(Graphics g, Plot plot)
        {
            var topLeft = plot.GetPixel(x - RadiusX, y + RadiusY);
            var bottomRight = plot.GetPixel(x + RadiusX, y - RadiusY);
            using (var pen = new Pen(Color))
                g.DrawEllipse(pen, topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
        }

        IEnumerable<(double X, double Y)> IPlottable.Extent()
        {
            yield return (x - RadiusX, y - RadiusY);
            yield return (x + RadiusX, y + RadiusY);
        }
    }
}
