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
