using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using MouseComboDevice360King.MvvM.VM;

namespace MouseComboDevice360King.HelpBase
{
    /// <summary>
    /// 鼠标录制与回放：录制用低级鼠标钩子把动作写成脚本行，回放逐行交给 MouseScriptHelpBase 执行
    /// </summary>
    public static class MouseRecorderHelpBase
    {
        private delegate IntPtr LowLevelMouseProc(int nCode, IntPtr wParam, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct MSLLHOOKSTRUCT
        {
            public int X;
            public int Y;
            public uint MouseData;
            public uint Flags;
            public uint Time;
            public IntPtr ExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MSG
        {
            public IntPtr Hwnd;
            public uint Message;
            public IntPtr WParam;
            public IntPtr LParam;
            public uint Time;
            public int X;
            public int Y;
        }

        [DllImport("user32.dll", EntryPoint = "SetWindowsHookExW")]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelMouseProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "GetMessageW")]
        private static extern int GetMessage(out MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

        [DllImport("user32.dll", EntryPoint = "PostThreadMessageW")]
        private static extern bool PostThreadMessage(uint idThread, uint msg, IntPtr wParam, IntPtr lParam);

        private const int WH_MOUSE_LL = 14;
        private const uint WM_QUIT = 0x0012;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WM_MOUSEHWHEEL = 0x020E;

        /// <summary>
        /// 鼠标按键消息对应的脚本动作
        /// </summary>
        private static readonly Dictionary<int, string> ButtonActions = new Dictionary<int, string>
        {
            { 0x0201, "鼠标左键按下" }, { 0x0202, "鼠标左键抬起" },
            { 0x0204, "鼠标右键按下" }, { 0x0205, "鼠标右键抬起" },
            { 0x0207, "鼠标中键按下" }, { 0x0208, "鼠标中键抬起" },
        };

        /// <summary>
        /// 钩子回调（静态保存，防止被回收）
        /// </summary>
        private static readonly LowLevelMouseProc HookProc = HookCallback;
        private static IntPtr _hookId = IntPtr.Zero;
        private static Thread _hookThread;
        private static uint _hookThreadId;
        private static StreamWriter _writer;
        private static _2MouseRecordingModel _options;

        /// <summary>
        /// 距上一个录制动作的时间
        /// </summary>
        private static readonly Stopwatch Interval = new Stopwatch();

        /// <summary>
        /// 开始录制：在有消息循环的线程上安装低级鼠标钩子，动作逐行追加到 path
        /// </summary>
        /// <param name="path">录制文件路径</param>
        /// <param name="options">录制点击/移动间隔/滚轮/移动</param>
        public static void StartRecording(string path, _2MouseRecordingModel options)
        {
            try
            {
                StopRecording();
                _options = options;
                _writer = new StreamWriter(path, true, Encoding.UTF8) { AutoFlush = true };
                Interval.Restart();
                var ready = new ManualResetEvent(false);
                _hookThread = new Thread(() =>
                {
#pragma warning disable 618
                    //PostThreadMessage 需要系统线程 Id
                    _hookThreadId = (uint)AppDomain.GetCurrentThreadId();
#pragma warning restore 618
                    _hookId = SetWindowsHookEx(WH_MOUSE_LL, HookProc, Marshal.GetHINSTANCE(typeof(MouseRecorderHelpBase).Module), 0);
                    ready.Set();
                    MSG msg;
                    while (GetMessage(out msg, IntPtr.Zero, 0, 0) > 0)
                    {
                    }
                    UnhookWindowsHookEx(_hookId);
                    _hookId = IntPtr.Zero;
                    _writer.Close();
                    _writer = null;
                })
                {
                    IsBackground = true
                };
                _hookThread.Start();
                ready.WaitOne();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 停止录制：退出钩子线程的消息循环，卸载钩子并关闭文件
        /// </summary>
        public static void StopRecording()
        {
            try
            {
                if (_hookThread != null)
                {
                    PostThreadMessage(_hookThreadId, WM_QUIT, IntPtr.Zero, IntPtr.Zero);
                    _hookThread.Join();
                    _hookThread = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 低级鼠标钩子：按录制选项把动作写成脚本行
        /// </summary>
        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                if (nCode >= 0)
                {
                    var data = (MSLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(MSLLHOOKSTRUCT));
                    int message = (int)wParam;
                    short delta = (short)(data.MouseData >> 16);
                    string line = null;
                    if (message == WM_MOUSEMOVE && _options.CheckMobile)
                    {
                        line = $"鼠标移动到：{data.X},{data.Y}";
                    }
                    else if (ButtonActions.ContainsKey(message) && _options.CheckBoxClick)
                    {
                        //点击带位置，不录制移动也能在原位置回放
                        line = $"{ButtonActions[message]}：{data.X},{data.Y}";
                    }
                    else if (message == WM_MOUSEWHEEL && _options.CheckRollerSliding)
                    {
                        line = $"鼠标滚轮垂直{(delta < 0 ? "向下" : "向上")}滚动：{delta}";
                    }
                    else if (message == WM_MOUSEHWHEEL && _options.CheckRollerSliding)
                    {
                        //系统中正值为向右，脚本中负值为向右
                        line = $"鼠标滚轮水平{(delta > 0 ? "向右" : "向左")}滚动：{-delta}";
                    }
                    if (line != null)
                    {
                        long ms = Interval.ElapsedMilliseconds;
                        if (_options.CheckMotionInterval && ms > 0)
                        {
                            _writer.WriteLine($"ms{ms}");
                        }
                        Interval.Restart();
                        _writer.WriteLine(line);
                    }
                }
            }
            catch
            {
            }
            return CallNextHookEx(_hookId, nCode, wParam, lParam);
        }

        /// <summary>
        /// 回放鼠标录制文件的每一行
        /// </summary>
        /// <param name="filePath">录制文件路径</param>
        /// <param name="isLayBack">是否仍在回放，停止后不再回放下一行</param>
        public static void ReplayMouseScript(string filePath, Func<bool> isLayBack)
        {
            try
            {
                foreach (var line in File.ReadAllLines(filePath))
                {
                    if (!isLayBack())
                    {
                        return;
                    }
                    ReplayMouseScriptText(line);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 回放一行脚本
        /// </summary>
        /// <param name="line">脚本行</param>
        public static void ReplayMouseScriptText(string line)
        {
            MouseScriptHelpBase.SetMouseMacro(line);
        }
    }
}
