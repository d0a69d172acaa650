using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Input;
using MouseComboDevice360King.MvvM.VM;
using static MouseComboDevice360King.GlobalEnumHelpBase;

namespace MouseComboDevice360King
{
    /// <summary>
    /// 鼠标宏脚本：逐行执行鼠标宏/鼠标录制的每一行，所有键盘鼠标输入都经过这里
    /// </summary>
    public static class MouseScriptHelpBase
    {
        [DllImport("user32.dll")]
        private static extern bool SetCursorPos(int x, int y);

        [DllImport("user32.dll")]
        private static extern void mouse_event(uint dwFlags, int dx, int dy, int dwData, UIntPtr dwExtraInfo);

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        /// <summary>
        /// 垂直滚轮
        /// </summary>
        private const uint MOUSEEVENTF_WHEEL = 0x0800;

        /// <summary>
        /// 水平滚轮
        /// </summary>
        private const uint MOUSEEVENTF_HWHEEL = 0x1000;

        /// <summary>
        /// 按键抬起
        /// </summary>
        private const uint KEYEVENTF_KEYUP = 0x0002;

        /// <summary>
        /// 左键、中键、右键（MouseButtonTypeEnum 的顺序）
        /// </summary>
        private static readonly string[] ButtonNames = { "鼠标左键", "鼠标中键", "鼠标右键" };

        /// <summary>
        /// 左键、中键、右键按下的标志，抬起的标志是它的两倍
        /// </summary>
        private static readonly uint[] ButtonDownFlags = { 0x0002, 0x0020, 0x0008 };

        /// <summary>
        /// 按下后保持的修饰键（Ctrl/Shift/Alt/Win），到下一个抬起动作后松开
        /// </summary>
        private static readonly List<byte> HeldKeys = new List<byte>();

        /// <summary>
        /// 在当前鼠标位置按下/抬起鼠标按键
        /// </summary>
        public static void MouseButton(MouseButtonTypeEnum button, bool down)
        {
            uint flag = ButtonDownFlags[(int)button];
            mouse_event(down ? flag : flag << 1, 0, 0, 0, UIntPtr.Zero);
        }

        /// <summary>
        /// 按下/抬起键盘按键（虚拟键码）
        /// </summary>
        public static void KeyEvent(byte virtualKey, bool down)
        {
            keybd_event(virtualKey, 0, down ? 0 : KEYEVENTF_KEYUP, UIntPtr.Zero);
        }

        /// <summary>
        /// 执行鼠标宏的一行，不认识的行不做任何事
        /// </summary>
        /// <param name="line">如 ms30、鼠标移动到：x,y、鼠标左键按下：x,y、键盘A键按下：44</param>
        public static void SetMouseMacro(string line)
        {
            try
            {
                int index = line.IndexOf('：');
                string head = index < 0 ? line : line.Substring(0, index);
                string value = index < 0 ? "" : line.Substring(index + 1);
                int button = head.Length == 6 ? Array.IndexOf(ButtonNames, head.Substring(0, 4)) : -1;
                bool down = head.EndsWith("按下");
                int ms;
                if (line.StartsWith("ms") && int.TryParse(line.Substring(2), out ms))
                {
                    Thread.Sleep(ms);
                }
                else if (head == "鼠标移动到")
                {
                    var xy = value.Split(',');
                    SetCursorPos(int.Parse(xy[0]), int.Parse(xy[1]));
                }
                else if (button >= 0 && (down || head.EndsWith("抬起")))
                {
                    var xy = value.Split(',');
                    int x = int.Parse(xy[0]), y = int.Parse(xy[1]);
                    //鼠标宏编辑写入的0,0表示在当前位置点击，录制写入的是点击时的位置
                    if (x != 0 || y != 0)
                    {
                        SetCursorPos(x, y);
                    }
                    MouseButton((MouseButtonTypeEnum)button, down);
                    if (!down)
                    {
                        ReleaseHeldKeys();
                    }
                }
                else if (head.StartsWith("鼠标滚轮垂直"))
                {
                    mouse_event(MOUSEEVENTF_WHEEL, 0, 0, int.Parse(value), UIntPtr.Zero);
                }
                else if (head.StartsWith("鼠标滚轮水平"))
                {
                    //脚本中负值为向右，系统中正值为向右
                    mouse_event(MOUSEEVENTF_HWHEEL, 0, 0, -int.Parse(value), UIntPtr.Zero);
                }
                else if (head.StartsWith("键盘") && (down || head.EndsWith("抬起")))
                {
                    if (value.StartsWith("0x"))
                    {
                        //修饰键写的是虚拟键码，按下后保持到下一个抬起动作
                        byte vk = Convert.ToByte(value, 16);
                        KeyEvent(vk, down);
                        if (down)
                        {
                            HeldKeys.Add(vk);
                        }
                    }
                    else
                    {
                        KeyEvent(ToVirtualKey(value), down);
                        if (!down)
                        {
                            ReleaseHeldKeys();
                        }
                    }
                }
                else if (head.StartsWith("快捷按键"))
                {
                    //修饰键虚拟键码,按键
                    var keys = value.Split(',');
                    byte modifier = Convert.ToByte(keys[0], 16), key = ToVirtualKey(keys[1]);
                    KeyEvent(modifier, true);
                    KeyEvent(key, true);
                    KeyEvent(key, false);
                    KeyEvent(modifier, false);
                }
                else if (line.StartsWith("启动程序") || line.StartsWith("打开网站,") || line.StartsWith("打开文件,"))
                {
                    Process.Start(_2MouseRecordingDetailedModel.FromLine(line).Values);
                }
                else if (line.StartsWith("关闭程序"))
                {
                    foreach (var process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(_2MouseRecordingDetailedModel.FromLine(line).Values)))
                    {
                        process.Kill();
                    }
                }
                else if (line.StartsWith("电脑任务关机"))
                {
                    ExitWindowsExHelpBase.GetEWX_SHUTDOWN();
                }
                else if (line.StartsWith("电脑任务重启"))
                {
                    ExitWindowsExHelpBase.GetEWX_REBOOT();
                }
                else if (line.StartsWith("电脑任务休眠"))
                {
                    ExitWindowsExHelpBase.GetSuspendState();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 松开保持按下的修饰键
        /// </summary>
        private static void ReleaseHeldKeys()
        {
            foreach (var vk in HeldKeys)
            {
                KeyEvent(vk, false);
            }
            HeldKeys.Clear();
        }

        /// <summary>
        /// WPF 的 Key 值转虚拟键码（单独一个方法，不执行按键行时不加载 WPF）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte ToVirtualKey(string key)
        {
            return (byte)KeyInterop.VirtualKeyFromKey((Key)int.Parse(key));
        }
    }
}
