/*
 * Dialog for editing one keyboard-press step: a captured key, a movement type chosen from a combo
 * box, eight modifier check boxes and a millisecond value. The constructor copies any given model,
 * so edits happen on a separate instance. Loaded pushes the copy's values into the controls, key
 * presses on TbxKeyDown replace the stored key, and clicking the key border clears it. Only the
 * confirm button writes the control states back and passes the copy out through ConfirmChange.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// KeyBoardClickWindow.xaml 的交互逻辑
    /// </summary>
    public partial class KeyBoardClickWindow : Window
    {



        /// <summary>
        /// Always a separate instance from the caller's model. It is created in the constructor, so
        /// it is non-null for every handler.
        /// </summary>
        MouseComboDevice360King.MvvM.Model.KeyBoardClickModels ClickModels;


        /// <summary>
        /// Receives the edited copy, not the object that was passed in, so callers get changes only
        /// through this event.
        /// </summary>
        public event Action<MouseComboDevice360King.MvvM.Model.KeyBoardClickModels> ConfirmChange;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="clickModels">要赋值的参数 可不传</param>
        public KeyBoardClickWindow(MouseComboDevice360King.MvvM.Model.KeyBoardClickModels clickModels = null)
        {
            InitializeComponent();

            System.Windows.Input.InputMethod.SetIsInputMethodEnabled(tbxms, false);

            this.tbxms.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(Tbxms_PreviewTextInput);

            if (clickModels != null)
            {
                //编辑副本，按下的键等只在确定时通过 ConfirmChange 交回，取消或关闭时传入的参数不变
                ClickModels = new MvvM.Model.KeyBoardClickModels(clickModels.KeyCode, clickModels.MovementEnumType, clickModels.IsLeftCtrl, clickModels.IsRightCtrl, clickModels.IsLeftShift, clickModels.IsRightShift, clickModels.IsLeftAlt, clickModels.IsRightAlt, clickModels.IsLeftWin, clickModels.IsRightWin, clickModels.Ms);
            }
            else
            {
                ClickModels = new MvvM.Model.KeyBoardClickModels();
            }

            // The combo box index is used as the enum value in both directions, so this array's
            // order must follow the numbering of MouseButtonClickMovementEnum.
            CbxMovement.ItemsSource = AssemblyInfoHelpBase.ListMouseButtonClickMovementArray;

            this.Loaded += KeyBoardClickWindow_Loaded;


        }

        #region 事件

        /// <summary>
        /// 窗体加载：把参数显示到控件
        /// </summary>
        private void KeyBoardClickWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Example: an enum value of 2 selects the third item.
                CbxMovement.SelectedIndex = (int)ClickModels.MovementEnumType;
                cbx1.IsChecked = ClickModels.IsLeftCtrl;
                cbx2.IsChecked = ClickModels.IsRightCtrl;
                cbx3.IsChecked = ClickModels.IsLeftShift;
                cbx4.IsChecked = ClickModels.IsRightShift;
                cbx5.IsChecked = ClickModels.IsLeftAlt;
                cbx6.IsChecked = ClickModels.IsRightAlt;
                cbx7.IsChecked = ClickModels.IsLeftWin;
                cbx8.IsChecked = ClickModels.IsRightWin;
                tbxms.Text = ClickModels.Ms.ToString();
                // Key.None means no key has been captured, so the key border keeps its XAML
                // visibility.
                if (ClickModels.KeyCode != (int)Key.None)
                {
                    TbxKeyDown.Text = ((Key)ClickModels.KeyCode).ToString();
                    BorderKeyDown.Visibility = Visibility.Visible;
                }
                // Focus on the key box lets the first key press go straight to
                // TbxKeyDown_PreviewKeyDown.
                TbxKeyDown.Focus();
            }
            catch
            {

            }
        }


        private void Tbxms_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9]+$"); //只允许输入数字
                // Setting Handled to true blocks any non-digit text from entering the box.
                e.Handled = !regex.IsMatch(e.Text);
            }
            catch
            {

            }
        }


        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws unless the left button is down, and the empty catch ignores
                // that.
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
                // If nothing is selected, SelectedIndex is -1, and that value is cast to the enum
                // unchanged.
                ClickModels.MovementEnumType = (GlobalEnumHelpBase.MouseButtonClickMovementEnum)CbxMovement.SelectedIndex;
                // IsChecked is nullable, and an indeterminate state is stored as false.
                ClickModels.IsLeftCtrl = (cbx1.IsChecked ?? false);
                ClickModels.IsRightCtrl = (cbx2.IsChecked ?? false);
                ClickModels.IsLeftShift = (cbx3.IsChecked ?? false);
                ClickModels.IsRightShift = (cbx4.IsChecked ?? false);
                ClickModels.IsLeftAlt = (cbx5.IsChecked ?? false);
                ClickModels.IsRightAlt = (cbx6.IsChecked ?? false);
                ClickModels.IsLeftWin = (cbx7.IsChecked ?? false);
                ClickModels.IsRightWin = (cbx8.IsChecked ?? false);
                // A failed parse, such as an empty box or a value beyond the int range, leaves ms
                // at 0.
                int.TryParse(tbxms.Text, out int ms);
                ClickModels.Ms = ms;

                // KeyCode is not read here because the key and clear handlers have already written
                // it.
                ConfirmChange?.Invoke(ClickModels);
                Close();
            }
            catch
            {

            }
        }

        private void TextBlock_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void BorderKeyDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the key display clears the capture: the border hides, the prompt text
            // returns and KeyCode becomes Key.None, which Loaded treats as no key.
            BorderKeyDown.Visibility = Visibility.Collapsed;
            TbxKeyDown.Text = "直接按下键盘按键";
            ClickModels.KeyCode = (int)Key.None;
        }

        private void TbxKeyDown_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // PreviewKeyDown sees the key before the control handles it. Each press overwrites
                // the previous key, so only the last key pressed is kept.
                BorderKeyDown.Visibility = Visibility.Visible;
                this.TbxKeyDown.Text = e.Key.ToString();
                // Stores the WPF Key enum value as an int, which Loaded casts back to Key for
                // display.
                this.ClickModels.KeyCode = (int)e.Key;
            }
            catch
            {

            }
        }
    }
    #endregion



}
