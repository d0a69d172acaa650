using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Interop;

namespace MouseComboDevice360King
{
    /// <summary>
    /// 全局快捷键注册/注销
    /// </summary>
    public static class GlobalHotKeyManagerHelpBase
    {
        [DllImport("user32.dll", EntryPoint = "RegisterHotKey", SetLastError = true)]
        private static extern bool NativeRegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll", EntryPoint = "UnregisterHotKey", SetLastError = true)]
        private static extern bool NativeUnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// 按住不重复触发
        /// </summary>
        private const uint MOD_NOREPEAT = 0x4000;

        /// <summary>
        /// 检测冲突时临时使用的ID
        /// </summary>
        private const int TestHotKeyId = 0x7FFF;

        /// <summary>
        /// 本程序已注册的快捷键（ID -> 按键）
        /// </summary>
        private static readonly Dictionary<int, Key> RegisteredKeys = new Dictionary<int, Key>();

        /// <summary>
        /// 在主窗口上注册全局快捷键（无修饰键）
        /// </summary>
        /// <param name="window">主窗口</param>
        /// <param name="id">快捷键ID</param>
        /// <param name="key">按键</param>
        /// <returns>是否注册成功</returns>
        public static bool RegisterHotKey(MainWindow window, int id, Key key)
        {
            if (key == Key.None) return false;
            bool result = NativeRegisterHotKey(new WindowInteropHelper(window).Handle, id, MOD_NOREPEAT, (uint)KeyInterop.VirtualKeyFromKey(key));
            if (result)
            {
                RegisteredKeys[id] = key;
            }
            return result;
        }

        /// <summary>
        /// 注销全局快捷键
        /// </summary>
        /// <param name="handle">窗口句柄</param>
        /// <param name="id">快捷键ID</param>
        public static void UnregisterHotKey(IntPtr handle, int id)
        {
            if (NativeUnregisterHotKey(handle, id))
            {
                RegisteredKeys.Remove(id);
            }
        }

        /// <summary>
        /// 快捷键是否已被系统或其他程序占用（本程序自己注册的不算）
        /// </summary>
        /// <param name="window">主窗口</param>
        /// <param name="key">按键</param>
        /// <param name="modifiers">修饰键</param>
        /// <returns>被占用返回true</returns>
        public static bool IsSystemHotkeyTaken(MainWindow window, Key key, ModifierKeys modifiers)
        {
            if (modifiers == ModifierKeys.None && RegisteredKeys.ContainsValue(key)) return false;
            IntPtr handle = new WindowInteropHelper(window).Handle;
            if (!NativeRegisterHotKey(handle, TestHotKeyId, (uint)modifiers | MOD_NOREPEAT, (uint)KeyInterop.VirtualKeyFromKey(key)))
            {
                return true;
            }
            NativeUnregisterHotKey(handle, TestHotKeyId);
            return false;
        }
    }
}
