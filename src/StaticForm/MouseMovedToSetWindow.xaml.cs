/*
 * Builds a move-cursor step from typed or picked screen coordinates plus an optional wait. The
 * three boxes accept digits only and get default values when the window loads. A picker button
 * hides this window and the main window while SelectCoordinateWindow runs, and the picked point is
 * copied back into the X and Y boxes. Confirm turns the boxes into one or two recording entries
 * and passes them as an array through ConfirmChange before closing.
 */
using MouseComboDevice360King.MvvM.VM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// MouseMovedToSetWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MouseMovedToSetWindow : Window
    {
        /// <summary>
        /// Receives the move entry first, then the wait entry when there is one.
        /// </summary>
        public event Action<_2MouseRecordingDetailedModel[]> ConfirmChange;
        public MouseMovedToSetWindow()
        {
            InitializeComponent();
            InputMethod.SetIsInputMethodEnabled(tbxX, false);
            InputMethod.SetIsInputMethodEnabled(tbxY, false);
            InputMethod.SetIsInputMethodEnabled(tbxms, false);
            tbxX.PreviewTextInput += TbxX_PreviewTextInput;
            tbxY.PreviewTextInput += TbxX_PreviewTextInput;
            tbxms.PreviewTextInput += TbxX_PreviewTextInput;
            this.Loaded += MouseMovedToSetWindow_Loaded;
        }

        /// <summary>
        /// 窗体加载：默认坐标和等待毫秒，焦点放到X
        /// </summary>
        private void MouseMovedToSetWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Defaults are the point 0,0 and a 30 ms wait, set on load rather than in the
            // constructor.
            tbxX.Text = "0";
            tbxY.Text = "0";
            tbxms.Text = "30";
            tbxX.Focus();
            tbxX.SelectAll();
        }

        private void TbxX_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var r = new System.Text.RegularExpressions.Regex("^[0-9]+$");
            e.Handled = !r.IsMatch(e.Text);
        }

        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch
            {
            }
        }

        private void cbxSelectcoordinate_Click(object sender, RoutedEventArgs e)
        {
            // Both windows are minimized so the screen beneath is free for picking; ShowDialog
            // blocks until the picker closes, and only then are both restored.
            MainWindow.Pub_Initialize.WindowState = WindowState.Minimized;
            this.WindowState = WindowState.Minimized;
            SelectCoordinateWindow selectCoordinateWindow = new SelectCoordinateWindow();
            selectCoordinateWindow.GetCursorPosChange += SelectCoordinate_GetCursorPosChange;
            selectCoordinateWindow.ShowDialog();
            MainWindow.Pub_Initialize.WindowState = WindowState.Normal;
            this.WindowState = WindowState.Normal;
        }

        private void SelectCoordinate_GetCursorPosChange(int x, int y, IntPtr intPtr)
        {
            // The handle argument is ignored; only the coordinates are kept.
            tbxX.Text = x.ToString();
            tbxY.Text = y.ToString();
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            List<_2MouseRecordingDetailedModel> re = new List<_2MouseRecordingDetailedModel>();
            _2MouseRecordingDetailedModel r = new _2MouseRecordingDetailedModel();
            r.Action = "鼠标移动到";
            // X and Y are copied as typed, not parsed, e.g. X 120 and Y 45 give the values text
            // X:120,Y:45.
            r.Values = "X:" + tbxX.Text + "," + "Y:" + tbxY.Text;
            r.Content = "鼠标移动到：" + tbxX.Text + "," + tbxY.Text;
            re.Add(r);

            int ms = 0;
            // A wait entry is added only for a positive parsed value, so 0, empty text or an
            // overflowing number yields just the move entry; 30 gives an entry whose content is
            // ms30.
            if (int.TryParse(tbxms.Text,out ms) && ms > 0) {
                _2MouseRecordingDetailedModel r1 = new _2MouseRecordingDetailedModel();
                r1.Action = "等待毫秒";
                r1.Values = $"{ms}毫秒";
                r1.Content = $"ms{ms}";
                re.Add(r1);
            }

            ConfirmChange?.Invoke(re.ToArray());
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
