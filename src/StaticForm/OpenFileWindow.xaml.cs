/*
 * Edits a file path and a wait in milliseconds held in an OpenFileModels object. Loading creates
 * the object if none was given, fills both text boxes from it and limits the wait box to digits.
 * The browse button only fills the path box. Confirm checks the path, asks before accepting a file
 * that doesn't exist, writes both values into the same object and passes it to ConfirmChange
 * before closing. Because it writes into the object it was given, the caller's instance is
 * changed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using MouseComboDevice360King.MvvM.Model;
using MouseComboDevice360King.MvvM.VM;
using static MouseComboDevice360King.GlobalEnumHelpBase;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// OpenFileWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OpenFileWindow : Window
    {
        /// <summary>
        /// 文件模型
        /// </summary>
        private OpenFileModels FileModels;

        /// <summary>
        /// 确认更改
        /// </summary>
        public event Action<OpenFileModels> ConfirmChange;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileModels">文件模型</param>
        public OpenFileWindow(OpenFileModels fileModels = default)
        {
            // A null model is allowed here; it is replaced with a new one when the window loads.
            InitializeComponent();
            this.FileModels = fileModels;
            this.Loaded += OpenFileWindow_Loaded;
        }

        #region 触发事件处理--触发器

        /// <summary>
        /// 窗体加载：没有传入文件模型时新建，并把值显示到文本框
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void OpenFileWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.FileModels == null)
                    this.FileModels = new OpenFileModels();
                // The digit filter is attached on load, so it applies from the first keystroke.
                InputMethod.SetIsInputMethodEnabled(tbxms, false);
                tbxms.PreviewTextInput += Tbxms_PreviewTextInput;
                tbxFilePath.Text = this.FileModels.FilePath;
                // The stored wait is shown as plain digits, e.g. 0 for a new model.
                tbxms.Text = this.FileModels.Ms.ToString();
                tbxFilePath.Focus();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 等待毫秒只允许输入数字
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void Tbxms_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Each piece of typed text must be made only of digits, or it is dropped.
            e.Handled = !System.Text.RegularExpressions.Regex.IsMatch(e.Text, "^[0-9]+$");
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 取消按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 文件选择
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnSelectFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "All Files (*.*)|*.*";
                openFileDialog.Multiselect = false;

                // Cancelling the dialog leaves the path box unchanged.
                bool? result = openFileDialog.ShowDialog();
                if (result == true)
                {
                    this.tbxFilePath.Text = openFileDialog.FileName;
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 确定按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string tempFilePath = tbxFilePath.Text;
                // A blank path returns silently and keeps the window open.
                if (string.IsNullOrWhiteSpace(tempFilePath))
                    return;
                // FileHelpBase.IsValidPath decides whether the text counts as a path; if it does
                // not, a message is shown and the window stays open.
                if (!FileHelpBase.IsValidPath(tempFilePath))
                {
                    MessageBox.Show("这个文件路劲无效，请检查修改。", "系统提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (!File.Exists(tempFilePath))
                {
                    // A missing file is accepted only after OK; Cancel keeps the window open for
                    // another try.
                    if (MessageBoxResult.OK != MessageBox.Show("这个文件不存在，您确定要添加这个文件路径吗？", "系统提示", MessageBoxButton.OKCancel, MessageBoxImage.Question))
                    {
                        return;
                    }
                }
                FileModels.FilePath = tempFilePath;
                // Input is digits only, so parsing fails mainly on empty text or on a number
                // beyond int, e.g. "99999999999". Either case stores 0.
                if (int.TryParse(tbxms.Text, out int tempms))
                {
                    FileModels.Ms = tempms;
                }
                else
                {
                    FileModels.Ms = 0;
                }
                // The same instance passed to the constructor, or the one created on load, is
                // handed to subscribers.
                ConfirmChange?.Invoke(FileModels);
                this.Close();
            }
            catch
            {
            }
        }

        #endregion
    }
}
