/*
 * Lists the mark styles the canvas can draw, plus None and OnTheTop.
 */
namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// キャンバスに付ける印の種類
    /// </summary>
    public enum PokeModeEnum
    {
        Free,
        OX,
        CheckCross,
        CheckCircle,
        NumberCross,
        NumberCircle,
        None,
        OnTheTop
    }
}
