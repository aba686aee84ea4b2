// Stand-in for SafetyLib's area overlays (the safety-configuration library can't be had here):
// WPF elements that lie under the plot control, draw their area's mask in the plot's pixels and
// edit its points with the mouse events the plot view hands on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SafetyLib.BinObj.Base;
using SafetyLib.Sharpe.DwMask;
using ScottPlot;
using PointF = System.Drawing.PointF;

namespace SafetyLib.Sharpe
{
    /// <summary>
    /// Draws the mask's shape outlined in FillBrush's colour; with ShowMask also filled at half
    /// its opacity, with each point marked and the point at MoveIndex ringed. A left press on a
    /// point (within 6 pixels) picks it as MoveIndex and a drag moves it; a press on empty space
    /// adds a point while the kind takes more (MaxPoints).
    /// </summary>
    public abstract class DwBase : FrameworkElement
    {
        protected readonly Plot Plot;
        protected readonly AreaObj Area;
        private bool moving;

        public System.Drawing.Brush FillBrush { get; set; } = System.Drawing.Brushes.Aqua;

        /// <summary>
        /// Keeps the points out of the blind wedge behind the scanner (plot Y below -|X|): a point
        /// there is moved up onto the wedge's edge.
        /// </summary>
        public bool Limit { get; set; }

        public bool ShowMask { get; set; }
        public int MoveIndex { get; set; } = -1;

        /// <summary>
        /// A point typed in the area's table; CheckHit puts it into the mask.
        /// </summary>
        public DwPoint StartDw { get; set; }

        /// <summary>
        /// Points the scanner reports for the area, in plot metres, drawn as small marks.
        /// </summary>
        public List<PointF> DebugHit { get; } = new List<PointF>();

        protected DwBase(Plot plot, AreaObj area)
        {
            Plot = plot;
            Area = area;
        }

        protected List<PointF> Masks => Area.Mask.Masks;

        /// <summary>
        /// How many points a press on empty space may add up to.
        /// </summary>
        protected virtual int MaxPoints => 0;

        protected virtual bool Closed => true;

        public void Draw() => InvalidateVisual();

        public void CheckHit()
        {
            var p = Keep(new PointF((float)StartDw.X, (float)StartDw.Y));
            if (StartDw.Index < Masks.Count)
                Masks[StartDw.Index] = p;
            else
                Masks.Add(p);
        }

        public void InitPoint()
        {
            StartDw = null;
            moving = false;
        }

        public void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) return;
            var p = e.GetPosition((IInputElement)sender);
            MoveIndex = Masks.FindIndex(m => (Pixel(m) - p).Length <= 6);
            if (MoveIndex < 0 && Masks.Count < MaxPoints)
            {
                Masks.Add(ToPlot(p));
                MoveIndex = Masks.Count - 1;
            }
            moving = MoveIndex >= 0;
            Draw();
        }

        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!moving) return;
            Masks[MoveIndex] = ToPlot(e.GetPosition((IInputElement)sender));
            Draw();
        }

        public void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            moving = false;
            Draw();
        }

        public void DwBase_SizeChanged(Size newSize) => Draw();

        private PointF Keep(PointF p) => Limit && p.Y < -Math.Abs(p.X) ? new PointF(p.X, -Math.Abs(p.X)) : p;

        protected PointF ToPlot(Point pixel) =>
            Keep(new PointF((float)Plot.GetCoordinateX((float)pixel.X), (float)Plot.GetCoordinateY((float)pixel.Y)));

        private Point Pixel(PointF p) => new Point(Plot.GetPixelX(p.X), Plot.GetPixelY(p.Y));

        protected override void OnRender(DrawingContext dc)
        {
            var c = ((System.Drawing.SolidBrush)FillBrush).Color;
            var stroke = new SolidColorBrush(Color.FromRgb(c.R, c.G, c.B));
            var area = Plot.DataArea;
            dc.PushClip(new RectangleGeometry(new Rect(area.X, area.Y, Math.Max(0, area.Width), Math.Max(0, area.Height))));
            var shape = Area.Mask.Outline().Select(Pixel).ToList();
            if (shape.Count > 1)
            {
                var geometry = new StreamGeometry();
                using (var ctx = geometry.Open())
                {
                    ctx.BeginFigure(shape[0], Closed, Closed);
                    ctx.PolyLineTo(shape.Skip(1).ToList(), true, false);
                }
                dc.DrawGeometry(ShowMask && Closed ? new SolidColorBrush(Color.FromArgb((byte)(c.A / 2), c.R, c.G, c.B)) : null,
                    new Pen(stroke, 1.5), geometry);
            }
            if (ShowMask)
            {
                for (var i = 0; i < Masks.Count; i++)
                {
                    var p = Pixel(Masks[i]);
                    dc.DrawRectangle(stroke, null, new Rect(p.X - 3, p.Y - 3, 6, 6));
                    if (i == MoveIndex) dc.DrawEllipse(null, new Pen(Brushes.Red, 1.5), p, 7, 7);
                }
            }
            foreach (var hit in DebugHit) dc.DrawEllipse(Brushes.Red, null, Pixel(hit), 1.5, 1.5);
            dc.Pop();
        }
    }

    /// <summary>
    /// A polygon: a press on empty space adds a point at the end.
    /// </summary>
    public class DwPoly : DwBase
    {
        public DwPoly(Plot plot, AreaObj area) : base(plot, area) { }

        protected override int MaxPoints => int.MaxValue;
    }

    /// <summary>
    /// A polygon whose points are added only by AddPoint (a double click), not by a press.
    /// </summary>
    public class DwPolyFix : DwBase
    {
        public DwPolyFix(Plot plot, AreaObj area) : base(plot, area) { }

        /// <summary>
        /// Adds a point at the end, at pixel p of the plot, and makes it MoveIndex.
        /// </summary>
        public void AddPoint(Point p)
        {
            Masks.Add(ToPlot(p));
            MoveIndex = Masks.Count - 1;
            Draw();
        }
    }

    /// <summary>
    /// An axis-aligned rectangle between two opposite corners, the first two points.
    /// </summary>
    public class DwRect : DwBase
    {
        public DwRect(Plot plot, AreaObj area) : base(plot, area) { }

        protected override int MaxPoints => 2;
    }

    /// <summary>
    /// A rectangle edited like DwRect.
    /// </summary>
    public class DwRectFix : DwRect
    {
        public DwRectFix(Plot plot, AreaObj area) : base(plot, area) { }
    }

    /// <summary>
    /// A sector about the scanner (the origin): the first point gives the radius and the start
    /// angle, the second the end angle, swept anticlockwise as the plot shows it.
    /// </summary>
    public class DwSector : DwBase
    {
        public DwSector(Plot plot, AreaObj area) : base(plot, area) { }

        protected override int MaxPoints => 2;
    }

    /// <summary>
    /// The outline taken from a scan: its points can be moved, none added.
    /// </summary>
    public class DwOutline : DwBase
    {
        public DwOutline(Plot plot, AreaObj area) : base(plot, area) { }
    }

    /// <summary>
    /// A straight line between two points.
    /// </summary>
    public class DwLine : DwBase
    {
        public DwLine(Plot plot, AreaObj area) : base(plot, area) { }

        protected override int MaxPoints => 2;

        protected override bool Closed => false;
    }

    /// <summary>
    /// A line through any number of points: a press on empty space adds one at the end.
    /// </summary>
    public class DwLineFree : DwLine
    {
        public DwLineFree(Plot plot, AreaObj area) : base(plot, area) { }

        protected override int MaxPoints => int.MaxValue;
    }
}
