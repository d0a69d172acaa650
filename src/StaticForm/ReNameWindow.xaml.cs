/*
 * Shows a dialog where the user edits only the name part of a file path, with the folder and
 * extension kept apart. The rebuilt full path is handed to subscribers of ConfirmNameChanged. The
 * constructor stores the path and fills the text controls on Loaded. Confirming joins the original
 * directory, the edited name and the extension text, raises the event and closes. If building the
 * path throws, a warning is shown and the dialog stays open.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// ReNameWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReNameWindow : Window
    {
        private string FilePath { get; set; }

        public event Action<string> ConfirmNameChanged;
        public ReNameWindow(string filePath)
        {
            InitializeComponent();
            this.FilePath = filePath;
            // The controls are filled on Loaded, not here, so the name box can take keyboard focus
            // once the window is actually shown.
            this.Loaded += ReNameWindow_Loaded;
        }

        /// <summary>
        /// 窗口加载：显示原文件名和扩展名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReNameWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                tbkFilePath.Text = FilePath;
                tbkReName.Text = Path.GetFileNameWithoutExtension(FilePath);
                tbkExtension.Text = Path.GetExtension(FilePath);
                tbkReName.Focus();
                // With the whole name selected, typing replaces it at once, and the extension
                // stays untouched in its own box.
                tbkReName.SelectAll();
            }
            catch
            {

            }
        }
        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string FileDirectory = System.IO.Path.GetDirectoryName(FilePath);
                // For example, the path C:\a\b.txt with the name edited to c gives C:\a\c.txt.
                // Trim on the next line strips whitespace only at the two ends of the whole path.
                string newFilePath = Path.Combine(FileDirectory, tbkReName.Text + tbkExtension.Text);
                ConfirmNameChanged?.Invoke(newFilePath.Trim());
                this.Close();
                return;
            }
            catch (Exception err)
            {
                //重命名失败时不关闭窗口，提示后可以改好名称再确定
                WarningMessageWindow window = new WarningMessageWindow(GlobalEnumHelpBase.WarningMessageType.Prompt, "提示", "重命名失败", $"文件没有重命名，请检查名称后重试。{err.Message}");
                window.ShowDialog();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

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

    }
}
