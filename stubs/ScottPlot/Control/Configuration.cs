// Stand-in for ScottPlot 4 (a renderer; not served here): the settings of a plot control that
// PclView sets.
using System;
using System.Drawing;

namespace ScottPlot.Control
{
    public class Configuration
    {
        /// <summary>
        /// A middle click fits the axes to the data.
        /// </summary>
        public bool MiddleClickAutoAxis = true;

        /// <summary>
        /// A double click shows the time the last render took (the plot control here has no such
        /// display).
        /// </summary>
        public bool DoubleClickBenchmark = true;

        /// <summary>
        /// Screen pixels per device-independent pixel, as DpiMeasure found it.
        /// </summary>
        public double DpiStretchRatio { get; private set; } = 1;

        public void DpiMeasure()
        {
            using (var g = Graphics.FromHwnd(IntPtr.Zero))
                DpiStretchRatio = g.DpiX / 96;
        }
    }
}
