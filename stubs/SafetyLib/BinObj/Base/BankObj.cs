// Stand-in for SafetyLib's bank (the safety-configuration library can't be had here): one
// selectable set of areas and the colours they are drawn in.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using SafetyLib.Sharpe.DwMask;

namespace SafetyLib.BinObj.Base
{
    /// <summary>
    /// AreaBrush[i] is the colour of Areas[i]: OSSD1 (OUT 1), OSSD2 (OUT 2), SSD (OUT 3).
    /// </summary>
    public abstract class BankObj
    {
        public int BankId { get; }

        public AreaObj[] Areas { get; }

        public Brush[] AreaBrush { get; } =
        {
            new SolidBrush(Color.FromArgb(160, 239, 83, 80)),
            new SolidBrush(Color.FromArgb(160, 255, 213, 79)),
            new SolidBrush(Color.FromArgb(160, 128, 222, 234))
        };

        protected BankObj(int bankId, params AreaObj[] areas)
        {
            BankId = bankId;
            Areas = areas;
        }

        /// <summary>
        /// A 200 x 200 picture of the masks, Y up, fitted around them and the scanner at 0, 0
        /// (at least 1 m across), each mask drawn by its outline. Lines stay lines; other masks are
        /// filled.
        /// </summary>
        public Image GetImage()
        {
            const int size = 200, pad = 10;
            var all = Areas.SelectMany(a => a.Mask.Outline()).Concat(new[] { PointF.Empty }).ToList();
            float x0 = all.Min(p => p.X), x1 = all.Max(p => p.X), y0 = all.Min(p => p.Y), y1 = all.Max(p => p.Y);
            var scale = (size - 2 * pad) / Math.Max(Math.Max(x1 - x0, y1 - y0), 1f);
            PointF ToPixel(PointF p) => new PointF(size / 2f + (p.X - (x0 + x1) / 2) * scale, size / 2f - (p.Y - (y0 + y1) / 2) * scale);

            var bmp = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                for (var i = 0; i < Areas.Length; i++)
                {
                    var mask = Areas[i].Mask;
                    var points = mask.Outline().Select(ToPixel).ToArray();
                    var brush = AreaBrush[i % AreaBrush.Length];
                    if (points.Length >= 3 && !(mask is DmLine || mask is DmLineFree)) g.FillPolygon(brush, points);
                    else if (points.Length >= 2)
                        using (var pen = new Pen(brush, 2))
                            g.DrawLines(pen, points);
                }
            }

            return bmp;
        }

        internal virtual void Write(BinaryWriter w)
        {
            foreach (var area in Areas) area.Write(w);
        }

        internal virtual void Read(BinaryReader r)
        {
            foreach (var area in Areas) area.Read(r);
        }
    }
}
