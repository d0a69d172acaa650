using System;
using System.Windows;
using System.Windows.Input;
using MouseComboDevice360King.MvvM.Model;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// OpenWEBWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OpenWEBWindow : Window
    {
        /// <summary>
        /// 网站模型
        /// </summary>
        OpenWEBModels WEBModels = new OpenWEBModels();

        /// <summary>
        /// 确认更改
        /// </summary>
        public event Action<OpenWEBModels> ConfirmChange;

        /// <summary>
        /// 构造函数
        /// </summary>
        public OpenWEBWindow()
        {
            InitializeComponent();
            InputMethod.SetIsInputMethodEnabled(tbxms, false);
            tbxms.PreviewTextInput += Tbxms_PreviewTextInput;
            tbxUrl.Text = WEBModels.Url;
            tbxms.Text = WEBModels.Ms.ToString();
            this.Loaded += (s, e) => tbxUrl.Focus();
        }

        #region 事件

        private void Tbxms_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9]+$"); //只允许输入数字
            e.Handled = !regex.IsMatch(e.Text);
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                base.DragMove();
            }
            catch
            {

            }
        }

        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(tbxUrl.Text))
                    return;
                WEBModels.Url = tbxUrl.Text.Trim();
                int ms = 0;
                if (int.TryParse(tbxms.Text, out ms))
                {
                    WEBModels.Ms = ms;
                }
                else
                {
                    WEBModels.Ms = 0;
                }
                ConfirmChange?.Invoke(WEBModels);
                Close();
            }
            catch
            {

            }
        }

        #endregion
    }
}
