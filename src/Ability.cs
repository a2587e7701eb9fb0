namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// 特性 (abilities.csv の1行)
    /// </summary>
    public class Ability
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 特性名 (日本語)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 説明文
        /// </summary>
        public string Text { get; set; }
    }
}
