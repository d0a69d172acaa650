using MouseComboDevice360King.MvvM.VM;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MouseComboDevice360King.MvvM.View
{
    /// <summary>
    /// 键盘连点按键项
    /// </summary>
    public partial class _4KeyboardConnectionItemUC : UserControl
    {
        /// <summary>
        /// 删除本项
        /// </summary>
        public event Action<_4KeyboardConnectionItemVM> DelChange;

        /// <summary>
        /// 按键项VM
        /// </summary>
        public _4KeyboardConnectionItemVM VM { get; set; }

        /// <summary>
        /// 重新获得焦点后按下的键重新录入
        /// </summary>
        private bool isNewInput;

        public _4KeyboardConnectionItemUC()
        {
            InitializeComponent();
            this.VM = new _4KeyboardConnectionItemVM();
            this.DataContext = this.VM;
            InputMethod.SetIsInputMethodEnabled(tbxLongPress, false);
            InputMethod.SetIsInputMethodEnabled(tbxSpace, false);
            tbxLongPress.PreviewTextInput += Tbx_PreviewTextInput;
            tbxSpace.PreviewTextInput += Tbx_PreviewTextInput;
        }

        /// <summary>
        /// 如果输入非数字不予录入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tbx_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                e.Handled = !Regex.IsMatch(e.Text, @"^[0-9]+$");
            }
            catch { }
        }

        private void tbxKeys_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            isNewInput = true;
        }

        /// <summary>
        /// 录入组合键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxKeys_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                e.Handled = true;
                if (e.IsRepeat) return;//按住不放时不重复添加
                Key key = e.Key == Key.System ? e.SystemKey : e.Key;//alt快捷键抓取
                switch (key)
                {
                    case Key.LeftCtrl:
                    case Key.RightCtrl:
                    case Key.LeftAlt:
                    case Key.RightAlt:
                    case Key.LeftShift:
                    case Key.RightShift:
                    case Key.LWin:
                    case Key.RWin:
                        return;//只按下控制键时等待按键
                }
                if (isNewInput)
                {
                    VM.KeysCodesArray.Clear();
                    isNewInput = false;
                }
                VM.KeysCodesArray.Add(new KeyCombination { Key = key, Modifiers = Keyboard.Modifiers });
                tbxKeys.Text = string.Join(",", VM.KeysCodesArray);
            }
            catch (Exception ex) { LogHelpBase.LogException(ex, "error_log"); }
        }

        private void btnDel_Click(object sender, RoutedEventArgs e)
        {
            DelChange?.Invoke(this.VM);
        }
    }
}
