using System.Windows;
using System.Windows.Input;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// 运行时的置顶悬浮窗，单击按钮执行对应快捷键的操作
    /// </summary>
    public partial class SuspensionWindow : Window
    {
        /// <summary>
        /// 快捷键在KeyArray中的下标（快捷键ID = 下标 + 1）
        /// </summary>
        private readonly int KeyArrayIndex;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="key">快捷键</param>
        /// <param name="keyArrayIndex">快捷键在KeyArray中的下标</param>
        /// <param name="text">按钮文本</param>
        public SuspensionWindow(Key key, int keyArrayIndex, string text)
        {
            InitializeComponent();
            this.KeyArrayIndex = keyArrayIndex;
            this.btnSuspension.Content = $"{text}({key})";
            this.Loaded += SuspensionWindow_Loaded;
        }

        /// <summary>
        /// 显示在屏幕工作区右上角
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void SuspensionWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.Left = SystemParameters.WorkArea.Right - this.ActualWidth - 20;
            this.Top = SystemParameters.WorkArea.Top + 20;
        }

        /// <summary>
        /// 单击执行对应快捷键的操作
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnSuspension_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.Pub_Initialize.HotkeyAction(this.KeyArrayIndex + 1);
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
