/*
 * A WPF control that draws lidar point-cloud frames on a ScottPlot chart and lets the user view
 * and edit area masks over them. Frames come in through AddQueue into a small locked queue. A
 * background thread started on Loaded takes one about every 100 ms, turns the first point cloud
 * into x/y arrays and hands them to the UI thread for the scatter series. LoadDraw builds DwBase
 * shapes, either one editable shape in Sharpe hosted by sGrid or one shape per bank area in dmBox.
 * The mouse handlers pass edits to Sharpe and redraw every shape, and Dispose stops the refresh
 * loop and clears the plot.
 */
namespace PointCloudView
{
    using System;
    using System.Threading;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using LiDarHelper.LiDarObject.LPoint;
    using LiDarHelper.Public.Function;
    using LiDarHelper.Struct;
    using SafetyLib.BinObj.Base;
    using SafetyLib.BinObj.Gs;
    using SafetyLib.Sharpe;
    using SafetyLib.Sharpe.DwMask;
    using ScottPlot;
    using ScottPlot.Plottable;
    using Brushes = System.Drawing.Brushes;

    /// <summary>
    /// PclView.xaml 的交互逻辑
    /// </summary>
    public partial class PclView : IDisposable
    {
        /// <summary>
        /// Carries the editable shape's MoveIndex after a left-button move or release, or -1 after
        /// LoadDraw(AreaObj) puts a new shape in place.
        /// </summary>
        public event EventHandler<int> Changed;

        public virtual void OnChanged(int id) => Changed?.Invoke(this, id);
        
        /// <summary>
        /// The one shape the mouse edits; null until an area is loaded, and set back to null when
        /// an area's mask type matches no case.
        /// </summary>
        public DwBase Sharpe;
        /// <summary>
        /// Copied only onto the shape built by LoadDraw(AreaObj); bank shapes take their brush from
        /// the bank instead.
        /// </summary>
        public Brush FillBrush { get; set; } = Brushes.Aqua;
        /// <summary>
        /// Read only by PlotInit, so changing it later matters only for the next PlotInit call.
        /// </summary>
        public bool AddPolygon = true;

        /// <summary>
        /// Guards queue between AddQueue callers and the refresh thread.
        /// </summary>
        protected readonly object Obj = new object();
        /// <summary>
        /// Scatter series whose data the refresh thread replaces on each frame; PlotInit creates a
        /// new one each time it runs.
        /// </summary>
        private ScatterPlot wpl;
        private Ellipse circle;
        private bool isLoop = true;
        private Thread thread;
        private readonly Queue<CloudFrame> queue = new Queue<CloudFrame>();
        public CloudFrame Cf;
        /// <summary>
        /// Length of the first cloud of the last frame plotted.
        /// </summary>
        public int PointCount;

        /// <summary>
        /// Points whose R is not above this are hidden; with the default 0, a point at range 0 is
        /// dropped.
        /// </summary>
        public int Min { get; set; } = 0;
        protected bool _isXy = false;
        public PclView(bool addPolygon = true)
        {
            AddPolygon = addPolygon;
            InitializeComponent();
            // The value IrCommon.ReadInt returns picks the plot mode: 0 draws points, any other
            // value draws lines.
            PlotInit(IrCommon.ReadInt("Plot", 0, "", "Main"));
            Loaded += (e, p) =>
            {
                // A control loaded again keeps the refresh thread it already runs.
                if (thread != null) return;
                thread = new Thread(ViewRefresh) {IsBackground = true};
                thread.Start();
            };

        }

        public virtual void AddQueue(CloudFrame data)
        {
            lock (Obj)
            {
                queue.Enqueue(data);
                // Keeps at most two frames and drops the oldest, so a slow render shows recent
                // data; if three frames arrive between passes, the first is lost.
                if (queue.Count > 2) queue.Dequeue();
            }
        }

