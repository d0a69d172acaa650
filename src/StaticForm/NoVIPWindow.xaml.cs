using System;
using System.Windows;
using System.Windows.Input;
using MouseComboDevice360King.MvvM.View;
using static MouseComboDevice360King.GlobalEnumHelpBase;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// NoVIPWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NoVIPWindow : Window
    {
        /// <summary>
        /// 继续值
        /// </summary>
        string ContinueValue;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="continueValue">继续值</param>
        public NoVIPWindow(string continueValue = "继续试用")
        {
            InitializeComponent();
            this.Loaded += NoVIPWindow_Loaded;
            this.ContinueValue = continueValue;
        }

        /// <summary>
        /// 加载时显示继续按钮的文本
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void NoVIPWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.btnContinue.Content = this.ContinueValue;
        }

        /// <summary>
        /// 关闭系统
        /// </summary>
        public event Action ShutdownSysEven;



        /// <summary>
        /// 窗体更改
        /// </summary>
        public event Action CloseChangeEven;

        /// <summary>
        /// 开通会员
        /// </summary>
        public event Action OnOpenVipEvenChange;

        #region 触发事件处理--触发器

        /// <summary>
        /// 关闭系统按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            ShutdownSysEven?.Invoke();
            this.DialogResult = false;
        }

        /// <summary>
        /// 继续试用单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            CloseChangeEven?.Invoke();
            this.DialogResult = false;
        }

        /// <summary>
        /// 开通会员单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnOpenVIP_Click(object sender, RoutedEventArgs e)
        {
            OnOpenVipEvenChange?.Invoke();
            OpenVIPWindow window = new OpenVIPWindow(0.0d);
            try
            {
                window.Owner = App.Current.MainWindow;
            }
            catch
            {
            }
            //当窗口关闭后定位窗体为激活状态
            window.Closed += OpenVIP_Closed;
            window.Show();
            //关闭窗体
            this.DialogResult = true;
        }

        /// <summary>
        /// 当开通VIP窗体关闭后
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void OpenVIP_Closed(object sender, EventArgs e)
        {
            MainWindow.Pub_Initialize.Activate();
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

        #endregion

    }
}
