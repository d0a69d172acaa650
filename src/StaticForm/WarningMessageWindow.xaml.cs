using System;
using System.Windows;
using System.Windows.Input;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// WarningMessageWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WarningMessageWindow : Window
    {
        /// <summary>
        /// 确定
        /// </summary>
        public event Action OnConfirmChange;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="type">提示类型</param>
        /// <param name="title">标题</param>
        /// <param name="message">提示内容</param>
        /// <param name="detail">详细说明</param>
        public WarningMessageWindow(GlobalEnumHelpBase.WarningMessageType type, string title, string message, string detail)
        {
            InitializeComponent();
            this.Title = title;
            this.tbkTitle.Text = title;
            this.tbkMessage.Text = message;
            this.tbkDetail.Text = detail;
        }

        /// <summary>
        /// 确定按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            OnConfirmChange?.Invoke();
            this.Close();
        }

        /// <summary>
        /// 取消/关闭按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 鼠标移动，窗体跟随
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch
            {
            }
        }
    }
}