        /// <summary>
        /// 0:点，1：线
        /// </summary>
        /// <param name="model">0:点，1：线</param>
        public void PlotInit(int model = 0)
        {
            WpfPlot1.Plot.Style(Color.Transparent, Color.Transparent, Color.FromArgb(50,Color.FromArgb(51,51,51,51)));
            // Clear removes every plottable before the lines, series and circles are added again,
            // so a second call does not stack duplicates.
            WpfPlot1.Plot.Clear();
            WpfPlot1.Configuration.MiddleClickAutoAxis = true;
            WpfPlot1.Plot.AddHorizontalLine(0, Color.FromArgb(0, 37, 150));
            WpfPlot1.Plot.AddVerticalLine(0);
            WpfPlot1.Configuration.DoubleClickBenchmark = false;
            // Locks the axis scale so one metre spans the same pixels on both axes and shapes are
            // not stretched.
            WpfPlot1.Plot.AxisScaleLock(true);
            WpfPlot1.Plot.ManualDataArea(new PixelPadding(60, 10, 30, 10));
            WpfPlot1.Plot.XAxis.TickLabelFormat(p=>$"{p:0.##}m");
            WpfPlot1.Plot.YAxis.TickLabelFormat(p => $"{p:0.##}m"); 
            // Panning stays within ±32 m, x zoom stays between 0.2 and 50 units, and the first
            // view is a 10 m square centred on the sensor.
            WpfPlot1.Plot.XAxis.SetBoundary(-32, 32);
            WpfPlot1.Plot.YAxis.SetBoundary(-32, 32);
            WpfPlot1.Plot.XAxis.SetZoomInLimit(0.2); 
            WpfPlot1.Plot.XAxis.SetZoomOutLimit(50);
            WpfPlot1.Plot.XAxis.SetSizeLimit(-15, 15);
            WpfPlot1.Plot.SetAxisLimits(-5,5,-5,5);
            if (model==0)
            {
                // The series starts with one NaN point so it exists before any frame; each frame
                // replaces its data.
                wpl = WpfPlot1.Plot.AddScatterPoints(
                        new[] { double.NaN },
                        new[] { double.NaN },
                        Color.Blue,
                        2);
            }
            else
            {
                wpl = WpfPlot1.Plot.AddScatterLines(
                        new[] { double.NaN },
                        new[] { double.NaN },
                        Color.Blue);
            }
            // Points set to NaN by the Min filter are skipped instead of raising an error.
            wpl.OnNaN = ScottPlot.Plottable.ScatterPlot.NanBehavior.Ignore;
            WpfPlot1.Configuration.DpiMeasure();
            if (AddPolygon)
                WpfPlot1.Plot.AddPolygon(new double[] { 0, 500, -500 }, new double[] { 0, -500, -500 },Color.DarkGray);
            // Starts with a tiny radius; SetCircleR resizes it later.
            circle = WpfPlot1.Plot.AddCircle(0, 0, 0.001f, Color.DarkGray);
            // A fixed 0.08 m grey circle that marks the origin.
            var ellipse = WpfPlot1.Plot.AddCircle(0, 0, 0.08f, Color.DarkGray);
            ellipse.Color = Color.DarkGray;
            WpfPlot1.Render(false);
        }

        /// <summary>
        /// Sets the circle radius in plot units and renders at once; both radii get the same value
        /// because the axis scales are locked.
        /// </summary>
        public void SetCircleR(double r )
        {
            if (circle != null)
            {
                circle.RadiusX = circle.RadiusY = r;
                WpfPlot1.Render(false);
            }
        }

