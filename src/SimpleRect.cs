namespace SimpleRectLibrary
{
    /// <summary>
    /// 画面上の矩形。設定に XML で保存されるのは X, Y, Width, Height だけで、Left と Top は X と Y の別名。
    /// </summary>
    public class SimpleRect
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>
        /// X と同じ値。XAML は Left に双方向でバインドする。
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double Left
        {
            get { return X; }
            set { X = value; }
        }

        /// <summary>
        /// Y と同じ値。
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double Top
        {
            get { return Y; }
            set { Y = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double Bottom
        {
            get { return Y + Height; }
        }

        /// <summary>
        /// 設定の XML 読み込み用
        /// </summary>
        public SimpleRect()
        {
        }

        public SimpleRect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
