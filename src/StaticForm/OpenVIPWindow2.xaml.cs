using System.Windows;
using System.Windows.Input;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// OpenVIPWindow2.xaml 的交互逻辑(开通会员窗口未支付关闭后的提示)
    /// </summary>
    public partial class OpenVIPWindow2 : Window
    {
        /// <summary>
        /// 是否使用优惠券
        /// </summary>
        private bool IsCoupon;

        /// <summary>
        /// 优惠券金额
        /// </summary>
        private int CouponAmout;

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId { get; private set; }

        public OpenVIPWindow2(bool isCoupon, int couponAmout, string productId)
        {
            InitializeComponent();
            this.IsCoupon = isCoupon;
            this.CouponAmout = couponAmout;
            this.ProductId = productId;
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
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

        /// <summary>
        /// 继续开通，重新打开开通会员窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenVIP_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            MainWindow.Pub_Initialize.SetMaskLayer(Visibility.Visible);
            OpenVIPWindow window = new OpenVIPWindow(IsCoupon ? CouponAmout : 0);
            try
            {
                window.Owner = MainWindow.Pub_Initialize;
            }
            catch
            {
            }
            window.Show();
        }
    }
}
