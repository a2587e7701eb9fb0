/*
 * Lists the kinds of action read from a battle message, with None for no match.
 */
namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// 対戦メッセージから読み取った行動
    /// </summary>
    public enum ActionEnum
    {
        None,
        SentOut,
        Atack,
        StatusMove,
        Change,
        Ability,
        Down,
        Item,
        ItemLost,
        ItemGetAndLost
    }
}
