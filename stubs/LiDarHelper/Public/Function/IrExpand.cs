// Stand-in for LiDarHelper's small functions (the LiDAR SDK can't be had here): the log
// (Log.txt beside the program), number parsing, the sensor's JSON replies, polar points and
// XML reading.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using Newtonsoft.Json;

namespace LiDarHelper.Public.Function
{
    public static class IrLogExpand
    {
        private static readonly object LogLock = new object();

        /// <summary>
        /// Writes o (an exception or a message) after prefix as one error line of the log.
        /// </summary>
        public static void ToError(this object o, string prefix = "") => Write("ERROR", prefix, o);

        public static void ToDebug(this object o, string prefix = "") => Write("DEBUG", prefix, o);

        private static void Write(string level, string prefix, object o)
        {
            lock (LogLock)
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "Log.txt",
                    $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {prefix}{o}{Environment.NewLine}");
        }
    }

    public static class IrPublicExpand
    {
        /// <summary>
        /// The value's text as an int, or defaultValue when it is null or not a whole number.
        /// </summary>
        public static int ToInt(this object value, int defaultValue = 0) =>
            int.TryParse(value?.ToString(), out var result) ? result : defaultValue;
    }

    public static class IrConvertFormat
    {
        /// <summary>
        /// Parses a UTF-8 JSON reply of the sensor.
        /// </summary>
        public static T Read<T>(byte[] data) => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data));

        /// <summary>
        /// The point at range (any unit, kept in the result) and angle (degrees, counted from +X
        /// towards +Y).
        /// </summary>
        public static PointF PointToPolar(float range, float angle)
        {
            var rad = angle * Math.PI / 180;
            return new PointF((float)(range * Math.Cos(rad)), (float)(range * Math.Sin(rad)));
        }
    }

    public static class IrXmlReader
    {
        /// <summary>
        /// The document in file (a relative name is beside the program), or null when there is
        /// no such file.
        /// </summary>
        public static XmlDocument ReadXml(string file)
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            if (!File.Exists(path)) return null;
            var doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        /// <summary>
        /// The children of the first element called name, or null when there is none.
        /// </summary>
        public static XmlNodeList GetNode(XmlDocument doc, string name) => doc.GetElementsByTagName(name).Item(0)?.ChildNodes;

        public static string GetAttrString(XmlNode node, string attr) => node.Attributes?[attr]?.Value;

        public static int GetAttrInt(XmlNode node, string attr) => GetAttrString(node, attr).ToInt();
    }
}