        private void ViewRefresh()
        {
            try
            {
                while (isLoop)
                {
                    try
                    {
                        // Only this thread takes the queue below one frame, so the count read
                        // outside the lock stays true until the locked dequeue.
                        if (queue.Count > 0 )
                        { 
                            CloudFrame cf;
                            lock (Obj) cf = queue.Dequeue(); 
                            Interlocked.Exchange(ref Cf, cf); 
                            // Frames with no clouds are skipped, and only PointClouds[0] is
                            // plotted.
                            if (Cf != null && Cf?.PointClouds.Count > 0)
                            {
                                Interlocked.Exchange(ref PointCount, Cf.PointClouds[0].Length);
                                // The arrays match the full cloud length so each index keeps its
                                // source point; hidden points become NaN instead of being removed.
                                var xs = new double[PointCount];
                                var ys = new double[PointCount];
                                for (var i = 0; i < PointCount; i++)
                                {
                                    var point = Cf.PointClouds[0][i];
                                    if (point.R > Min)
                                    {
                                        xs[i] = point.X;
                                        // The y sign is flipped before plotting.
                                        ys[i] = -point.Y;
                                    }
                                    else
                                    {
                                        xs[i]=ys[i]=double.NaN;
                                    }
                                }
                                // The point data is updated and rendered on the UI thread, so a
                                // render there never reads half-swapped arrays.
                                this.Dispatcher.Invoke(()=>{ wpl?.Update(xs, ys); WpfPlot1.Render(false); });
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // An error in one pass is logged and the loop goes on; only an error
                        // outside this block ends the thread.
                        e.ToDebug("ViewRefresh:");
                    }
                    // Limits refresh to about ten frames per second at most.
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("PclView:" + e.Message);
            }
        }

        /// <summary>
        /// Redraws the editable shape and every bank shape, the same work as Update().
        /// </summary>
        public void Refresh()
        {
            Sharpe?.Draw();
            foreach (var child in dmBox.Children.OfType<DwBase>())
            {
                child.Draw();
            }
        }

        /// <summary>
        /// Picks the drawing class from the mask type, and sets Limit only when the area is a
        /// GsArea. An unmatched mask clears sGrid and Sharpe and returns without raising Changed.
        /// </summary>
        public void LoadDraw(AreaObj area)
        {
            var isOut = area is GsArea;
            switch (area.Mask)
            {
                case DmPoly _:
                    Sharpe = new DwPoly(WpfPlot1.Plot, area)
                    {
                        FillBrush = FillBrush,
                        Limit = isOut
                    };
                    break;
                case DmPolyFix _:
                    Sharpe = new DwPolyFix(WpfPlot1.Plot, area)
                    {
                        FillBrush = FillBrush,
                        Limit = isOut
                    };
                    break;
                case DmRect _:
                    Sharpe = new DwRect(WpfPlot1.Plot, area)
                    {
                        FillBrush = FillBrush,
                        Limit = isOut
                    };
                    break;
                case DmRectFix _:
                    Sharpe = new DwRectFix(WpfPlot1.Plot, area)
                    {
                        FillBrush = FillBrush,
                        Limit = isOut
                    };
                    break;
                case DmSector _:
                    Sharpe = new DwSector(WpfPlot1.Plot, area)
                    {
                        FillBrush = FillBrush,
                        Limit = isOut
                    };
                    break;
                case DmOutline _:
                    Sharpe = new DwOutline(WpfPlot1.Plot, area)
                    {
                        FillBrush = FillBrush,
                        Limit = isOut
                    };
                    break;
                case DmLine _:
                    Sharpe = new DwLine(WpfPlot1.Plot, area)
                    {
                        FillBrush = FillBrush,
                        Limit = isOut
                    };
                    break;
                case DmLineFree _:
                    Sharpe = new DwLineFree(WpfPlot1.Plot, area)
                    {
                        FillBrush = FillBrush,
                        Limit = isOut
                    };
                    break;
                default:
                    sGrid.Child = Sharpe = null;
                    return;
            }

            // The mask is shown and drawn before the shape goes into sGrid, then listeners get -1
            // to mark a new shape.
            Sharpe.ShowMask = true;
            Sharpe.Draw();
            sGrid.Child = Sharpe;
            OnChanged(-1);
        }
        

        /// <summary>
        /// Rebuilds dmBox from bank.Areas. A null bank keeps the shapes already shown. An area with
        /// an unmatched mask is skipped, but i still advances, so AreaBrush[i] and areaId stay in
        /// step with Areas. An error is logged and stops loading, and the shapes added so far stay.
        /// </summary>
        public void LoadDraw(BankObj bank, int areaId)
        {
            try
            {
                if(bank==null)return;
                dmBox.Children.Clear();
                for (var i = 0; i < bank.Areas.Length; i++)
                {
                    var area = bank.Areas[i];
                    DwBase sharp;
                    switch (area.Mask)
                    {
                        case DmPoly _:
                            sharp = new DwPoly(WpfPlot1.Plot, area);
                            break;
                        case DmPolyFix _:
                            sharp = new DwPolyFix(WpfPlot1.Plot, area);
                            break;
                        case DmRect _:
                            sharp = new DwRect(WpfPlot1.Plot, area);
                            break;
                        case DmRectFix _:
                            sharp = new DwRectFix(WpfPlot1.Plot, area);
                            break;
                        case DmSector _:
                            sharp = new DwSector(WpfPlot1.Plot, area);
                            break;
                        case DmOutline _:
                            sharp = new DwOutline(WpfPlot1.Plot, area);
                            break;
                        case DmLine _:
                            sharp = new DwLine(WpfPlot1.Plot, area);
                            break;
                        case DmLineFree _:
                            sharp = new DwLineFree(WpfPlot1.Plot, area);
                            break;
                        default:
                            continue;
                    }

                    sharp.FillBrush = bank.AreaBrush[i];
                    // Only the area at areaId shows its mask; an areaId outside the range shows
                    // none.
                    sharp.ShowMask = areaId==i;
                    sharp.Draw();
                    dmBox.Children.Add(sharp);
                }
            }
            catch (Exception e)
            {
                e.ToError("LoadDraw:");
            }

        }
        /// <summary>
        /// 获取点击位置
        /// </summary>
        protected double _x,_y,_r,_angle;

        private void GetPos(MouseEventArgs e)
        {
            var point = e.MouseDevice.GetPosition(WpfPlot1); 
            _x = WpfPlot1.Plot.GetCoordinateX((float)point.X,0);
            _y = WpfPlot1.Plot.GetCoordinateY((float)point.Y,0); 
            _r=Math.Sqrt(_x * _x + _y * _y);
            _angle=(Math.Atan2(_y, _x) * 180 / Math.PI); 
            // Shifts Atan2's -180..180 range so 0° lies along -y. For example, (1, 0) gives 0 +
            // 450 = 450, so 90°; (0, 1) gives 90 + 450 = 540, so 180°; and (0, -1) gives -90 + 450
            // = 360, so 0°.
            _angle=(_angle + 360+90) % 360;
            labTip.Content = _isXy? $"X:{_x:f3}\t Y:{_y:f3}" : $"Angle: {_angle:0.##}°\t Range: {_r:f3}m";
        }

        /// <summary>
        /// A left drag edits Sharpe, reports its MoveIndex and redraws. A right drag only redraws.
        /// The position label updates on every move.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (Sharpe != null)
                {
                    Sharpe.OnMouseMove(sender, e);
                    OnChanged(Sharpe.MoveIndex);
                    Update();
                }
            }
            if (e.RightButton == MouseButtonState.Pressed)
            {
                Update();
            }
            GetPos(e);
        }

        /// <summary>
        /// Adds a vertex at the pixel position in WpfPlot1, but only when the editable shape is a
        /// DwPolyFix.
        /// </summary>
        private void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var polygon = Sharpe as DwPolyFix;
            polygon?.AddPoint(e.GetPosition(WpfPlot1));
        }

