/*
 * Dialog for editing a start-or-close-program step. It fills a combo box with known executables
 * behind a leading "no program" entry, lets the user add .exe files through a file dialog, and
 * takes a start or close choice plus a millisecond value. The model is the caller's, or is created
 * in Loaded when none is given. On confirm, the delay and the selected path are written to the
 * model, which is then handed out through ConfirmChange before the window closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// ExEStartOrCloseWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ExEStartOrCloseWindow : Window
    {



        /// <summary>
        /// The model being edited. When the caller passes one, this is that same instance, so the
        /// radio handlers and the inserted placeholder change the caller's object directly.
        /// </summary>
        MouseComboDevice360King.MvvM.Model.ExEStartOrCloseModels StartOrCloseModels;


        /// <summary>
        /// Raised only by the confirm button and carries the edited model. Closing or cancelling
        /// raises nothing.
        /// </summary>
        public event Action<MouseComboDevice360King.MvvM.Model.ExEStartOrCloseModels> ConfirmChange;

        bool Is_Load = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="exEStartOrClose">要赋值的参数 可不传</param>
        public ExEStartOrCloseWindow(MouseComboDevice360King.MvvM.Model.ExEStartOrCloseModels exEStartOrClose = null)
        {
            InitializeComponent();
            // Disables IME input for the delay box so its text arrives through PreviewTextInput
            // for the digit filter below.
            System.Windows.Input.InputMethod.SetIsInputMethodEnabled(tbxms, false);
            this.tbxms.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(Tbxms_PreviewTextInput);
            StartOrCloseModels = exEStartOrClose;

            // Model setup and control filling wait for Loaded, when the XAML controls exist.
            this.Loaded += ExEStartOrCloseWindow_Loaded;


        }

        #region 事件

        /// <summary>
        /// 窗体加载：没有传入参数时新建，下拉框第一项为“请选择程序”(不选择程序)，默认选中启动程序
        /// </summary>
        private void ExEStartOrCloseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (StartOrCloseModels == null)
                    StartOrCloseModels = new MouseComboDevice360King.MvvM.Model.ExEStartOrCloseModels();
                // Makes index 0 a placeholder with a null Note, which confirm reads as "no
                // program". It is inserted only when the list is empty or its first item carries a
                // path, so reopening with the same model does not add a second one. Example:
                // [a.exe, b.exe] becomes [请选择程序, a.exe, b.exe].
                if (StartOrCloseModels.ExEStartOrCloseObc.Count == 0 || StartOrCloseModels.ExEStartOrCloseObc[0].Note != null)
                    StartOrCloseModels.ExEStartOrCloseObc.Insert(0, new GlobalComboBox(0, "请选择程序", null));
                cmbExEStartOrClose.ItemsSource = StartOrCloseModels.ExEStartOrCloseObc;
                // Matches the saved ExEPath against each item's Note. With ExEPath b.exe in the
                // example above the index is 2. With no match, or a null path, the placeholder at
                // 0 is selected.
                var selected = StartOrCloseModels.ExEStartOrCloseObc.FirstOrDefault(w => w.Note != null && w.Note == StartOrCloseModels.ExEPath);
                cmbExEStartOrClose.SelectedIndex = selected == null ? 0 : StartOrCloseModels.ExEStartOrCloseObc.IndexOf(selected);
                // Only CloseExE checks the close radio; every other value checks the start radio.
                if (StartOrCloseModels.ExEStartOrCloseType == GlobalEnumHelpBase.ExEStartOrCloseTypeEnum.CloseExE)
                    radCloseExE.IsChecked = true;
                else
                    radStartExE.IsChecked = true;
                tbxms.Text = StartOrCloseModels.Ms.ToString();
                Is_Load = true;
            }
            catch
            {

            }
        }


        private void Tbxms_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9]+$"); //只允许输入数字
            // Setting Handled to true drops the typed text, so a keystroke such as "a" or "-"
            // never reaches the box.
            e.Handled = !regex.IsMatch(e.Text);
        }


        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is not pressed, and the empty catch
                // swallows that.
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
                int ms = 0;
                // An empty box, or a number too large for int such as 99999999999, fails to parse
                // and is stored as 0.
                if (int.TryParse(tbxms.Text, out ms))
                {
                    StartOrCloseModels.Ms = ms;
                }
                else
                {
                    StartOrCloseModels.Ms = 0;
                }

                // Index 0 is the placeholder and -1 means nothing is selected; both clear the
                // path.
                if (cmbExEStartOrClose.SelectedIndex <= 0)
                {
                    StartOrCloseModels.ExEPath = null;
                }
                else
                {
                    // The path is read from the item's Note, not from its display text, which is
                    // only the file name.
                    var g = StartOrCloseModels.ExEStartOrCloseObc[cmbExEStartOrClose.SelectedIndex];
                    StartOrCloseModels.ExEPath = g.Note;
                }



                // Ms and ExEPath reach the model only here. The start/close type was already
                // written by the radio handlers.
                ConfirmChange?.Invoke(StartOrCloseModels);
                Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// 获取文件选择对话框里选择的文件后返回
        /// </summary>
        private void btnAddExE_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 创建文件选择对话框
                var openFileDialog = new Microsoft.Win32.OpenFileDialog
                {
                    Filter = "Executable Files (*.exe)|*.exe|All Files (*.*)|*.*", // 只允许 EXE 文件和所有文件
                    Multiselect = true // 允许多选
                };

                // 如果用户点击了打开按钮
                if (openFileDialog.ShowDialog() == true)
                {
                    foreach (var filePath in openFileDialog.FileNames)
                    {
                        // Each chosen file gets its own try, so one failing path does not stop the
                        // remaining files.
                        try
                        {
                            // 检查是否重复
                            bool isDuplicate = StartOrCloseModels.ExEStartOrCloseObc.Any(w => w.Note == filePath);

                            // Duplicates are found by exact string match on the full path, so a
                            // file already in the list is skipped instead of being added again.
                            if (isDuplicate)
                                continue;

                            // 创建新的 GlobalComboBox 对象
                            var newItem = new GlobalComboBox(
                                StartOrCloseModels.ExEStartOrCloseObc.Count, // 索引
                                System.IO.Path.GetFileName(filePath), // 文件名
                                filePath // 完整路径
                            );

                            // 添加到集合中
                            StartOrCloseModels.ExEStartOrCloseObc.Add(newItem);
                        }
                        catch
                        {

                        }
                    }
                    // 设置选中最后添加的项目
                    cmbExEStartOrClose.SelectedIndex = StartOrCloseModels.ExEStartOrCloseObc.Count - 1;
                }
            }
            catch
            {
            }
        }

        private void radStartExE_Checked(object sender, RoutedEventArgs e)
        {
            // The type is written as soon as the radio is checked, not on confirm.
            StartOrCloseModels.ExEStartOrCloseType = GlobalEnumHelpBase.ExEStartOrCloseTypeEnum.StartExE;
        }

        private void radCloseExE_Checked(object sender, RoutedEventArgs e)
        {
            StartOrCloseModels.ExEStartOrCloseType = GlobalEnumHelpBase.ExEStartOrCloseTypeEnum.CloseExE;
        }

        #endregion
    }
}
