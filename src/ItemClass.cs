using System.Windows;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// 持ち物アイコン。ItemList の要素であり、設定 ItemClassList に XML で保存される。
    /// </summary>
    public class ItemClass
    {
        /// <summary>
        /// キャンバス上の左上の位置
        /// </summary>
        public Point Point { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// アイコン画像の pack URI
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// 設定の XML 読み込み用
        /// </summary>
        public ItemClass()
        {
        }

        public ItemClass(Point point, string name, string uri)
        {
            Point = point;
            Name = name;
            Uri = uri;
        }
    }
}
