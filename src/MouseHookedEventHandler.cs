namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// マウスフックがマウスメッセージごとに呼ぶハンドラ
    /// </summary>
    public delegate void MouseHookedEventHandler(object sender, MouseHookedEventArgs e);
}
