using System.Windows;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// TermsOfServiceWindow.xaml 的交互逻辑(会员服务条款)
    /// </summary>
    public partial class TermsOfServiceWindow : Window
    {
        public TermsOfServiceWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
