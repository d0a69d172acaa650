using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;

namespace MouseComboDevice360King
{
    /// <summary>
    /// 键盘按键模拟
    /// </summary>
    public static class KeyBoardHelpBase
    {
        /// <summary>
        /// 按下组合键：先按控制键再按按键，长按后按相反顺序松开
        /// </summary>
        /// <param name="modifiers">控制键</param>
        /// <param name="key">按键</param>
        /// <param name="longPressMs">长按毫秒</param>
        public static void SendKeyCombination(ModifierKeys modifiers, Key key, uint longPressMs)
        {
            List<byte> keys = new List<byte>();
            if (modifiers.HasFlag(ModifierKeys.Control)) keys.Add((byte)KeyInterop.VirtualKeyFromKey(Key.LeftCtrl));
            if (modifiers.HasFlag(ModifierKeys.Alt)) keys.Add((byte)KeyInterop.VirtualKeyFromKey(Key.LeftAlt));
            if (modifiers.HasFlag(ModifierKeys.Shift)) keys.Add((byte)KeyInterop.VirtualKeyFromKey(Key.LeftShift));
            if (modifiers.HasFlag(ModifierKeys.Windows)) keys.Add((byte)KeyInterop.VirtualKeyFromKey(Key.LWin));
            keys.Add((byte)KeyInterop.VirtualKeyFromKey(key));
            foreach (byte vk in keys)
            {
                MouseScriptHelpBase.KeyEvent(vk, true);
            }
            Thread.Sleep((int)longPressMs);
            for (int i = keys.Count - 1; i >= 0; i--)
            {
                MouseScriptHelpBase.KeyEvent(keys[i], false);
            }
        }
    }
}
