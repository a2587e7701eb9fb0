/*
 * Maps the WM_ mouse message numbers a low-level hook receives to named values.
 */
namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// 低レベルマウスフックが受け取るウィンドウメッセージ (WM_ の値)
    /// </summary>
    public enum MouseMessage
    {
        Move = 0x200,
        LDown = 0x201,
        LUp = 0x202,
        RDown = 0x204,
        RUp = 0x205,
        MDown = 0x207,
        MUp = 0x208,
        Wheel = 0x20A,
    }
}
