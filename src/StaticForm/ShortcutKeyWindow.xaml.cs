using System;
using System.Windows;
using System.Windows.Input;
using MouseComboDevice360King.MvvM.Model;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// ShortcutKeyWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ShortcutKeyWindow : Window
    {
        /// <summary>
        /// 快捷按键模型
        /// </summary>
        ShortcutKeyModels KeyModels = new ShortcutKeyModels();

        /// <summary>
        /// 确认更改
        /// </summary>
        public event Action<ShortcutKeyModels> ConfirmChange;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ShortcutKeyWindow()
        {
            InitializeComponent();
            InputMethod.SetIsInputMethodEnabled(tbxms, false);
            tbxms.PreviewTextInput += Tbxms_PreviewTextInput;
            cmbShortcutKey.ItemsSource = AssemblyInfoHelpBase.ShortcutButtonArray;
            cmbShortcutKey.SelectedIndex = (int)KeyModels.ShortcutButtonType;
            tbxms.Text = KeyModels.Ms.ToString();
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
                KeyModels.ShortcutButtonType = (GlobalEnumHelpBase.ShortcutButtonTypeEnum)cmbShortcutKey.SelectedIndex;
                int ms = 0;
                if (int.TryParse(tbxms.Text, out ms))
                {
                    KeyModels.Ms = ms;
                }
                else
                {
                    KeyModels.Ms = 0;
                }
                ConfirmChange?.Invoke(KeyModels);
                Close();
            }
            catch
            {

            }
        }

        #endregion
    }
}
