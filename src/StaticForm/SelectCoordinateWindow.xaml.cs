/*
 * Shows a topmost window with a cross cursor, where a label follows the pointer and displays its
 * screen position. A left-button release reports the position through GetCursorPosChange and
 * closes the window. Positions come from the Win32 GetCursorPos call rather than from WPF mouse
 * events, so they are physical screen pixels. A right-button release closes the window without
 * reporting.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using Cursors = System.Windows.Input.Cursors;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// SelectCoordinateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SelectCoordinateWindow : Window
    {
 

        // 结构体用于存储鼠标位置
        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            /// <summary>
            /// Sequential layout matches the native POINT that GetCursorPos fills: two 32-bit
            /// integers, X then Y.
            /// </summary>
            public int X;
            public int Y;
        }

        // 调用 User32 API 获取鼠标位置
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT lpPoint);
        public event Action<int, int, IntPtr> GetCursorPosChange;

        public SelectCoordinateWindow()
        {
            InitializeComponent();
            this.Loaded += SelectCoordinateWindow_Loaded;
            // 绑定鼠标移动事件
            this.MouseMove += SelectCoordinateWindow_MouseMove;
        }

        private void SelectCoordinateWindow_MouseMove(object sender, MouseEventArgs e)
        {
            // 获取鼠标位置
            POINT p;
            GetCursorPos(out p);

            // 给标签加偏移量并更新位置
            int offsetX = 10;
            int offsetY = 10;
            // The label is placed through its margin using the pixel coordinates plus 10 on each
            // axis, so it sits beside the cursor rather than under it.
            myLabel.Margin = new Thickness(p.X+ offsetX, p.Y + offsetY, 0, 0);


            myLabel.Content = $"X: {p.X}, Y: {p.Y}";
        }

        private void SelectCoordinateWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //使界面在最前端
            Topmost = true;
            //将鼠标变为十字形
            Cursor = Cursors.Cross;
        }

        
        /// <summary>
        /// 鼠标左键抬起
        /// 选择了坐标点
        /// 保存坐标点
        /// 关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //使鼠标回到正常状态
            Cursor = Cursors.Arrow;

            //返回收集到的坐标点
            POINT p;
            GetCursorPos(out p);
            // The position is read again at release instead of reusing the last move, so the
            // reported point is where the button came up.
            GetCursorPosChange?.Invoke(p.X, p.Y,IntPtr.Zero);

           
            // The window closes only after the event, so subscribers receive the point while it is
            // still open.
            Close();
        }

        /// <summary>
        /// 鼠标右键抬起
        /// 直接关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Close();
        }

    }
}
