using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MouseComboDevice360King.MvvM.View.Logins
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        public VM.LgoinViewVM VM { get; set; }
        public LoginWindow()
        {
            InitializeComponent();
            this.VM = new VM.LgoinViewVM();
            this.DataContext = VM;
            this.Loaded += LoginWindow_Loaded;
            this.VM.LoginSuccessChange += () =>
            {
                SettingsDefaultHelpBase.IsLogin = true;
                this.Close();
            };
        }

        private void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            WeChatScanCodeUC wxLogin = new WeChatScanCodeUC();
            PhoneUC phoneLogin = new PhoneUC();
            wxLogin.ScanCodeSuccessChange += VM.SetLoginSuccess;
            phoneLogin.ScanCodeSuccessChange += VM.SetLoginSuccess;
            wxLogin.FailureChange += LoginFailure;
            phoneLogin.FailureChange += LoginFailure;
            this.borderWxLogin.Child = wxLogin;
            this.borderPhoneLogin.Child = phoneLogin;
            //未登录时已开通会员，提示登录后绑定
            if (!string.IsNullOrWhiteSpace(SettingsDefaultHelpBase.OpenVipGuid))
            {
                this.tbkOpenVIPMessage.Text = "您已成功开通会员，请登录账号完成会员绑定";
            }
            else
            {
                this.tbkOpenVIPMessage.Visibility = Visibility.Collapsed;
            }
        }

        private void LoginFailure()
        {
            MessageBox.Show("登录失败，请稍后重试!", "登录提示", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch
            { }
        }

        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
