/*
 * Carries one mouse message from the low-level hook to the handler; the value is fixed at
 * construction.
 */
using System;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// フックしたマウスメッセージ
    /// </summary>
    public class MouseHookedEventArgs : EventArgs
    {
        public MouseHookedEventArgs(MouseMessage message)
        {
            Message = message;
        }

        /// <summary>
        /// 受け取ったメッセージ
        /// </summary>
        public MouseMessage Message { get; }
    }
}
