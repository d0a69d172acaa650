/*
 * Runs a region picker over a canvas: the user drags out a rectangle, then may resize it with
 * eight ellipse handles or move it. On confirm the window captures that screen area to a PNG and
 * reports the corners and file path through ConfirmChange. The canvas mouse handlers draw the
 * first rectangle, and once it has a nonzero size IsSelectionBorder diverts later presses to the
 * handle and border handlers. Every geometry change calls UpdateResizeHandles, which places the
 * handles and records the clamped corners, and then UpdateInfoLabel, which places the tool bar.
 * Escape or a right-button release closes the window without reporting anything.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Drawing.Imaging;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// RegionSelectorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RegionSelectorWindow : Window
    {
        /// <summary>
        /// Three gestures share this field: the press point of a new selection, the last pointer
        /// position during a resize (reset on each move), and the press point of a move.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// True from a handle press until its release; ResizeHandle_MouseMove acts only while it is
        /// set.
        /// </summary>
        private bool _isDragging = false;
        /// <summary>
        /// True from a press on the border until its release; SelectionBorder_MouseMove acts only
        /// while it is set.
        /// </summary>
        private bool _isMoving = false;

        /// <summary>
        /// Top-left of the border when a move began; move offsets are added to this origin, not to
        /// the current position.
        /// </summary>
        private Point _selectionStart;

        private bool _isSelecting = false;
        /// <summary>
        /// Refers to the same element as SelectionBorder and is read by UpdateResizeHandles, so
        /// InitializeSelection must run before any mouse handler fires.
        /// </summary>
        private Rectangle _selectionRectangle;
        /// <summary>
        /// Name of the pressed handle. ResizeHandle_MouseMove switches on it, so a handle whose
        /// name matches no case label leaves the size unchanged apart from the minimum-size clamp.
        /// </summary>
        private string _resizeDirection;

        /// <summary>
        /// Corners of the selection in canvas units, each axis clamped to at least 0. These are
        /// what ScreenshotImageSave captures and ConfirmChange reports.
        /// </summary>
        Point relativePointLeft;
        Point relativePointRight;
        /// <summary>
        /// Set once a rectangle of nonzero size exists; nothing in this class clears it again.
        /// </summary>
        bool IsSelectionBorder = false;



        /// <summary>
        /// Arguments are the top-left corner, the bottom-right corner, the saved screenshot path,
        /// and, in the call shown, IntPtr.Zero.
        /// </summary>
        public event Action<Point, Point,string,IntPtr> ConfirmChange;
        public RegionSelectorWindow()
        {
            InitializeComponent();
            InitializeSelection();
        }
        private void InitializeSelection()
        {
            _selectionRectangle = SelectionBorder; // 初始化选择矩形
        }
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Using the preview (tunnelling) event lets a right-button release anywhere in the window
        /// close it before child elements see the release.
        /// </summary>
        private void Window_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void CanvasArea_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Handles and the border mark their presses handled, so a press already taken by them
            // cannot start a new selection here.
            if (e.Handled)
            {
                return;
            }
            // Once a rectangle has been drawn, pressing on empty canvas no longer starts another
            // one.
            if (IsSelectionBorder)
            {
                return;
            }
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                _startPoint = e.GetPosition(CanvasArea);
                _isSelecting = true;
                // 重新设置起点并重置边框
                SelectionBorder.Visibility = Visibility.Visible;
                Canvas.SetLeft(SelectionBorder, _startPoint.X);
                Canvas.SetTop(SelectionBorder, _startPoint.Y);
                // Resetting to zero size at the press point keeps an old rectangle from showing
                // before the first move.
                SelectionBorder.Width = 0;
                SelectionBorder.Height = 0;
            }
        }

        private void CanvasArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsSelectionBorder)
            {
                return;
            }
            if (_isSelecting)
            {
                var currentPoint = e.GetPosition(CanvasArea);
                // Taking the minimum corner and the absolute differences lets the drag go in any
                // direction. Start (100,50) and current (40,80) give left 40, top 50, width 60,
                // height 30.
                var x = Math.Min(_startPoint.X, currentPoint.X);
                var y = Math.Min(_startPoint.Y, currentPoint.Y);
                var width = Math.Abs(_startPoint.X - currentPoint.X);
                var height = Math.Abs(_startPoint.Y - currentPoint.Y);

                Canvas.SetLeft(SelectionBorder, x);
                Canvas.SetTop(SelectionBorder, y);
                SelectionBorder.Width = width;
                SelectionBorder.Height = height;
                UpdateResizeHandles();
                UpdateInfoLabel();
            }
        }

        private void CanvasArea_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_isSelecting)
            {
                _isSelecting = false;
                // A click without movement leaves a zero width or height, so the canvas stays in
                // drawing mode and the next press starts over.
                if (SelectionBorder.Width > 0 && SelectionBorder.Height > 0)
                {
                    // 显示控制按钮并允许调整
                    IsSelectionBorder = true;
                }
            }
        }

        /// <summary>
        /// Centres each of the eight handles on a corner or edge midpoint, shifted outward by small
        /// fixed offsets. It then stores the border's corners, clamped to 0, and writes them to the
        /// coordinate text runs.
        /// </summary>
        private void UpdateResizeHandles()
        {
            var left = Canvas.GetLeft(_selectionRectangle);
            var top = Canvas.GetTop(_selectionRectangle);
            var width = _selectionRectangle.Width;
            var height = _selectionRectangle.Height;

            // 设置拖拽点的位置
            Canvas.SetLeft(ResizeTopLeft, left - ResizeTopLeft.Width / 2-5);
            Canvas.SetTop(ResizeTopLeft, top - ResizeTopLeft.Height / 2-3);
            ResizeTopLeft.Visibility = Visibility.Visible;

            Canvas.SetLeft(ResizeTopRight, left + width - ResizeTopRight.Width / 2+5);
            Canvas.SetTop(ResizeTopRight, top - ResizeTopRight.Height / 2-3);
            ResizeTopRight.Visibility = Visibility.Visible;

            Canvas.SetLeft(ResizeBottomLeft, left - ResizeBottomLeft.Width / 2-5);
            Canvas.SetTop(ResizeBottomLeft, top + height - ResizeBottomLeft.Height / 2+5);
            ResizeBottomLeft.Visibility = Visibility.Visible;

            Canvas.SetLeft(ResizeBottomRight, left + width - ResizeBottomRight.Width / 2+5);
            Canvas.SetTop(ResizeBottomRight, top + height - ResizeBottomRight.Height / 2+5);
            ResizeBottomRight.Visibility = Visibility.Visible;

            Canvas.SetLeft(ResizeTop, left + width / 2 - ResizeTop.Width / 2);
            Canvas.SetTop(ResizeTop, top - ResizeTop.Height / 2-5);
            ResizeTop.Visibility = Visibility.Visible;

            Canvas.SetLeft(ResizeBottom, left + width / 2 - ResizeBottom.Width / 2);
            Canvas.SetTop(ResizeBottom, top + height - ResizeBottom.Height / 2+7);
            ResizeBottom.Visibility = Visibility.Visible;

            Canvas.SetLeft(ResizeLeft, left - ResizeLeft.Width / 2-5);
            Canvas.SetTop(ResizeLeft, top + height / 2 - ResizeLeft.Height / 2);
            ResizeLeft.Visibility = Visibility.Visible;

            Canvas.SetLeft(ResizeRight, left + width - ResizeRight.Width / 2+5);
            Canvas.SetTop(ResizeRight, top + height / 2 - ResizeRight.Height / 2);
            ResizeRight.Visibility = Visibility.Visible;

            //选择左上角与右下角的位置

            var LeftX = Canvas.GetLeft(SelectionBorder);
            var LeftY = Canvas.GetTop(SelectionBorder);
            var RightX = LeftX + SelectionBorder.Width;
            var RightY = LeftY + SelectionBorder.Height;
            //标签左上角
            relativePointLeft.X = LeftX;
            // A border moved past the top or left edge has a negative position. Clamping the
            // stored corner to 0 shrinks the captured area to start at the canvas edge.
            if (relativePointLeft.X < 0)
            {
                relativePointLeft.X = 0;
            }
            relativePointLeft.Y = LeftY;
            if (relativePointLeft.Y < 0)
            {
                relativePointLeft.Y = 0;
            }
          
            runLeftX.Text = relativePointLeft.X.ToString();
            runLeftY.Text = relativePointLeft.Y.ToString();
            //标签右下角
      

            relativePointRight.X = RightX;
            if (relativePointRight.X < 0)
            {
                relativePointRight.X = 0;
            }
            relativePointRight.Y = RightY;
            if (relativePointRight.Y < 0)
            {
                relativePointRight.Y = 0;
            }

            runRightX.Text = relativePointRight.X.ToString();
            runRightY.Text = relativePointRight.Y.ToString();
        }
        /// <summary>
        ///  更新检测功能菜单的区域
        /// </summary>
        public void UpdateInfoLabel()
        {
            // A collapsed border has nothing to anchor the tool bar to, so it is left where it is.
            if (SelectionBorder.Visibility == Visibility.Collapsed)
            {
                return;
            }

            UpdateButtonPosition();
            gridFunction.Visibility = Visibility.Visible;

        }

        // 缩放句柄鼠标事件
        private void ResizeHandle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse on the ellipse keeps move and up events arriving at it even when
            // the pointer leaves the small handle.
            _isDragging = true;
            _startPoint = e.GetPosition(CanvasArea);
            ((Ellipse)sender).CaptureMouse();

            // 设置拖拽方向
            _resizeDirection = (sender as Ellipse)?.Name;
            // Marking the press handled stops the canvas handler from starting a new selection.
            e.Handled = true;
        }

        private void ResizeHandle_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isDragging)
            {
                var currentPoint = e.GetPosition(CanvasArea);
                // dx and dy cover only the movement since the previous event, because _startPoint
                // is reset to the current point at the end of each pass.
                var dx = currentPoint.X - _startPoint.X;
                var dy = currentPoint.Y - _startPoint.Y;

                var left = Canvas.GetLeft(SelectionBorder);
                var top = Canvas.GetTop(SelectionBorder);
                var width = SelectionBorder.Width;
                var height = SelectionBorder.Height;

                switch (_resizeDirection)
                {
                    // Left and top handles move that edge: the origin shifts by the delta and the
                    // size shrinks by the same amount, so the opposite edge stays put. For
                    // example, left 100, width 50 and dx 20 give left 120, width 30, with the
                    // right edge still at 150.
                    case "ResizeTopLeft":
                        width -= dx;
                        height -= dy;
                        left += dx;
                        top += dy;
                        break;
                    case "ResizeTopRight":
                        width += dx;
                        height -= dy;
                        top += dy;
                        break;
                    case "ResizeBottomLeft":
                        width -= dx;
                        height += dy;
                        left += dx;
                        break;
                    case "ResizeBottomRight":
                        width += dx;
                        height += dy;
                        break;
                    case "ResizeTop":
                        height -= dy;
                        top += dy;
                        break;
                    case "ResizeBottom":
                        height += dy;
                        break;
                    case "ResizeLeft":
                        width -= dx;
                        left += dx;
                        break;
                    case "ResizeRight":
                        width += dx;
                        break;
                }

                // 限制最小尺寸
                if (width < 10) { left -= _resizeDirection.Contains("Left") ? 10 - width : 0; width = 10; }//拖左边时右边不动
                if (height < 10) { top -= _resizeDirection.Contains("Top") ? 10 - height : 0; height = 10; }//拖上边时下边不动

                Canvas.SetLeft(SelectionBorder, left);
                Canvas.SetTop(SelectionBorder, top);
                SelectionBorder.Width = width;
                SelectionBorder.Height = height;

                UpdateResizeHandles();
                UpdateInfoLabel();
                // Making the next delta start here applies each event's movement exactly once.
                _startPoint = currentPoint;
            }
        }

        private void ResizeHandle_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _isDragging = false;
            ((Ellipse)sender).ReleaseMouseCapture();
        }


        // 移动选择区域
        private void SelectionBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _isMoving = true;
            _startPoint = e.GetPosition(CanvasArea);
            // Each move places the border at this origin plus the total offset from the press
            // point, so moving is absolute while resizing is incremental.
            _selectionStart = new Point(Canvas.GetLeft(SelectionBorder), Canvas.GetTop(SelectionBorder));
            // Capture keeps the drag going when the pointer outruns the border between events.
            SelectionBorder.CaptureMouse();
            e.Handled = true;
        }

        private void SelectionBorder_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isMoving)
            {
                var currentPoint = e.GetPosition(CanvasArea);
                var dx = currentPoint.X - _startPoint.X;
                var dy = currentPoint.Y - _startPoint.Y;

                // Moving has no bounds here; the only limit is the corner clamping in
                // UpdateResizeHandles.
                Canvas.SetLeft(SelectionBorder, _selectionStart.X + dx);
                Canvas.SetTop(SelectionBorder, _selectionStart.Y + dy);

                UpdateResizeHandles();
                UpdateInfoLabel();
            }
        }

        private void SelectionBorder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _isMoving = false;
            SelectionBorder.ReleaseMouseCapture();
            UpdateInfoLabel();
        }

        /// <summary>
        /// Converts the stored corners to physical pixels, copies that screen area into a bitmap,
        /// saves it as PNG under AssemblyInfoHelpBase.RegionalImagePath and returns the path. On
        /// any exception it logs the error and returns null.
        /// </summary>
        public string ScreenshotImageSave()
        {
            string filePath = null;
            try
            {
                //界面坐标换算成屏幕像素（显示缩放大于100%时两者不同）
                Matrix toDevice = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
                // At 150% scaling M11 and M22 are 1.5, so a corner at (100, 40) becomes pixel
                // (150, 60); the int cast drops any fraction.
                int left = (int)(relativePointLeft.X * toDevice.M11);
                int top = (int)(relativePointLeft.Y * toDevice.M22);
                int right = (int)(relativePointRight.X * toDevice.M11);
                int bottom = (int)(relativePointRight.Y * toDevice.M22);

                //需要截图的尺寸
                int width = right - left;
                int height = bottom - top;
                // A zero or negative width or height, such as both corners clamped to 0, makes the
                // Bitmap constructor throw. That ends in the catch, so the method returns null.
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        // CopyFromScreen takes whatever is on screen at that moment, which is why
                        // the confirm handler first minimizes this window.
                        g.CopyFromScreen(left, top, 0, 0, new System.Drawing.Size(width, height));
                    }
                    // The file name carries the current time down to milliseconds, so repeated
                    // captures get distinct names.
                    filePath = System.IO.Path.Combine(AssemblyInfoHelpBase.RegionalImagePath, $"Regional_screenshot{DateTime.Now:yyyyMMddhhmmssfff}.png");
                    bitmap.Save(filePath, ImageFormat.Png);

                }
            }
            catch ( Exception ex)
            {
                LogHelpBase.LogException(ex, "error_log");
                filePath = null;//截图或保存失败，不返回未写成的文件
            }
            return filePath; 
        }
        #region 按钮监听事件

        /// <summary>
        /// 坐标点二次确认按钮
        /// 将坐标点的值传出去
        /// 关闭界面显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            //界面最小化是为了让调用的界面可以看到控件区域
            WindowState = WindowState.Minimized;

            //等待一点时间让界面最小化并重绘后再执行截图功能（不阻塞界面线程）
            await System.Threading.Tasks.Task.Delay(50);

            // On a null result the window is restored to maximized and the event is not raised, so
            // the user can adjust the region and confirm again.
            string filePath =  ScreenshotImageSave();
            if (filePath == null)
            {
                MessageBox.Show("区域截图失败，请重新选择区域。", "系统提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                WindowState = WindowState.Maximized;
                return;
            }

            //传递界面截图的文件路径，这样调用界面才能加载到背景
          
            ConfirmChange?.Invoke(relativePointLeft,relativePointRight,filePath,IntPtr.Zero);

            // The window closes only after the event, so subscribers run while it still exists.
            Close();
        }

        /// <summary>
        /// 取消按钮/关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCanle_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        /// <summary>
        /// 更新工具条到区域的坐标位
        /// </summary>
        private void UpdateButtonPosition()
        {
            // 获取 SelectionBorder 的位置和大小
            double left = Canvas.GetLeft(SelectionBorder);
            double top = Canvas.GetTop(SelectionBorder);
            double width = SelectionBorder.Width;
            double height = SelectionBorder.Height;

            // 获取屏幕尺寸
            double screenWidth = SystemParameters.WorkArea.Width;
            // WorkArea excludes the taskbar, so a tool bar position that would overlap it is
            // rejected.
            double screenHeight = SystemParameters.WorkArea.Height;

            // 获取按钮容器的大小
            double buttonWidth = gridFunction.ActualWidth;
            // Both sizes are 0 while gridFunction is collapsed. UpdateInfoLabel makes it visible
            // only after this call, so the first placement works with a zero-sized tool bar.
            double buttonHeight = gridFunction.ActualHeight;


            // 候选位置列表：右下角、左下角、左上角、右上角
            Position[] candidatePositions = new[]
            {
                new Position( left + width , top + height ), // 右下角
                new Position( left - buttonWidth , top + height ), // 左下角
                new Position( left - buttonWidth , top - buttonHeight ), // 左上角
                new Position( left + width , top - buttonHeight ) // 右上角
            };

            // i numbers the candidate under test, 1 to 4 in array order, and selects the offset
            // applied to the one chosen.
            int i = 0;
            // 尝试每个候选位置
            foreach (var position in candidatePositions)
            {
                i++;
                // The first candidate where a tool bar of the measured size lies wholly inside the
                // work area wins.
                if (
                      position.X >= 0 &&
                      position.Y >= 0 &&
                      (position.X + buttonWidth) <= screenWidth &&
                      (position.Y + buttonHeight) <= screenHeight
                   )
                {
                    // 符合条件，设置位置
                    var buttonLocationX = position.X;
                    var buttonLocationY = position.Y;
                    // The chosen point is shifted by one tool bar width and 12 units vertically.
                    // For example, a border at (100,100) sized 200×100 with a 120-wide tool bar
                    // gives candidate 1 at (300,200), and the tool bar goes to (180,212), just
                    // below the border and ending at its right edge.
                    if (i == 1)
                    {
                        buttonLocationX = position.X - gridFunction.ActualWidth;
                        buttonLocationY = position.Y + 12;

                    }
                    else if (i == 2)
                    {
                        buttonLocationX = position.X + gridFunction.ActualWidth;
                        buttonLocationY = position.Y + 12;

                    }
                    else if (i == 3)
                    {
                        buttonLocationX = position.X + gridFunction.ActualWidth;
                        buttonLocationY = position.Y - 12;
                    }
                    else if (i == 4)
                    {
                        buttonLocationX = position.X - gridFunction.ActualWidth;
                        buttonLocationY = position.Y - 12 ;
                    }
                    Canvas.SetLeft(gridFunction, buttonLocationX);
                    Canvas.SetTop(gridFunction, buttonLocationY);
                    return;
                }
            }

            // 如果所有候选位置都不符合条件，尝试适配屏幕
            Canvas.SetLeft(gridFunction, Math.Min(screenWidth - buttonWidth - gridFunction.ActualWidth, left + width - gridFunction.ActualWidth));
            Canvas.SetTop(gridFunction, Math.Min(screenHeight - buttonHeight, top + height));
        }



        // 用于位置候选的辅助结构
        private struct Position
        {
            /// <summary>
            /// X and Y give a candidate top-left for the tool bar in canvas units, before the
            /// per-candidate offset is applied.
            /// </summary>
            public double X { get; set; }
            public double Y { get; set; }

            public Position(double x, double y)
            {
                X = x;
                Y = y;
            }
        }
    }
   

}
