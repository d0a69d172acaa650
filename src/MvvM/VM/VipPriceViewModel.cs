using System.Windows.Media;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 会员价格选项(开通会员窗口的价格单选按钮)
    /// </summary>
    public class VipPriceViewModel
    {
        /// <summary>
        /// 产品ID
        /// </summary>
        public int Ids { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public double ActualAmount { get; set; }

        /// <summary>
        /// 优惠券金额
        /// </summary>
        public double CouponAmout { get; set; }

        /// <summary>
        /// 扫码提示
        /// </summary>
        public string ScanCodeMsg { get; set; }

        /// <summary>
        /// 选中时的主题色
        /// </summary>
        public Brush SelectBrush { get; set; }

        /// <summary>
        /// 按钮上显示的文字
        /// </summary>
        public string Content
        {
            get { return $"{Title} ￥{ActualAmount}"; }
        }
    }
}
