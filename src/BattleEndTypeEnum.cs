/*
 * Names how a battle ended, with None before any result.
 */
namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// 対戦の終わり方
    /// </summary>
    public enum BattleEndTypeEnum
    {
        None,
        Win,
        Lose,
        Draw,
        Disconnect,
        Surrender
    }
}
