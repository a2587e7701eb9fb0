/*
 * Tells which kind of mark a draw attempt produced, if any.
 */
namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// ポケモンへの印を描いた結果
    /// </summary>
    public enum PokemonOptionDrawEnum
    {
        CanNotDraw,
        DrawCross,
        DrawCircleOrNumber,
        DrawText
    }
}
