/*
 * Holds one rule for matching a battle message: the item it names, two search texts, the action it
 * yields and whether the holder is on the opposite side.
 */
namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// 持ち物を判定する対戦メッセージの組。SearchText1 に近い語と、最後の語が SearchText2 に近いときに Item と判定する。
    /// </summary>
    public class DecisionItem
    {
        public string Item { get; set; }

        public string SearchText1 { get; set; }

        public string SearchText2 { get; set; }

        /// <summary>
        /// 持ち物の持ち主がメッセージの側と逆になるとき true
        /// </summary>
        public bool IsPositionChange { get; set; }

        public ActionEnum Action { get; set; }

        /// <summary>
        /// Stores each argument unchanged; nothing is validated, so null texts are accepted.
        /// </summary>
        public DecisionItem(string item, string searchText1, string searchText2, bool isPositionChange, ActionEnum action)
        {
            Item = item;
            SearchText1 = searchText1;
            SearchText2 = searchText2;
            IsPositionChange = isPositionChange;
            Action = action;
        }
    }
}
