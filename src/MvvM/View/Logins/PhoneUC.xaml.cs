/*
 * Phone-number login control. Requesting a code checks the number, draws a random four-digit code,
 * posts it with the number to the SMS endpoint and locks the button for a 60-second countdown.
 * Logging in checks the typed code and number against the ones just sent, then posts the login. A
 * stored OpenVipGuid is first used as openid, then bound to the phone number and cleared, and the
 * login is repeated. Success stores an encrypted UserConfingModel and raises
 * ScanCodeSuccessChange; failure raises FailureChange.
 */
using MouseComboDevice360King;
using MouseComboDevice360King.MvvM.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MouseComboDevice360King.MvvM.View.Logins
{
    /// <summary>
    /// PhoneUC.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneUC : UserControl
    {
        public delegate void ScanCodeSuccessEventHandler();
        public delegate void FailureEventHandler();
        public event ScanCodeSuccessEventHandler ScanCodeSuccessChange;
        public event FailureEventHandler FailureChange;
        /// <summary>
        /// Holds the last code sent and stays 0 until a code is requested. Generated codes lie in
        /// 1000..9999, so Button_Click can read 0 as "never requested".
        /// </summary>
        private int VerificationCode;
        /// <summary>
        /// 验证码发送到的手机号
        /// </summary>
        private string VerificationPhone;
        /// <summary>
        /// 切换为英文前的输入法
        /// </summary>
        private System.Globalization.CultureInfo _originalInputLanguage;
        /// <summary>
        /// Kept from construction so the focus handlers switch and restore the input language on
        /// the same manager.
        /// </summary>
        private System.Windows.Input.InputLanguageManager _inputLanguageManager;

        public PhoneUC()
        {
            this.InitializeComponent();
            _inputLanguageManager = System.Windows.Input.InputLanguageManager.Current;
        }

        /// <summary>
        /// 手机验证码登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The comparison is exact text: code 4789 must be typed as "4789". The trimmed number
            // must also equal the one the code went to, so editing the number after sending fails
            // here with a warning and no event.
            if (VerificationCode == 0 || !Equals(VerificationCode.ToString(), this.txtCode.Text) || !Equals(VerificationPhone, this.txtPhoneNum.Text.Trim()))
            {
                MessageBox.Show("验证码错误， 请检查!", "登录提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The device code is fetched once and cached on AssemblyInfoHelpBase for later logins.
            if (string.IsNullOrEmpty(AssemblyInfoHelpBase.DeviceCode))
            {
                AssemblyInfoHelpBase.DeviceCode = DeviceInfoHelperBase.GetMNum();
            }
            string strdevicecode = AssemblyInfoHelpBase.DeviceCode;

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "openid", txtPhoneNum.Text.Trim() },
                { "code", strdevicecode },
                { "username", txtPhoneNum.Text.Trim() },
                { "logintype", "3" },
                { "key", "YOUR_LOGIN_KEY" },
                { "by", "15" },
                { "ptype", AssemblyInfoHelpBase.Ptype }
            };
            // When an OpenVipGuid is stored, the first login sends it as openid in place of the
            // phone number; the block below then binds the two and logs in again.
            if (!string.IsNullOrWhiteSpace(SettingsDefaultHelpBase.OpenVipGuid))
            {
                parameters["openid"] = SettingsDefaultHelpBase.OpenVipGuid;
            }
            string response = HttpHelper.ToFormUrlEncodedString(parameters);
            // The reply goes straight into LoginStateModel; a null model or any result other than
            // 200 takes the failure branch.
            LoginStateModel loginStateModels = JsonConvert.DeserializeObject<LoginStateModel>(HttpHelper.PostFormUrlEncoded("http://www.service.example/newproject/users.ashx", response));
            if (loginStateModels != null && loginStateModels.result == 200)
            {
                //进行后续的代码判断
                if (!string.IsNullOrWhiteSpace(SettingsDefaultHelpBase.OpenVipGuid))
                {
                    // Posts the old id (the guid) and the new id (the phone number) to the binding
                    // endpoint; the flow goes on without reading the reply.
                    string nresponse = HttpHelper.ToFormUrlEncodedString(new Dictionary<string, string>
                    {
                        { "key", "YOUR_BIND_KEY" },
                        { "newUserid", txtPhoneNum.Text.Trim() },
                        { "oldUserid", SettingsDefaultHelpBase.OpenVipGuid },
                        { "ptype", AssemblyInfoHelpBase.Ptype },
                        { "username", txtPhoneNum.Text.Trim() }
                    });
                    HttpHelper.PostFormUrlEncoded("http://www.service.example/newproject/loginuid.ashx", nresponse);
                    // The guid is cleared in storage and in memory, so later logins no longer
                    // substitute it.
                    OpenVipGuidHelperBase.SetOpenVipGuidData(string.Empty);
                    SettingsDefaultHelpBase.OpenVipGuid = string.Empty;

                    // Second login with the phone number as openid; its isreg and expiretime are
                    // the ones saved below.
                    parameters["openid"] = txtPhoneNum.Text.Trim();
                    response = HttpHelper.ToFormUrlEncodedString(parameters);
                    loginStateModels = JsonConvert.DeserializeObject<LoginStateModel>(HttpHelper.PostFormUrlEncoded("http://www.service.example/newproject/users.ashx", response));
                    if (loginStateModels == null || loginStateModels.result != 200)
                    {
                        this.FailureChange?.Invoke();
                        return;
                    }
                }

                // username is a fixed label and openid is the phone number.
                UserConfingModel rconfingmodel = new UserConfingModel
                {
                    username = "手机用户",
                    logintype = "3",
                    openid = this.txtPhoneNum.Text.Trim(),
                    code = strdevicecode,
                    isreg = loginStateModels.isreg,
                    expiretime = loginStateModels.expiretime
                };
                // Stores the encrypted JSON, then makes the same model the in-memory config before
                // success is signalled.
                UserConfigHelperBase.SetUserData(EncryptionHelperBase.Encrypt(JsonConvert.SerializeObject(rconfingmodel)));
                //赋值
                AssemblyInfoHelpBase.UserConfig = rconfingmodel;
                this.ScanCodeSuccessChange?.Invoke();
            }
            else
            {
                this.FailureChange?.Invoke();
            }
        }

        /// <summary>
        /// 获取验证码动画验证码判断手机格式性是否正确
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CbxVerificationCode_Click(object sender, RoutedEventArgs e)
        {
            // Empty input does nothing and the button stays enabled.
            if (string.IsNullOrEmpty(this.txtPhoneNum.Text)) return;
            // Accepts exactly 11 digits that start with 1 and have a second digit of 3 to 9, e.g.
            // 13812345678. The untrimmed text is tested, so surrounding spaces fail.
            Regex regex = new Regex(@"^(((13[0-9]{1})|(14[0-9]{1})|(15[0-9]{1})|(16[0-9]{1})|(17[0-9]{1})|(18[0-9]{1})|(19[0-9]{1}))\d{8})$");
            if (!regex.IsMatch(this.txtPhoneNum.Text)) return;
            // Only the continuation after the countdown enables the button again.
            this.CbxVerificationCode.IsEnabled = false;
            byte[] randomBytes = new byte[4];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider()) rng.GetBytes(randomBytes);
            // Four random bytes make a uint; modulo 9000 gives 0..8999, and adding 1000 gives a
            // four-digit code. For example, 123456789 % 9000 = 3789, so the code is 4789.
            this.VerificationCode = 1000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 9000);
            this.VerificationPhone = this.txtPhoneNum.Text.Trim();
            string smsPostData = HttpHelper.ToFormUrlEncodedString(new Dictionary<string, string>
            {
                { "code", VerificationCode.ToString() },
                { "phone", this.txtPhoneNum.Text.Trim() },
                { "pdfkey", "YOUR_SMS_KEY" }
            });
            HttpHelper.PostFormUrlEncoded("http://www.service.example/newproject/phonesms.ashx", smsPostData);

            // Counts x from 60 down to 1 in a task, sleeping 995 ms per step, so the button stays
            // locked for about one minute.
            Task.Factory.StartNew(() =>
            {
                for (int x = 60; x > 0; x--)
                {
                    const string _con = "验证码";
                    // Invoke waits for the UI update, so the label reads x before the loop
                    // decrements it. D2 pads single digits, e.g. x = 5 shows "(05)".
                    CbxVerificationCode.Dispatcher.Invoke(new Action(() =>
                    {
                        CbxVerificationCode.Content = string.Format("{0} ({1:D2})", _con, x);
                    }));
                    System.Threading.Thread.Sleep(995);
                }
            }).ContinueWith(t =>
            {
                // The continuation is scheduled on the UI context captured at the click and runs
                // however the task ended, so the label and the button are always restored.
                CbxVerificationCode.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CbxVerificationCode.Content = "获取验证码";
                    CbxVerificationCode.IsEnabled = true;
                }), null);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// 只能插入数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any non-digit in the typed text marks the event handled, which keeps that input out
            // of the box.
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }

        /// <summary>
        /// 把当前输入法设置为英文
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnglishTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The current language is saved before switching so LostFocus can restore it; any
                // failure while switching is swallowed.
                this._originalInputLanguage = this._inputLanguageManager.CurrentInputLanguage;
                System.Globalization.CultureInfo currentCulture = new System.Globalization.CultureInfo("en-US");
                this._inputLanguageManager.CurrentInputLanguage = currentCulture;
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// 输入完恢复原来的输入法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnglishTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                //获得焦点前的输入法
                this._inputLanguageManager.CurrentInputLanguage = this._originalInputLanguage;
            }
            catch
            {
                
            }
        }
    }
}
