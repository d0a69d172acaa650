/*
 * Places this window over another window and captures screen regions to PNG. GetWpfRectFromHwnd
 * reads the target's pixel rectangle through Win32 and converts it to WPF device-independent units
 * using the monitor's effective DPI. ShowAtWindow then applies that rectangle to this window's
 * position and size. SetRegionalImageSave hides the border element, waits for the hidden state to
 * render, copies the given screen area into a bitmap, saves it, and shows the border again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// 用来显示窗口坐标的窗口 一般截图符合要求返回的区域坐标都是这个窗口的
    /// </summary>
    public partial class HighlightWindow : Window
    {


        public HighlightWindow()
        {
            InitializeComponent();


        }

        /// <summary>
        /// Mirrors the Windows MONITOR_DPI_TYPE values passed to GetDpiForMonitor. Only the
        /// effective value is used here.
        /// </summary>
        public enum MonitorDpiType
        {
            MDT_Effective_DPI = 0,
            MDT_Angular_DPI = 1,
            MDT_Raw_DPI = 2,
            MDT_Default = MDT_Effective_DPI
        }

        /// <summary>
        /// The field order Left, Top, Right, Bottom must match the Win32 RECT layout because
        /// GetWindowRect fills this struct through marshaling. Right and Bottom are edges, not
        /// sizes.
        /// </summary>
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);

        /// <summary>
        /// Returns an HRESULT, where 0 means success.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("shcore.dll")]
        public static extern int GetDpiForMonitor(IntPtr hmonitor, MonitorDpiType dpiType, out uint dpiX, out uint dpiY);

        /// <summary>
        /// Makes MonitorFromWindow return the nearest monitor when the window lies on none.
        /// </summary>
        public const uint MONITOR_DEFAULTTONEAREST = 2;

        /// <summary>
        /// 显示在指定窗口
        /// </summary>
        /// <param name="hwnd"></param>
        public void ShowAtWindow(IntPtr hwnd, out Rect wpfRect)
        {
            // 获取 WPF 坐标区域
            wpfRect = GetWpfRectFromHwnd(hwnd);

            // 更新当前窗口的大小和位置
            this.Left = wpfRect.Left;
            // The out rect is in WPF units, the same space as this window's Left, Top, Width and
            // Height.
            this.Top = wpfRect.Top;
            this.Width = wpfRect.Width;
            this.Height = wpfRect.Height;

            // 如果窗口尚未显示，可以在这里显示
            if (!this.IsVisible)
                this.Show();
        }

        /// <summary>
        /// 通过平台调用获取指定窗口的WPF区域
        /// </summary>
        public static Rect GetWpfRectFromHwnd(IntPtr hwnd)
        {
            RECT rect;
            // Rect.Empty has no usable coordinates, which keeps this case apart from a zero-sized
            // window.
            if (!GetWindowRect(hwnd, out rect))
                return Rect.Empty;

            // 获取所在显示器的DPI缩放因子
            IntPtr hMonitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
            uint dpiX, dpiY;
            // If the DPI query fails, the pixel values are returned unscaled, and these equal WPF
            // units only at 100% scaling.
            if (GetDpiForMonitor(hMonitor, MonitorDpiType.MDT_Effective_DPI, out dpiX, out dpiY) == 0)
            {
                // 96 DPI is the WPF unit base. At 150% scaling the monitor reports 144, which
                // gives a scale of 1.5.
                double scaleX = dpiX / 96.0;
                double scaleY = dpiY / 96.0;

                // 转换为WPF单位
                double wpfLeft = rect.Left / scaleX;
                double wpfTop = rect.Top / scaleY;
                // Example at scale 1.5: pixel edges Left 300 and Right 1500 give wpfLeft 200 and
                // wpfWidth 800.
                double wpfWidth = (rect.Right - rect.Left) / scaleX;
                double wpfHeight = (rect.Bottom - rect.Top) / scaleY;

                return new Rect(wpfLeft, wpfTop, wpfWidth, wpfHeight);
            }

            // 回退方案
            return new Rect(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
        }

        /// <summary>
        /// 指定区域截图并保存为图片(将会先隐藏边框然后截图，截图后恢复边框) 保存成功返回true 出现异常返回false
        /// </summary>
        /// <param name="imagePath">生成的png路径 需要带后缀如1.png</param>
        /// <param name="rect">自定义窗口矩形区域</param>
        /// <returns></returns>
        public bool SetRegionalImageSave(string imagePath, Rect rect)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.border.Visibility = Visibility.Hidden;
            }));
            // Invoke blocks until this empty action runs at Render priority, so work already
            // queued at that priority or above, including drawing the hidden border, is processed
            // first.
            Application.Current.Dispatcher.Invoke(new Action(() => { }), System.Windows.Threading.DispatcherPriority.Render);//等界面线程把隐藏的边框绘制出去
            System.Threading.Thread.Sleep(50);//再稍等屏幕刷新后截图

            bool IsOk = false;
            // 获取窗口的实际屏幕坐标
            int captureWidth = (int)rect.Width;
            // Sizes are truncated to whole pixels. A width or height of 0 makes the Bitmap
            // constructor throw, and the method then returns false.
            int captureHeight = (int)rect.Height;
            try
            {
                // 创建截图
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(captureWidth, captureHeight))
                {
                    // CopyFromScreen takes the rect's X and Y as screen pixel coordinates and
                    // copies to the bitmap's origin.
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        // 捕获屏幕区域
                        graphics.CopyFromScreen(
                            (int)rect.X,
                            (int)rect.Y,
                            0,
                            0,
                            new System.Drawing.Size(captureWidth, captureHeight)
                        );
                    }

                    // 保存截图
                    bitmap.Save(imagePath, System.Drawing.Imaging.ImageFormat.Png);
                    IsOk = true;
                }
            }
            catch
            {

            }
            // This runs outside the try, so the border is shown again whether or not the capture
            // succeeded.
            Application.Current.Dispatcher.Invoke(new Action(() => { this.border.Visibility = Visibility.Visible; }));//截图后恢复边框
            return IsOk;
        }
    }
}
