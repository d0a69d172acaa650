using MouseComboDevice360King.MvvM.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 开通会员窗口VM
    /// </summary>
    public class OpenVIPVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 支付成功
        /// </summary>
        public event Action PaymentSuccessChange;

        /// <summary>
        /// 选中的价格改变
        /// </summary>
        public event Action SelectVipPriceItemChange;

        /// <param name="doupon">优惠券金额</param>
        public OpenVIPVM(double doupon)
        {
            OpenVipGuid = string.IsNullOrWhiteSpace(AssemblyInfoHelpBase.GlobaOpenVipGuid) ? Guid.NewGuid().ToString("N") : AssemblyInfoHelpBase.GlobaOpenVipGuid;
            Brush blue = new SolidColorBrush(Color.FromRgb(0x3D, 0x8B, 0xFD));
            Brush gold = new SolidColorBrush(Color.FromRgb(0xE8, 0xB4, 0x5C));
            VipPriceViewModel item(int ids, string title, double amount, string msg, Brush brush)
            {
                return new VipPriceViewModel() { Ids = ids, Title = title, ActualAmount = amount, CouponAmout = doupon, ScanCodeMsg = msg, SelectBrush = brush };
            }
            VipPriceItems = new List<VipPriceViewModel>()
            {
                item(5001, "月度会员", 29, "开通后立即生效，有效期1个月", blue),
                item(5002, "季度会员", 59, "开通后立即生效，有效期3个月", blue),
                item(5004, "年度会员", 99, "开通后立即生效，有效期1年", blue),
                item(5005, "永久会员", 169, "一次开通，永久使用", gold),
                item(5010, "永久会员(3台电脑)", 299, "一次开通，永久使用，可在3台电脑登录", gold),
            };
        }

        /// <summary>
        /// 价格列表(依次对应窗口上的价格单选按钮)
        /// </summary>
        public List<VipPriceViewModel> VipPriceItems { get; private set; }

        /// <summary>
        /// 会员权益列表
        /// </summary>
        public ObservableCollection<string> ItemsControList { get; } = new ObservableCollection<string>();

        private VipPriceViewModel _SelectVipPriceItem;
        /// <summary>
        /// 选中的价格
        /// </summary>
        public VipPriceViewModel SelectVipPriceItem { get => _SelectVipPriceItem; set { _SelectVipPriceItem = value; SelectVipPriceItemChange?.Invoke(); } }

        private QrCodePaymentViewModel _QrCodePayment;
        /// <summary>
        /// 当前支付订单
        /// </summary>
        public QrCodePaymentViewModel QrCodePayment { get => _QrCodePayment; set { _QrCodePayment = value; OnPropertyChanged(); } }

        /// <summary>
        /// 未登录时开通会员用的标识
        /// </summary>
        public string OpenVipGuid { get; set; }

        /// <summary>
        /// 选中的产品ID
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// 支付方式 0微信 1支付宝
        /// </summary>
        public int PayMentModel { get; set; }

        /// <summary>
        /// 是否已支付成功
        /// </summary>
        public bool IsPaymentSuccess { get; private set; }

        private volatile bool IsPolling;

        /// <summary>
        /// 会员权益(月度/季度/年度)
        /// </summary>
        public void SetItemsControAdd()
        {
            SetItemsContro("限1台电脑使用");
        }

        /// <summary>
        /// 会员权益(永久会员)
        /// </summary>
        public void SetItemsContro5005Add()
        {
            SetItemsContro("永久有效，免费升级", "限1台电脑使用");
        }

        /// <summary>
        /// 会员权益(永久会员3台电脑)
        /// </summary>
        public void SetItemsContro5010Add()
        {
            SetItemsContro("永久有效，免费升级", "可在3台电脑使用");
        }

        private void SetItemsContro(params string[] items)
        {
            ItemsControList.Clear();
            foreach (string h in new[] { "鼠标录制不限次数", "录制回放不限次数", "鼠标宏创建不限次数", "鼠标宏运行不限次数" })
            {
                ItemsControList.Add(h);
            }
            foreach (string h in items)
            {
                ItemsControList.Add(h);
            }
        }

        /// <summary>
        /// 查询会员状态用的账号，未登录用OpenVipGuid
        /// </summary>
        private string GetOpenId()
        {
            string openid = AssemblyInfoHelpBase.UserConfig?.openid;
            return string.IsNullOrWhiteSpace(openid) ? OpenVipGuid : openid;
        }

        /// <summary>
        /// 向服务器下单获取当前产品和支付方式的支付二维码，并开始查询支付结果
        /// </summary>
        public void QRPayCode()
        {
            QrCodePaymentViewModel payment = QrCodePayment;
            if (payment == null || IsPaymentSuccess)
            {
                return;
            }
            payment.PayCodeUrl = "正在获取支付二维码...";
            string postData = HttpHelper.ToFormUrlEncodedString(new Dictionary<string, string>
            {
                { "openid", GetOpenId() },
                { "code", AssemblyInfoHelpBase.DeviceCode },
                { "productid", payment.Ids.ToString() },
                { "paytype", PayMentModel.ToString() },
                { "amount", payment.Amount.ToString(CultureInfo.InvariantCulture) },
                { "key", "YOUR_PAY_API_KEY" },
                { "ptype", AssemblyInfoHelpBase.Ptype }
            });
            Task.Run(() =>
            {
                string url = null;
                try
                {
                    var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(HttpHelper.PostFormUrlEncoded("http://www.vendor.example/newproject/payorder.ashx", postData, null));
                    data?.TryGetValue("codeurl", out url);
                }
                catch
                {
                }
                payment.PayCodeUrl = string.IsNullOrWhiteSpace(url) ? "获取支付二维码失败，请切换支付方式重试" : url;
            });
            StartPolling();
        }

        /// <summary>
        /// 每3秒查询一次会员状态，开通后保存用户信息并触发PaymentSuccessChange
        /// </summary>
        private void StartPolling()
        {
            if (IsPolling)
            {
                return;
            }
            IsPolling = true;
            Task.Run(() =>
            {
                while (IsPolling)
                {
                    Thread.Sleep(3000);
                    if (!IsPolling)
                    {
                        break;
                    }
                    try
                    {
                        string openid = GetOpenId();
                        LoginStateModel dataModel = AssemblyInfoHelpBase.GetIsVIP(openid);
                        if (dataModel == null || dataModel.isreg != 1 || !IsPolling)
                        {
                            continue;
                        }
                        lock (AssemblyInfoHelpBase.ObjFilelock)
                        {
                            if (string.IsNullOrWhiteSpace(AssemblyInfoHelpBase.UserConfig?.openid))
                            {
                                AssemblyInfoHelpBase.UserConfig = new UserConfingModel()
                                {
                                    code = AssemblyInfoHelpBase.DeviceCode,
                                    isreg = 1,
                                    expiretime = dataModel.expiretime,
                                    username = openid,//账号
                                    openid = openid,
                                    logintype = "4",//未登录开通
                                    ptype = AssemblyInfoHelpBase.Ptype
                                };
                            }
                            else
                            {
                                AssemblyInfoHelpBase.UserConfig.isreg = 1;
                                AssemblyInfoHelpBase.UserConfig.expiretime = dataModel.expiretime;
                            }
                            UserConfigHelperBase.SetUserData(EncryptionHelperBase.Encrypt(JsonConvert.SerializeObject(AssemblyInfoHelpBase.UserConfig)));
                        }
                        IsPolling = false;
                        IsPaymentSuccess = true;
                        PaymentSuccessChange?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        LogHelpBase.LogException(ex, "error_log");
                    }
                }
            });
        }

        /// <summary>
        /// 停止查询支付结果
        /// </summary>
        public void StopPolling()
        {
            IsPolling = false;
        }
    }
}
