// Stand-in for ScottPlot 4 (a renderer; not served here): one axis of the plot, its limits,
// its tick label format and the boundary and zoom limits that panning and zooming keep to.
using System;

namespace ScottPlot.Renderable
{
    public class Axis
    {
        internal double Min = -10, Max = 10;
        internal Func<double, string> Format = p => $"{p:0.##}";
        private double boundaryMin = double.NegativeInfinity, boundaryMax = double.PositiveInfinity;
        private double zoomInLimit, zoomOutLimit = double.PositiveInfinity;

        internal double Span => Max - Min;

        public void TickLabelFormat(Func<double, string> tickFormatter) => Format = tickFormatter;

        /// <summary>
        /// Panning and zooming keep the axis within min..max.
        /// </summary>
        public void SetBoundary(double min = double.NegativeInfinity, double max = double.PositiveInfinity)
        {
            boundaryMin = min;
            boundaryMax = max;
        }

        /// <summary>
        /// The smallest span that zooming in reaches.
        /// </summary>
        public void SetZoomInLimit(double minimumSpan) => zoomInLimit = minimumSpan;

        /// <summary>
        /// The largest span that zooming out reaches.
        /// </summary>
        public void SetZoomOutLimit(double maximumSpan) => zoomOutLimit = maximumSpan;

        /// <summary>
        /// Limits the axis's own size in pixels. The data area here is always the one set by
        /// Plot.ManualDataArea, so the axis has no size of its own and this changes nothing.
        /// </summary>
        public void SetSizeLimit(float? min = null, float? max = null, float? pad = null)
        {
        }

        /// <summary>
        /// Sets min..max widened by margin (a fraction of the span), its span held within the zoom
        /// limits about its centre, then moved inside the boundary (cut to it where wider).
        /// </summary>
        internal void Set(double min, double max, double margin = 0)
        {
            var centre = (min + max) / 2;
            var half = Math.Min(Math.Max((max - min) * (1 + margin), zoomInLimit), zoomOutLimit) / 2;
            min = centre - half;
            max = centre + half;
            if (min < boundaryMin)
            {
                max += boundaryMin - min;
                min = boundaryMin;
            }
            if (max > boundaryMax)
            {
                min = Math.Max(boundaryMin, min - (max - boundaryMax));
                max = boundaryMax;
            }
            Min = min;
            Max = max;
        }

        /// <summary>
        /// frac held so that zooming by it keeps the span within the zoom limits.
        /// </summary>
        internal double LimitZoom(double frac) => Math.Min(Math.Max(frac, Span / zoomOutLimit), Span / zoomInLimit);

        internal void Zoom(double frac, double at) => Set(at - (at - Min) / frac, at + (Max - at) / frac);
    }
}
