/*
 * Edits a click step for a mouse action: the button, the click movement, eight left/right modifier
 * flags and a wait in milliseconds. The constructor copies the model's values into the combo
 * boxes, the check boxes and the digit-only wait box. The confirm handler writes them back into
 * that same model object, raises ConfirmChange and closes the window. Values are written only on
 * confirm, so closing or cancelling leaves the model untouched. Combo positions and enum values
 * are cast into each other in both directions, so list order must match enum order.
 */
using MouseComboDevice360King.MvvM.VM;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// MouseMovedClickToSetWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MouseMovedClickToSetWindow : Window
    {
        /// <summary>
        /// Raised once on confirm with the edited model, which is the same instance given to the
        /// constructor when one was passed.
        /// </summary>
        public event Action<MvvM.Model.MouseMovedClickToSetModels> ConfirmChange;

        public MvvM.Model.MouseMovedClickToSetModels MouseMoved { get; set; }
        public MouseMovedClickToSetWindow(MvvM.Model.MouseMovedClickToSetModels mouseMoved = null)
        {
            InitializeComponent();
            // With the input method off, keystrokes arrive as plain text compositions that the
            // digit filter can check.
            InputMethod.SetIsInputMethodEnabled(tbxms, false);
            tbxms.PreviewTextInput += Tbxms_PreviewTextInput;
            // Null starts from a fresh model with its default values; otherwise the caller's
            // object itself is edited.
            if (mouseMoved == null)
                MouseMoved = new MvvM.Model.MouseMovedClickToSetModels();
            else
                MouseMoved = mouseMoved;

            CmbListMouseButton.ItemsSource = AssemblyInfoHelpBase.ListMouseButtonArray;
            CmbMouseButtonClickMovement.ItemsSource = AssemblyInfoHelpBase.ListMouseButtonClickMovementArray;
            // The enum value is used as the list position, e.g. an enum value of 1 selects the
            // second entry of ListMouseButtonArray.
            CmbListMouseButton.SelectedIndex = (int)this.MouseMoved.MouseButtonType;
            CmbMouseButtonClickMovement.SelectedIndex = (int)this.MouseMoved.MouseButtonClickMovementType;

            cbx1.IsChecked = this.MouseMoved.IsLeftCtrl;
            cbx2.IsChecked = this.MouseMoved.IsRightCtrl;
            cbx3.IsChecked = this.MouseMoved.IsLeftShift;
            cbx4.IsChecked = this.MouseMoved.IsRightShift;
            cbx5.IsChecked = this.MouseMoved.IsLeftAlt;
            cbx6.IsChecked = this.MouseMoved.IsRightAlt;
            cbx7.IsChecked = this.MouseMoved.IsLeftWin;
            cbx8.IsChecked = this.MouseMoved.IsRightWin;

            tbxms.Text = this.MouseMoved.Ms.ToString();
            this.Loaded += MouseMovedClickToSetWindow_Loaded;
        }

        /// <summary>
        /// 窗体加载：焦点放到等待毫秒
        /// </summary>
        private void MouseMovedClickToSetWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set in Loaded because the text box cannot take keyboard focus before the
            // window is shown.
            tbxms.Focus();
            tbxms.SelectAll();
        }

        private void Tbxms_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var r = new System.Text.RegularExpressions.Regex("^[0-9]+$");
            // Each typed piece is rejected unless every character is a digit, so minus signs and
            // decimal points never get in.
            e.Handled = !r.IsMatch(e.Text);
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left mouse button is not down, for example on a right
                // click on the border; the exception is swallowed and the window stays where it
                // is.
                this.DragMove();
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
                // Casts the list position back to the enum, mirroring the constructor.
                this.MouseMoved.MouseButtonType = (GlobalEnumHelpBase.MouseButtonTypeEnum)CmbListMouseButton.SelectedIndex;
                this.MouseMoved.MouseButtonClickMovementType = (GlobalEnumHelpBase.MouseButtonClickMovementEnum)CmbMouseButtonClickMovement.SelectedIndex;

                // GetValueOrDefault turns an indeterminate (null) check box into false.
                this.MouseMoved.IsLeftCtrl = cbx1.IsChecked.GetValueOrDefault();
                this.MouseMoved.IsRightCtrl = cbx2.IsChecked.GetValueOrDefault();
                this.MouseMoved.IsLeftShift = cbx3.IsChecked.GetValueOrDefault();
                this.MouseMoved.IsRightShift = cbx4.IsChecked.GetValueOrDefault();
                this.MouseMoved.IsLeftAlt = cbx5.IsChecked.GetValueOrDefault();
                this.MouseMoved.IsRightAlt = cbx6.IsChecked.GetValueOrDefault();
                this.MouseMoved.IsLeftWin = cbx7.IsChecked.GetValueOrDefault();
                this.MouseMoved.IsRightWin = cbx8.IsChecked.GetValueOrDefault();

                int ms = 0;
                // Empty text or a number too large for int fails to parse and stores 0, e.g.
                // 99999999999 becomes 0.
                if (int.TryParse(tbxms.Text, out ms))
                {
                    this.MouseMoved.Ms = ms;
                }
                else {
                    this.MouseMoved.Ms = 0;
                }
                // Listeners run before the window closes, while the model already holds every
                // edited value.
                ConfirmChange?.Invoke(this.MouseMoved);
                this.Close();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
