using System;
using System.Windows;
using System.Windows.Input;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// ComputerTaskWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ComputerTaskWindow : Window
    {
        /// <summary>
        /// 确认更改
        /// </summary>
        public event Action<GlobalEnumHelpBase.ComputerTaskTypeEnum> ConfirmChange;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ComputerTaskWindow()
        {
            InitializeComponent();
            cmbComputerTask.ItemsSource = AssemblyInfoHelpBase.ComputerTaskArray;
            cmbComputerTask.SelectedIndex = 0;
        }

        #region 事件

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
                ConfirmChange?.Invoke((GlobalEnumHelpBase.ComputerTaskTypeEnum)cmbComputerTask.SelectedIndex);
                Close();
            }
            catch
            {

            }
        }

        #endregion
    }
}
