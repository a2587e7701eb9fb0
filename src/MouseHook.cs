/*
 * Installs a system-wide low-level mouse hook through user32 and turns each mouse message into a
 * call to the supplied handler. The constructor installs the hook, HookCallback runs for every
 * message and passes it on with CallNextHookEx, and the finalizer removes the hook once the object
 * is collected. The caller must therefore keep a reference for as long as events are wanted.
 */
using System;
using System.Runtime.InteropServices;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// 全体の低レベルマウスフック (WH_MOUSE_LL)。マウスメッセージごとにハンドラを呼ぶ。
    /// 参照が外れて回収されるときにフックを外す。
    /// </summary>
    public class MouseHook
    {
        private const int WH_MOUSE_LL = 14;

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        /// <summary>
        /// ネイティブ側が呼ぶコールバック。回収されないようにフィールドで持つ。
        /// </summary>
        private readonly HookProc hookProc;
        private readonly MouseHookedEventHandler handler;
        private readonly IntPtr hookHandle;

        /// <summary>
        /// フックを設定する。null のモジュール名は現在のプロセスの実行ファイルを指す。
        /// </summary>
        public MouseHook(MouseHookedEventHandler handler)
        {
            this.handler = handler;
            hookProc = HookCallback;
            // Thread ID 0 hooks every thread on the desktop; Windows calls a low-level hook on the
            // installing thread, which needs a message loop, and a zero handle means installation
            // failed.
            hookHandle = SetWindowsHookEx(WH_MOUSE_LL, hookProc, GetModuleHandle(null), 0);
        }

        ~MouseHook()
        {
            // Runs on the finalizer thread, not on the thread that installed the hook.
            UnhookWindowsHookEx(hookHandle);
        }

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // nCode が負のときは処理せずに次へ渡す決まり
            if (nCode >= 0)
            {
                // wParam carries the message number; values outside MouseMessage still cast, they
                // just have no named member.
                handler(this, new MouseHookedEventArgs((MouseMessage)wParam.ToInt32()));
            }
            return CallNextHookEx(hookHandle, nCode, wParam, lParam);
        }
    }
}
