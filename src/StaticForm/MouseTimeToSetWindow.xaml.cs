/*
 * Asks for a wait time in milliseconds and turns it into one wait row for a mouse recording. The
 * text box accepts only digits and starts at 30, selected. Confirm builds a detail model from the
 * number, raises ConfirmChange with it and closes. Cancel and the close button just close without
 * raising anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using MouseComboDevice360King.MvvM.View;
using MouseComboDevice360King.MvvM.VM;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// MouseTimeToSetWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MouseTimeToSetWindow : Window
    {
        /// <summary>
        /// 确定更改
        /// </summary>
        public event Action<_2MouseRecordingDetailedModel> ConfirmChange;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MouseTimeToSetWindow()
        {
            // Controls must exist before the text box's input method and handlers are set below.
            InitializeComponent();
            this.Loaded += MouseTimeToSetWindow_Loaded;
            //设置文本框的输入法
            InputMethod.SetIsInputMethodEnabled(tbxms, false);
            // With the input method off, typed characters arrive as plain text, and this handler
            // rejects any that are not digits.
            tbxms.PreviewTextInput += Tbxms_PreviewTextInput;
        }

        /// <summary>
        /// 窗体加载：默认等待毫秒，焦点放到文本框
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void MouseTimeToSetWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The default of 30 is selected so that typing replaces it at once.
            tbxms.Text = "30";
            tbxms.Focus();
            tbxms.SelectAll();
        }

        /// <summary>
        /// 预览文本框输入事件
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void Tbxms_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // 定义正则表达式，只允许数字输入
            Regex regex = new Regex("^[0-9]+$");

            // 判断当前输入是否符合要求
            e.Handled = !regex.IsMatch(e.Text);
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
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

        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 确定按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // TryParse fails on empty text or a number too big for int. Zero is also refused, and
            // in every such case the window stays open. For example, "250" gives Values "250毫秒"
            // and Content "ms250".
            if (int.TryParse(tbxms.Text, out int ms) && ms > 0)
            {
                var tempModel = new _2MouseRecordingDetailedModel() {
                    Action = "等待毫秒",
                    Values = string.Format("{0}毫秒", ms),
                    Content = string.Format("ms{0}", ms),
                };
                // Subscribers get a new model with no serial number set; placing it in a list is
                // up to them.
                ConfirmChange?.Invoke(tempModel);
                this.Close();
            }
        }

        /// <summary>
        /// 取消按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
