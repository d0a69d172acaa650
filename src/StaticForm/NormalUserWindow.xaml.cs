/*
 * Shows a simple information message: the constructor puts the title, heading and text into the
 * window, and loading sets a system information icon. The close, cancel and confirm buttons all
 * just close the window without setting a result, so a caller can't tell which one was used.
 * Hovering the AI button opens a popup only while the pointer stays over it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static MouseComboDevice360King.GlobalEnumHelpBase;
using MouseComboDevice360King.HelpBase;
using MouseComboDevice360King.MvvM.View;
using MouseComboDevice360King.MvvM.VM;
using MouseComboDevice360King.MvvM.Model;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// NormalUserWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NormalUserWindow : Window
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="messageTitle">大标题</param>
        /// <param name="messageText">内容</param>
        public NormalUserWindow(string title = "提示", string messageTitle = "信息提示", string messageText = "")
        {
            // The text controls below exist only after InitializeComponent.
            InitializeComponent();
            this.Loaded += NormalUserWindow_Loaded;
            // The AI button is made visible for every message shown.
            this.btnAI.Visibility = Visibility.Visible;
            // The title argument goes to the top title text, and messageTitle goes to the heading
            // in the message body.
            this.tbkMessageTitle.Text = title;
            this.RunMessageTitle.Text = messageTitle;
            this.RunMessageText.Text = messageText;
        }

        /// <summary>
        /// 加载时显示提示图标
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void NormalUserWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The Windows information icon handle is converted to a WPF BitmapSource;
            // Int32Rect.Empty means the whole icon is used.
            this.imageIcon.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Information.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        #region 触发事件处理--触发器

        /// <summary>
        /// 鼠标移动，窗体跟随
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is not down, and that is swallowed.
                this.DragMove();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 关闭窗体按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// 按钮单击取消
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, just like confirm and the close button.
            this.Close();
        }

        /// <summary>
        /// 确定按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 鼠标进入
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnAI_MouseEnter(object sender, MouseEventArgs e)
        {
            // The popup opens when the pointer enters the button and closes when it leaves.
            this.MyPopup.IsOpen = true;
        }

        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnAI_MouseLeave(object sender, MouseEventArgs e)
        {
            this.MyPopup.IsOpen = false;
        }
    }
}
