/*
 * Edits a middle-wheel scroll step: roller type, direction, number of scroll steps and a wait in
 * milliseconds. The constructor works on a copy of the given model and fills two digit-only boxes
 * and two combo boxes from it. Only the confirm handler hands the copy back through ConfirmChange,
 * so cancelling or closing leaves the caller's object as it was. Picking a roller type swaps the
 * list of directions and resets the direction to its first entry, and each direction change is
 * written into the copy at once. Combo positions and enum values are cast into each other, so list
 * order must match enum order.
 */
using MouseComboDevice360King.MvvM.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// MouseMovedMiddlekeyRollWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MouseMovedMiddlekeyRollWindow : Window
    {
        public event Action<MvvM.Model.MouseMovedMiddlekeyRollModels> ConfirmChange;
        /// <summary>
        /// Working copy, created new in both constructor branches; never the caller's instance,
        /// which is why ConfirmChange passes this one back.
        /// </summary>
        MouseMovedMiddlekeyRollModels MiddlekeyRollModels;
        public MouseMovedMiddlekeyRollWindow(MouseMovedMiddlekeyRollModels mouseMoved = null)
        {
            InitializeComponent();
            InputMethod.SetIsInputMethodEnabled(tbxms, false);
            InputMethod.SetIsInputMethodEnabled(tbxRollSteps, false);
            tbxms.PreviewTextInput += Tbxms_PreviewTextInput;

            // Both number boxes share one digit-only filter.
            tbxRollSteps.PreviewTextInput += Tbxms_PreviewTextInput;
            this.Loaded += MouseMovedMiddlekeyRollWindow_Loaded;
            CmbRollerType.ItemsSource = AssemblyInfoHelpBase.ListRollerTypeArray;
            CmbRollingDirection.ItemsSource = AssemblyInfoHelpBase.ListRollingDirectionArray;

            //编辑副本，滚动方向等只在确定时通过 ConfirmChange 交回，取消或关闭时传入的参数不变
            if (mouseMoved != null)
                MiddlekeyRollModels = new MouseMovedMiddlekeyRollModels() { MiddlekeyRollType = mouseMoved.MiddlekeyRollType, MiddlekeyRollDirectionType = mouseMoved.MiddlekeyRollDirectionType, RollSteps = mouseMoved.RollSteps, Ms = mouseMoved.Ms };
            else
                MiddlekeyRollModels = new MouseMovedMiddlekeyRollModels();
            // Read before the roller type is set, because that selection can raise
            // CmbRollerType_SelectionChanged, which resets the direction combo to 0 and through
            // CmbRollingDirection_SelectionChanged writes 0 into the copy; a stored direction of 2
            // would otherwise be lost.
            var direction = MiddlekeyRollModels.MiddlekeyRollDirectionType;
            CmbRollerType.SelectedIndex = (int)MiddlekeyRollModels.MiddlekeyRollType;
            CmbRollingDirection.SelectedIndex = (int)direction;
            tbxRollSteps.Text = MiddlekeyRollModels.RollSteps.ToString();
            tbxms.Text = MiddlekeyRollModels.Ms.ToString();
        }
        /// <summary>
        /// 窗体加载：焦点放到滚动次数
        /// </summary>
        private void MouseMovedMiddlekeyRollWindow_Loaded(object sender, RoutedEventArgs e)
        {
            tbxRollSteps.Focus();
            tbxRollSteps.SelectAll();
        }

        private void Tbxms_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var r = new System.Text.RegularExpressions.Regex("^[0-9]+$");
            e.Handled = !r.IsMatch(e.Text);
        }

        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
            }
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

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            int rollSteps = 0;
            // An empty or out-of-range steps box falls back to 1 step rather than 0.
            if (int.TryParse(tbxRollSteps.Text, out rollSteps))
            {
                MiddlekeyRollModels.RollSteps = rollSteps;
            }
            else {
                MiddlekeyRollModels.RollSteps = 1;
            }
            int ms = 0;
            // An unparseable wait falls back to 30 ms, unlike the click window, which falls back
            // to 0.
            if (int.TryParse(tbxms.Text, out ms)) {
                MiddlekeyRollModels.Ms = ms;
            }
            else
            {
                MiddlekeyRollModels.Ms = 30;
            }

            MiddlekeyRollModels.MiddlekeyRollType = (GlobalEnumHelpBase.MouseMovedMiddlekeyRollTypeEnum)CmbRollerType.SelectedIndex;
            // Direction is read again from the combo here, so the confirmed value always matches
            // what is shown.
            MiddlekeyRollModels.MiddlekeyRollDirectionType = (GlobalEnumHelpBase.MouseMovedRightMiddlekeyRollDirectionTypeEnum)CmbRollingDirection.SelectedIndex;

            ConfirmChange?.Invoke(this.MiddlekeyRollModels);
            this.Close();
        }

        private void CmbRollerType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 uses the first direction list and index 1 the second; any other index keeps
            // whichever list is current.
            if (CmbRollerType.SelectedIndex == 0)
            {
                CmbRollingDirection.ItemsSource = AssemblyInfoHelpBase.ListRollingDirectionArray;
            }
            else if (CmbRollerType.SelectedIndex == 1)
            {
                CmbRollingDirection.ItemsSource = AssemblyInfoHelpBase._ListRollingDirection2Array;
            }
            // Swapping ItemsSource clears the selection, so the direction is forced back to the
            // first entry of the new list.
            CmbRollingDirection.SelectedIndex = 0;

        }

        private void CmbRollingDirection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs on every selection change, including a brief -1 while a list is swapped before
            // the reset to 0; since this is the copy, the caller sees nothing until confirm.
            MiddlekeyRollModels.MiddlekeyRollDirectionType = (GlobalEnumHelpBase.MouseMovedRightMiddlekeyRollDirectionTypeEnum)CmbRollingDirection.SelectedIndex;
        }
    }
}
