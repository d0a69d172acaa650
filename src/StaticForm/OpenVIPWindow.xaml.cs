/*
 * Sells VIP memberships in a window bound to an OpenVIPVM: choosing a price item or a payment
 * method makes the view model rebuild the payment QR code, and GetSelectVipPriceItem recolors the
 * window for the chosen item. When the view model reports payment success, the window may first
 * force a login dialog, then marks the user registered, refreshes the main window and closes.
 * Closing stops the view model's polling and either opens the OpenVIPWindow2 follow-up window or
 * removes the main window's mask layer. A refresh link checks the account status and, if that
 * check does not succeed, runs a 180-second countdown on a background task.
 */
using MouseComboDevice360King.MvvM.View.Logins;
using MouseComboDevice360King.MvvM.VM;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// OpenVIPWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OpenVIPWindow : Window
    {
        /// <summary>
        /// Created once in the constructor and used as DataContext, so bindings and all handlers
        /// share the same view model.
        /// </summary>
        private OpenVIPVM VM;

        public OpenVIPWindow(double doupon = 0)
        {
            InitializeComponent();
            VM = new OpenVIPVM(doupon);
            Loaded += OpenVIPWindow_Loaded;
            DataContext = VM;
            Closed += OpenVIPWindow_Closed;

            // This runs before the Checked handlers are attached, so it selects the default
            // payment method without requesting a QR code yet.
            rabWxPay.IsChecked = true;
            rabWxPay.Checked += rabWxPay_Checked;
            rabZfbPay.Checked += rabZfbPay_Checked;
            VM.PaymentSuccessChange += () =>
            {
                // Dispatcher.Invoke runs the handler on this window's UI thread, so the view model
                // can raise the event from another thread.
                Dispatcher.Invoke(() =>
                {
                    //强制登录
                    if (AssemblyInfoHelpBase.UserConfig?.logintype == "4")
                    {
                        // The window is hidden rather than closed because ShowDialog below blocks
                        // until login ends, and only then do the registration and close steps run.
                        this.Hide();
                        OpenVipGuidHelperBase.SetOpenVipGuidData(VM.OpenVipGuid);
                        SettingsDefaultHelpBase.OpenVipGuid = VM.OpenVipGuid;
                        LoginWindow login = new LoginWindow();
                        try
                        {
                            // A failure to set the owner is ignored, so the login dialog still
                            // opens, just without an owner.
                            login.Owner = MainWindow.Pub_Initialize;
                        }
                        catch
                        {
                        }
                        login.ShowDialog();
                    }
                    AssemblyInfoHelpBase.UserConfig.isreg = 1;
                    MainWindow.Pub_Initialize.SetLoginUIViewItem();
                    // Close raises Closed, which stops polling; with isreg now 1, that handler
                    // removes the mask instead of opening the follow-up window.
                    Close();
                    MainWindow.Pub_Initialize.SetMaskLayer(Visibility.Collapsed);
                });
            };
            VM.SelectVipPriceItemChange += () =>
            {
                this.GetSelectVipPriceItem();
            };
        }

        /// <summary>
        /// 默认选中永久会员，选中后获取支付二维码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenVIPWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Checking rad3 raises its Checked event, so the default item is selected and a QR
            // code is requested once the window has loaded.
            rad3.IsChecked = true;
        }

        /// <summary>
        /// Runs when the view model raises SelectVipPriceItemChange. It recolors the window with
        /// the item's brush, builds a new QrCodePaymentViewModel, and fills the benefit list
        /// according to the item's Ids. It does nothing when no item is selected.
        /// </summary>
        public void GetSelectVipPriceItem()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (VM.SelectVipPriceItem == null)
                    return;
                vipIcon.Fill = VM.SelectVipPriceItem.SelectBrush;
                vipIcon.Stroke = VM.SelectVipPriceItem.SelectBrush;
                itemsControl.Foreground = VM.SelectVipPriceItem.SelectBrush;
                tbkTitle.Foreground = VM.SelectVipPriceItem.SelectBrush;
                tbkScanCodeMsg.Text = VM.SelectVipPriceItem.ScanCodeMsg;
                BubbleBoxPath.Fill = VM.SelectVipPriceItem.SelectBrush;
                // Only items 5005 and 5010 get FontSecondary2Brush for the scan message and its
                // path; every other item uses BackgroundBrush.
                if (VM.SelectVipPriceItem.Ids == 5005 || VM.SelectVipPriceItem.Ids == 5010)
                {
                    pathScanCodeMsg.Fill = Application.Current.FindResource("FontSecondary2Brush") as Brush;
                    tbkScanCodeMsg.Foreground = Application.Current.FindResource("FontSecondary2Brush") as Brush;
                }
                else
                {
                    pathScanCodeMsg.Fill = Application.Current.FindResource("BackgroundBrush") as Brush;
                    tbkScanCodeMsg.Foreground = Application.Current.FindResource("BackgroundBrush") as Brush;
                }

                // The payable amount is ActualAmount minus CouponAmout, e.g. 199 and 20 give 179.
                VM.QrCodePayment = new QrCodePaymentViewModel(VM.SelectVipPriceItem.Ids, VM.SelectVipPriceItem.ActualAmount - VM.SelectVipPriceItem.CouponAmout, VM.SelectVipPriceItem.ActualAmount, VM.SelectVipPriceItem.CouponAmout);
                if (VM.SelectVipPriceItem?.Ids == 5010)
                {
                    VM.SetItemsContro5010Add();
                }
                else if (VM.SelectVipPriceItem?.Ids == 5005)
                {
                    VM.SetItemsContro5005Add();
                }
                else
                {
                    VM.SetItemsControAdd();
                }

                // A coupon above zero shows gridCoupon; zero or less shows tbkCoupon instead.
                if (VM.QrCodePayment.CouponAmout > 0)
                {
                    this.tbkCoupon.Visibility = System.Windows.Visibility.Collapsed;
                    this.gridCoupon.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.tbkCoupon.Visibility = System.Windows.Visibility.Visible;
                    this.gridCoupon.Visibility = System.Windows.Visibility.Collapsed;
                }
            });
        }


        private void rabZfbPay_Checked(object sender, RoutedEventArgs e)
        {
            // PayMentModel is 1 for rabZfbPay and 0 for rabWxPay, and each switch requests a new
            // QR code for that method.
            VM.PayMentModel = 1;
            VM.QRPayCode();
        }

        private void rabWxPay_Checked(object sender, RoutedEventArgs e)
        {
            VM.PayMentModel = 0;
            VM.QRPayCode();
        }

        private void OpenVIPWindow_Closed(object sender, EventArgs e)
        {
            // Polling is stopped first so the view model stops checking the payment once the
            // window is gone.
            VM?.StopPolling();
            // The follow-up window opens only when no OpenVipGuid is stored, the user is not
            // registered, and payment did not succeed. If UserConfig is non-null with isreg 1, or
            // an OpenVipGuid is stored, the mask is removed instead.
            if (string.IsNullOrWhiteSpace(SettingsDefaultHelpBase.OpenVipGuid))
            {
                if (AssemblyInfoHelpBase.UserConfig == null || AssemblyInfoHelpBase.UserConfig?.isreg != 1)
                {
                    if (!this.VM.IsPaymentSuccess)
                    {
                        OpenVIPWindow2 openVIPWindow2 = new OpenVIPWindow2(false, 0, "5004");
                        try
                        {
                            openVIPWindow2.Owner = MainWindow.Pub_Initialize;
                        }
                        catch
                        {

                        }
                        // The mask is removed only when the follow-up window closes, so it stays
                        // over the main window while that window is open.
                        openVIPWindow2.Closed += (object s, EventArgs ee) =>
                        {
                            MainWindow.Pub_Initialize.SetMaskLayer(Visibility.Collapsed);
                        };
                        openVIPWindow2.Show();
                        openVIPWindow2.Activate();
                    }
                }
                else
                {
                    MainWindow.Pub_Initialize.SetMaskLayer(Visibility.Collapsed);
                }
            }
            else
            {
                MainWindow.Pub_Initialize.SetMaskLayer(Visibility.Collapsed);
            }
        }


        /// <summary>
        /// 拖动到其他截屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws if the left button is not pressed, and that exception is ignored
                // here.
                this.DragMove();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 单选切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                var model = radioButton.DataContext as VipPriceViewModel;
                // ProductId and SelectVipPriceItem both come from the item bound to the checked
                // radio button, and a new QR code is then requested for it.
                VM.ProductId = model.Ids;
                VM.SelectVipPriceItem = radioButton.DataContext as VipPriceViewModel;
                VM.QRPayCode();
            }
        }

        /// <summary>
        /// 咨询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.MyPopup.IsOpen = true;
        }

        /// <summary>
        /// 窗体其他点击触发这个
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse-down in the window closes both popups, including clicks outside them.
            if (MyPopup.IsOpen)
            {
                this.MyPopup.IsOpen = false;
            }
            if (MyPopupInvoice.IsOpen)
            {
                this.MyPopupInvoice.IsOpen = false;
            }
        }

        /// <summary>
        /// 提示更多详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbkAI_MouseEnter(object sender, MouseEventArgs e)
        {
            this.MyPopup.IsOpen = true;
        }

        /// <summary>
        /// 提示更多详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbkAI_MouseLeave(object sender, MouseEventArgs e)
        {
            this.MyPopup.IsOpen = false;
        }

        /// <summary>
        /// 服务条款
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TermsOfServiceWindow termsOfServiceWindow = new TermsOfServiceWindow();
            // The terms window is modal and has no owner set here.
            termsOfServiceWindow.ShowDialog();
        }


        /// <summary>
        /// Shared by the refresh countdown task and the close button. Setting it to 0 makes the
        /// next pre-decrement give -1, which ends the loop.
        /// </summary>
        private int RefreshCountdown = 180;

        #region 关闭窗口
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            this.RefreshCountdown = 0;
            this.Close();
        }
        #endregion

        #region 刷新账户状态返回用户信息
        /// <summary>
        /// 刷新账户状态返回用户信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbkRefresh_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //快捷查询一下用户信息 如果登录了？
            if (AssemblyInfoHelpBase.GetUserVIPAndSetUserData())
            {
                // When the account check succeeds, the window closes and no countdown starts.
                this.Close();
                return;
            }
            RefreshCountdown = 180;
            // Disabled during the countdown so the link cannot start a second task on the same
            // counter.
            TbkRefresh.IsEnabled = false;
            Task.Factory.StartNew(() =>
            {
                // The counter is pre-decremented, so from 180 the first text shows 179 and the
                // loop runs 179 times at one second each.
                while (--RefreshCountdown > 0)
                {
                    // The task runs off the UI thread, so every text update is marshalled through
                    // the TextBlock's dispatcher.
                    this.TbkRefresh.Dispatcher.Invoke(() =>
                    {
                        TbkRefresh.Text = $"{RefreshCountdown}秒后重新刷新";
                    });
                    Thread.Sleep(1000);
                }
                // Once the loop ends, the link is re-enabled and its text returns to the click
                // prompt.
                TbkRefresh.Dispatcher.Invoke(() =>
                {
                    TbkRefresh.IsEnabled = true;
                    TbkRefresh.Text = $"点击刷新";
                });
            });
        }
        #endregion
    }
}
