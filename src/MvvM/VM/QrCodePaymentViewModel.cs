using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 扫码支付订单
    /// </summary>
    public class QrCodePaymentViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <param name="ids">产品ID</param>
        /// <param name="amount">实付金额</param>
        /// <param name="actualAmount">原价</param>
        /// <param name="couponAmout">优惠券金额</param>
        public QrCodePaymentViewModel(int ids, double amount, double actualAmount, double couponAmout)
        {
            Ids = ids;
            Amount = amount;
            ActualAmount = actualAmount;
            CouponAmout = couponAmout;
        }

        public int Ids { get; private set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public double Amount { get; private set; }

        /// <summary>
        /// 原价
        /// </summary>
        public double ActualAmount { get; private set; }

        /// <summary>
        /// 优惠券金额
        /// </summary>
        public double CouponAmout { get; private set; }

        private string _PayCodeUrl = "正在获取支付二维码...";
        /// <summary>
        /// 服务器返回的支付地址(或获取失败的提示)
        /// </summary>
        public string PayCodeUrl { get => _PayCodeUrl; set { _PayCodeUrl = value; OnPropertyChanged(); } }
    }
}
