using MouseComboDevice360King.MvvM.View;
using MouseComboDevice360King.MvvM.View.Logins;
using MouseComboDevice360King.StaticForm;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace MouseComboDevice360King
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 全局快捷键消息
        /// </summary>
        private const int WM_HOTKEY = 0x0312;

        /// <summary>
        /// 主窗口实例
        /// </summary>
        public static MainWindow Pub_Initialize;

        #region 四个页面（只创建一次，切换时保留列表）
        private _1MouseClickUC page1;
        private _2MouseRecordingUC page2;
        private _3MouseScriptUC page3;
        private _4KeyboardConnectionUC page4;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            Pub_Initialize = this;
            this.Title = $"{AssemblyInfoHelpBase.Title} V{AssemblyInfoHelpBase.Version}";
            this.SourceInitialized += MainWindow_SourceInitialized;
            this.Closed += MainWindow_Closed;
            SetLoginUIViewItem();
            RefreshUserInfo();
        }

        /// <summary>
        /// 窗口句柄创建后挂接快捷键消息，并显示第一个页面
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
            this.rbtnPage1.IsChecked = true;
        }

        /// <summary>
        /// 关闭主窗口时注销快捷键并退出程序
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            IntPtr handle = new WindowInteropHelper(this).Handle;
            for (int id = 1; id <= 6; id++)
            {
                GlobalHotKeyManagerHelpBase.UnregisterHotKey(handle, id);
            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// 收到全局快捷键时执行（有弹窗遮罩时不执行）
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_HOTKEY)
            {
                if (MaskinVis.Visibility != Visibility.Visible)
                {
                    HotkeyAction(wParam.ToInt32());
                }
                handled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// 执行快捷键对应的操作
        /// </summary>
        /// <param name="id">快捷键ID（1~6，即KeyArray下标+1）</param>
        public void HotkeyAction(int id)
        {
            try
            {
                switch (id)
                {
                    case 1://开始/结束连点
                        page1?.StartOrStopClick();
                        break;
                    case 2://开始/停止录制
                        page2?.StartOrStopRecording();
                        break;
                    case 3://开始/停止回放（录制时不回放）
                        if (page2 != null && page2.MouseType != GlobalEnumHelpBase.MouseTypeEnum.On)
                        {
                            page2.StartOrStopReplayMouseScript();
                        }
                        break;
                    case 4://创建鼠标宏
                        page3?.BtnMouseMacro_Click(null, null);
                        break;
                    case 5://运行/停止鼠标宏
                        page3?.BtnRunMouseMacro_Click(null, null);
                        break;
                    case 6://开始/结束键盘连点
                        if (page4 != null)
                        {
                            if (page4.IsRecording)
                            {
                                page4.EndConnectDotsKeyboard();
                            }
                            else
                            {
                                page4.StartConnectDotsKeyboard();
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelpBase.LogException(ex, "error_log");
            }
        }

        /// <summary>
        /// 切换页面
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton)?.Uid)
            {
                case "1":
                    CC.Content = page1 ?? (page1 = new _1MouseClickUC());
                    break;
                case "2":
                    CC.Content = page2 ?? (page2 = new _2MouseRecordingUC());
                    break;
                case "3":
                    CC.Content = page3 ?? (page3 = new _3MouseScriptUC());
                    break;
                case "4":
                    CC.Content = page4 ?? (page4 = new _4KeyboardConnectionUC());
                    break;
            }
            SetPageHotKey();
        }

        /// <summary>
        /// 注销所有快捷键，再注册当前页面的快捷键
        /// </summary>
        private void SetPageHotKey()
        {
            try
            {
                IntPtr handle = new WindowInteropHelper(this).Handle;
                for (int id = 1; id <= 6; id++)
                {
                    GlobalHotKeyManagerHelpBase.UnregisterHotKey(handle, id);
                }
                var keyArray = AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray;
                if (CC.Content is _1MouseClickUC)
                {
                    GlobalHotKeyManagerHelpBase.RegisterHotKey(this, 1, keyArray[0].Key);
                }
                else if (CC.Content is _2MouseRecordingUC)
                {
                    GlobalHotKeyManagerHelpBase.RegisterHotKey(this, 2, keyArray[1].Key);
                    GlobalHotKeyManagerHelpBase.RegisterHotKey(this, 3, keyArray[2].Key);
                }
                else if (CC.Content is _3MouseScriptUC)
                {
                    GlobalHotKeyManagerHelpBase.RegisterHotKey(this, 4, keyArray[3].Key);
                    GlobalHotKeyManagerHelpBase.RegisterHotKey(this, 5, keyArray[4].Key);
                }
                else if (CC.Content is _4KeyboardConnectionUC)
                {
                    GlobalHotKeyManagerHelpBase.RegisterHotKey(this, 6, keyArray[5].Key);
                }
            }
            catch (Exception ex)
            {
                LogHelpBase.LogException(ex, "error_log");
            }
        }

        /// <summary>
        /// 是否会员
        /// </summary>
        /// <returns>会员返回true</returns>
        public bool IsVIP()
        {
            return AssemblyInfoHelpBase.UserConfig?.isreg == 1;
        }

        /// <summary>
        /// 显示/隐藏遮罩层
        /// </summary>
        /// <param name="visibility">可见性</param>
        public void SetMaskLayer(Visibility visibility)
        {
            MaskinVis.Visibility = visibility;
        }

        /// <summary>
        /// 显示开通会员提示窗口
        /// </summary>
        /// <param name="continueText">继续按钮的文本</param>
        public void NoVIPWindowShow(string continueText)
        {
            SetMaskLayer(Visibility.Visible);
            NoVIPWindow window = new NoVIPWindow(continueText);
            try
            {
                window.Owner = this;
            }
            catch
            {
            }
            //开通会员时遮罩由开通会员窗口关闭后取消
            if (window.ShowDialog() != true)
            {
                SetMaskLayer(Visibility.Collapsed);
            }
        }

        /// <summary>
        /// 显示帐号状态
        /// </summary>
        public void SetLoginUIViewItem()
        {
            this.Dispatcher.Invoke(() =>
            {
                var user = AssemblyInfoHelpBase.UserConfig;
                if (user == null)
                {
                    tbkUserState.Text = "未登录";
                }
                else
                {
                    tbkUserState.Text = $"{user.username}（{(user.isreg == 1 ? "会员" : "普通用户")}）";
                }
            });
        }

        /// <summary>
        /// 启动时刷新已保存用户的会员状态
        /// </summary>
        private void RefreshUserInfo()
        {
            var user = AssemblyInfoHelpBase.UserConfig;
            if (user == null) return;
            new Thread(() =>
            {
                try
                {
                    var dataModel = AssemblyInfoHelpBase.GetUserInfo(user.openid, user.username, user.logintype);
                    if (dataModel != null && dataModel.result == 200)
                    {
                        lock (AssemblyInfoHelpBase.ObjFilelock)
                        {
                            user.isreg = dataModel.isreg;
                            user.expiretime = dataModel.expiretime;
                            SettingsDefaultHelpBase.IsLogin = true;
                            UserConfigHelperBase.SetUserData(EncryptionHelperBase.Encrypt(JsonConvert.SerializeObject(user)));
                        }
                        SetLoginUIViewItem();
                    }
                }
                catch (Exception ex)
                {
                    LogHelpBase.LogException(ex, "error_log");
                }
            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// 打开登录窗口
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            SetMaskLayer(Visibility.Visible);
            LoginWindow login = new LoginWindow();
            try
            {
                login.Owner = this;
            }
            catch
            {
            }
            login.ShowDialog();
            SetMaskLayer(Visibility.Collapsed);
            SetLoginUIViewItem();
        }

        /// <summary>
        /// 打开设置窗口
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            SetMaskLayer(Visibility.Visible);
            SettingsWindow settings = new SettingsWindow();
            try
            {
                settings.Owner = this;
            }
            catch
            {
            }
            settings.ShowDialog();
            //设置窗口加载时把自己设为了应用主窗口，这里还原
            Application.Current.MainWindow = this;
            SetMaskLayer(Visibility.Collapsed);
        }
    }
}
