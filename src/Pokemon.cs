using System.Collections.Generic;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// ポケモンの種族データ (pokemon.csv の1行)
    /// </summary>
    public class Pokemon
    {
        /// <summary>
        /// ID (図鑑番号5桁 + フォルム2桁 + 任意の接尾辞)
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 英語名 (小文字)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// タイプ ("ドラゴン/ゴースト" のように / 区切り)
        /// </summary>
        public string Types { get; set; }

        /// <summary>
        /// 種族値 (H A B C D S)
        /// </summary>
        public int[] BaseStats { get; set; } = new int[6];

        /// <summary>
        /// 特性名 (日本語)
        /// </summary>
        public List<string> Abilities { get; set; } = new List<string>();

        /// <summary>
        /// レベル50・個体値31での実数値 (H A B C D S) を返す
        /// </summary>
        /// <param name="effortValues">努力値 (H A B C D S)</param>
        /// <param name="up">性格で上がる能力 ("A"～"S"、無補正は "")</param>
        /// <param name="down">性格で下がる能力 ("A"～"S"、無補正は "")</param>
        /// <returns></returns>
        public int[] GetStats(int[] effortValues, string up, string down)
        {
            int[] stats = new int[6];
            stats[0] = (2 * BaseStats[0] + 31 + effortValues[0] / 4) * 50 / 100 + 60;
            for (int i = 1; i < 6; i++)
            {
                int value = (2 * BaseStats[i] + 31 + effortValues[i] / 4) * 50 / 100 + 5;
                string letter = "HABCDS"[i].ToString();
                if (letter == up)
                {
                    value = value * 11 / 10;
                }
                else if (letter == down)
                {
                    value = value * 9 / 10;
                }
                stats[i] = value;
            }
            return stats;
        }
    }
}
