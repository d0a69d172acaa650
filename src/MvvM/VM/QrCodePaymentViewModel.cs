using QRCoder;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;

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
        public string PayCodeUrl { get => _PayCodeUrl; set { _PayCodeUrl = value; PayCodeImage = Uri.IsWellFormedUriString(value, UriKind.Absolute) ? GetQrCodeImage(value) : null; OnPropertyChanged(); } }

        private BitmapImage _PayCodeImage;
        /// <summary>
        /// 支付地址的二维码(获取中或获取失败时为null，显示提示)
        /// </summary>
        public BitmapImage PayCodeImage { get => _PayCodeImage; private set { _PayCodeImage = value; OnPropertyChanged(); } }

        /// <summary>
        /// 把支付地址画成二维码(PayCodeUrl在后台线程设置，图片需冻结)
        /// </summary>
        private static BitmapImage GetQrCodeImage(string url)
        {
            BitmapImage image = new BitmapImage();
            using (MemoryStream stream = new MemoryStream(PngByteQRCodeHelper.GetQRCode(url, QRCodeGenerator.ECCLevel.M, 8)))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }
    }
}