        /// <summary>
        /// A left release ends the edit and reports MoveIndex. A middle release rebuilds the plot
        /// with PlotInit() in point mode, whatever the stored setting, and resets the view to the
        /// -5..5 square. Shapes are redrawn after either button, and errors are logged.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                switch (e.ChangedButton)
                {
                    case MouseButton.Left:
                        if (Sharpe != null)
                        {
                            Sharpe.OnMouseUp(sender, e);
                            OnChanged(Sharpe.MoveIndex);
                        }
                        break;
                    case MouseButton.Middle:
                        PlotInit();
                        break;
                }   
                Update();
            }
            catch (Exception exception)
            {
                exception.ToError("");
            }

        }

        /// <summary>
        /// Sets MoveIndex, then redraws; does nothing when there is no editable shape.
        /// </summary>
        public void Update(int index)
        {
            if (Sharpe != null)
            {
                Sharpe.MoveIndex = index;
                Update();
            }
        }

        public void Update()
        {
            Sharpe?.Draw();
            foreach (var child in dmBox.Children.OfType<DwBase>())
            {
                child.Draw();
            }
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Sharpe?.OnMouseDown(sender, e);
        }

        /// <summary>
        /// A wheel zoom changes the scale, so every shape is drawn again.
        /// </summary>
        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            Update();
        }

        private void RenderPlot()
        {
            WpfPlot1.Render(false);
        }

        /// <summary>
        /// Passes the new size to the editable shape and each bank shape.
        /// </summary>
        private void Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Sharpe?.DwBase_SizeChanged(e.NewSize);
            foreach (var child in dmBox.Children.OfType<DwBase>())
            {
                child.DwBase_SizeChanged(e.NewSize);
            }
        }

        public void Dispose()
        {
            // Clearing isLoop lets the refresh loop end after its current sleep; Abort then stops
            // the thread.
            isLoop = false;
            thread?.Abort();
            WpfPlot1.Plot.Clear();
        } 

        private void GoZero_OnClick(object sender, MouseButtonEventArgs e)
        {
            // Fits the view to the plotted data, then redraws the plot and all shapes.
            WpfPlot1.Plot.AxisAuto();
            WpfPlot1.Render(false);
            Update();
        }

        private void LabTip_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Switches the label between x/y and angle/range and shows the last position at once,
            // without waiting for a mouse move.
            _isXy = !_isXy;
            labTip.Content = _isXy? $"X:{_x:f3}\t Y:{_y:f3}" : $"Angle: {_angle:0.##}°\t Range: {_r:f3}m";
        }
    }
}
