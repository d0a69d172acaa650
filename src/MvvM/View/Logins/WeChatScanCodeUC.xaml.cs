/*
 * WeChat QR login control built on two embedded Gecko browsers inside a WindowsFormsHost. On load,
 * a browser that is never placed on screen opens the QR-connect page with a fresh random state.
 * When that page finishes, the first image's src is read, prefixed with the site host and opened
 * in the visible browser, which sizes its images to the 200×188 host. When a browser completes at
 * RedirectUri, HandleWeChatCallback trades the code for a token and reads the profile. It then
 * logs in to the service, binding a stored OpenVipGuid if there is one, saves the encrypted login
 * and raises ScanCodeSuccessChange or FailureChange.
 */
using MouseComboDevice360King.MvvM.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace MouseComboDevice360King.MvvM.View.Logins
{
    /// <summary>
    /// WeChatScanCodeUC.xaml 的交互逻辑
    /// </summary>
    public partial class WeChatScanCodeUC : UserControl
    {
        public delegate void ScanCodeSuccessEventHandler();
        public delegate void FailureEventHandler();
        public event ScanCodeSuccessEventHandler ScanCodeSuccessChange;
        public event FailureEventHandler FailureChange;

        /// <summary>
        /// Loads the QR-connect page. It is never added to a panel, so it is used only through its
        /// DocumentCompleted handler.
        /// </summary>
        private Gecko.GeckoWebBrowser browser_wxcode;
        /// <summary>
        /// The visible browser, placed in the panel inside windowsFormsHost, that shows the QR
        /// image.
        /// </summary>
        private Gecko.GeckoWebBrowser browser_wxcode2;
        private System.Windows.Forms.Integration.WindowsFormsHost windowsFormsHost;

        public WeChatScanCodeUC()
        {
            InitializeComponent();

            // All setup below sits in one try. An exception, such as a missing bundled
            // certificate, is logged and skips the remaining steps, including giving the host its
            // child.
            try
            {
                this.windowsFormsHost = new System.Windows.Forms.Integration.WindowsFormsHost()
                {
                    Width = 200,
                    Height = 188,
                    Background = System.Windows.Media.Brushes.Transparent
                };
                // The Gecko runtime must be initialized from the xulrunner folder beside the
                // executable before any GeckoWebBrowser is created. app_dir is a field
                // initializer, so it is already set here.
                Gecko.Xpcom.Initialize(Path.Combine(app_dir, "xulrunner"));

                browser_wxcode = new Gecko.GeckoWebBrowser();
                this.browser_wxcode.Dock = System.Windows.Forms.DockStyle.Fill;
                this.browser_wxcode.Name = "browser_wxcode";

                this.browser_wxcode2 = new Gecko.GeckoWebBrowser();
                this.browser_wxcode2.Dock = System.Windows.Forms.DockStyle.Fill;
                
                //重载一次，应付微信日益更新的组合
                this.browser_wxcode2.DocumentCompleted += (s, e) =>
                {
                    // Once the QR page has a document, every img is forced to the host's 200×188
                    // size and the loading grid gives way to the browser.
                    if (this.browser_wxcode2.Document != null)
                    {
                        foreach (Gecko.GeckoHtmlElement img in this.browser_wxcode2.Document.GetElementsByTagName("img"))
                        {
                            img.Style.SetPropertyValue("width", "200px");
                            img.Style.SetPropertyValue("height", "188px");
                        }
                        this.windowsFormsHost.Visibility = Visibility.Visible;
                        this.gridLoading.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // Without a document, a completion whose address starts with RedirectUri
                        // is treated as a finished scan and handed to the callback.
                        if (e.Uri.ToString().StartsWith(RedirectUri))
                        {
                            this.IsScanCode = true;
                            HandleWeChatCallback(e.Uri.ToString());
                        }
                    }
                };

                System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel();
                // The host joins GridQR first; the panel that holds browser_wxcode2 becomes its
                // child only after the certificate copy succeeds.
                this.GridQR.Children.Add(windowsFormsHost);
                panel.Controls.Add(browser_wxcode2);
                string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string firefoxProfilePath = @"Geckofx\DefaultProfile\cert8.db";
                string profileCertPath = System.IO.Path.Combine(localAppDataPath, firefoxProfilePath);

                //获取当前程序路径
                string bundledCertPath = AssemblyInfoHelpBase.BaseDirectory;
                //链接新字符
                bundledCertPath = System.IO.Path.Combine(bundledCertPath, "Tool\\cert8.db");

                // File.Copy without overwrite throws when the target exists, hence the two calls.
                // Either way, cert8.db from the Tool folder replaces the copy in the Geckofx
                // profile under local application data.
                if (File.Exists(profileCertPath))
                {
                    File.Copy(bundledCertPath, profileCertPath, true);
                }
                else
                {
                    File.Copy(bundledCertPath, profileCertPath);
                }
                windowsFormsHost.Child = panel;
            }
            catch (Exception exp)
            {
                LogHelpBase.LogException(exp, "error_log");
            }
            // Stays shown until browser_wxcode2 completes a document.
            this.gridLoading.Visibility = Visibility.Visible;
            this.Loaded += new RoutedEventHandler(WeChatScanCodeUC_Loaded);
        }

        private void WeChatScanCodeUC_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new QR page is requested on first load, while src is still empty, and after a
                // completed scan; otherwise the QR page already found is kept.
                if (this.IsScanCode || string.IsNullOrEmpty(this.src))
                {
                    CreateQR();
                }


                // While src is empty, a completed page is taken to be the QR page. The first
                // image's src, e.g. "/img/x.png", is prefixed with the site host, stored in src
                // and opened in browser_wxcode2. Once src is set, completions are only checked for
                // RedirectUri.
                this.browser_wxcode.DocumentCompleted += (s, eg) =>
                {
                    try
                    {
                        if (string.IsNullOrWhiteSpace(this.src))
                        {
                            if (this.browser_wxcode.Document != null && this.browser_wxcode.Document.Images.Length > 0)
                            {
                                string imgHtml = this.browser_wxcode.Document.Images[0].OuterHtml;
                                if (!string.IsNullOrEmpty(imgHtml))
                                {
                                    string[] urlList = WeChatScanCodeUC.GetHtmlImageUrlList(imgHtml);
                                    if (urlList != null && urlList.Length > 0)
                                    {
                                        this.src = "http://open.weixin.qq.com" + urlList[0];
                                        this.browser_wxcode2.Navigate(this.src);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (eg.Uri.ToString().StartsWith(RedirectUri))
                            {
                                this.IsScanCode = true;
                                HandleWeChatCallback(eg.Uri.ToString());
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any error while reading the page shows a network warning on the UI
                        // thread instead of leaving the browser event.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            MessageBox.Show("网络异常", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }));
                    }
                };
            }
            catch (Exception e2)
            {
                LogHelpBase.LogException(e2, "error_log");
            }
            
        }

        #region 数据 方法 事件

        /// <summary>
        /// 微信扫码登录需要使用的参数
        /// </summary>
        private const string AppID = "YOUR_WECHAT_APPID"; // 微信登录 测试号
        private const string AppSecret = "YOUR_WECHAT_APPSECRET"; // 微信登录 测试号
        /// <summary>
        /// 微信扫码登录回调地址
        /// </summary>
        private const string RedirectUri = "http://www.service.example/pdfweixin/index.html";
        /// <summary>
        /// Random for each QR page and sent as the state parameter of the QR URL.
        /// </summary>
        private string state;

        
        /// <summary>
        /// 是否已经扫码了
        /// </summary>
        private bool IsScanCode = false;

        /// <summary>
        /// Folder of the running executable, used to find the xulrunner runtime.
        /// </summary>
        private readonly string app_dir = Path.GetDirectoryName(
            System.Windows.Forms.Application.ExecutablePath);

        /// <summary>
        /// Stays empty until the QR image URL is found; its emptiness decides how browser_wxcode's
        /// completions are handled.
        /// </summary>
        private string src = "";

        /**
        // 获取扫码网页
        */
        private void CreateQR()
        {
            //生成一个微信扫码登录用的唯一标志
            state = Guid.NewGuid().ToString("N");
            //拼接微信扫码登录链接地址
            string url = "http://open.weixin.qq.com/connect/qrconnect?appid=" + AppID + "&redirect_uri=" + System.Uri.EscapeDataString(RedirectUri) + "&response_type=code&scope=snsapi_login&state=" + state + "#wechat_redirect";
            // state is a new 32-hex-digit GUID and RedirectUri is escaped as a query value. A
            // Navigate failure is rethrown to WeChatScanCodeUC_Loaded, which logs it.
            try
            {
                browser_wxcode.Navigate(url);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /**
         * 微信扫码登录成功之后的callback
         * 关于微信登录代码的事情
         
        */
        private void HandleWeChatCallback(string url)
        {
            // Only a non-empty code query parameter lets the login go on; a redirect with no code
            // raises FailureChange.
            var uri = new Uri(url);
            //获取微信参数
            string code = HttpUtility.ParseQueryString(uri.Query)["code"];
            if (!string.IsNullOrEmpty(code))
            {
                // Trades the code, together with AppID and AppSecret, for an OAuth token; an empty
                // reply ends the method without raising either event.
                string html = HttpHelper.Get("http://api.weixin.qq.com/sns/oauth2/access_token?appid=" + AppID + "&secret=" + AppSecret + "&code=" + code + "&grant_type=authorization_code");
                if (!string.IsNullOrEmpty(html))
                {
                    OAuth_Token oauth_Token = JsonConvert.DeserializeObject<OAuth_Token>(html);

                    //openid为空退出提示
                    if (string.IsNullOrWhiteSpace(oauth_Token.openid))
                    {
                        // A token without an openid also ends the method with no event raised.
                        return;
                    }

                    //获取用户详细信息
                    string userHtml = HttpHelper.Get("http://api.weixin.qq.com/sns/userinfo?access_token=" + oauth_Token.access_token + "&openid=" + oauth_Token.openid);
                    if (!string.IsNullOrEmpty(userHtml))
                    {
                        OAuth_UserInfo userInfo = JsonConvert.DeserializeObject<OAuth_UserInfo>(userHtml);
                        string strdevicecode = AssemblyInfoHelpBase.DeviceCode;
                        // Same login request as the phone flow, but with logintype 2, the WeChat
                        // openid as the account and the nickname as the user name.
                        Dictionary<string, string> parameters = new Dictionary<string, string>
                        {
                            {"openid", userInfo.openid},
                            {"code", strdevicecode},
                            {"username", userInfo.nickname},
                            {"logintype", "2"},
                            {"key", "YOUR_LOGIN_KEY"},
                            {"by", "15"},
                            { "ptype", AssemblyInfoHelpBase.Ptype }
                        };

                        // As in PhoneUC, a stored OpenVipGuid stands in for openid on the first
                        // login.
                        if (!string.IsNullOrWhiteSpace(SettingsDefaultHelpBase.OpenVipGuid))
                        {
                            parameters["openid"] = SettingsDefaultHelpBase.OpenVipGuid;
                        }
                        string response = HttpHelper.ToFormUrlEncodedString(parameters);
                        LoginStateModel loginStateModels = JsonConvert.DeserializeObject<LoginStateModel>(HttpHelper.PostFormUrlEncoded("http://www.service.example/newproject/users.ashx", response));
                        // On success a config is built from the first reply. If a guid was used,
                        // it is rebuilt below from the second login's reply, so the saved isreg
                        // and expiretime belong to the openid account.
                        if (loginStateModels != null && loginStateModels.result == 200)
                        {
                            UserConfingModel rconfingmodel = new UserConfingModel()
                            {
                                username = userInfo.nickname,
                                logintype = "2",
                                openid = userInfo.openid,
                                code = strdevicecode,
                                isreg = loginStateModels.isreg,
                                expiretime = loginStateModels.expiretime
                            };

                            //进行后续的代码判断
                            if (!string.IsNullOrWhiteSpace(SettingsDefaultHelpBase.OpenVipGuid))
                            {
                                // Binds the old guid id to the WeChat openid, clears the guid in
                                // storage and in memory, then logs in again with the real openid.
                                // If that login fails, FailureChange is raised and nothing is
                                // saved.
                                string nresponse = HttpHelper.ToFormUrlEncodedString(new Dictionary<string, string>
                                {
                                    { "key", "YOUR_BIND_KEY" },
                                    { "newUserid", userInfo.openid},
                                    { "oldUserid", SettingsDefaultHelpBase.OpenVipGuid },
                                    { "ptype", AssemblyInfoHelpBase.Ptype },
                                    { "username", userInfo.nickname }
                                });
                                HttpHelper.PostFormUrlEncoded("http://www.service.example/newproject/loginuid.ashx", nresponse);
                                OpenVipGuidHelperBase.SetOpenVipGuidData(string.Empty);
                                SettingsDefaultHelpBase.OpenVipGuid = string.Empty;

                                parameters["openid"] = userInfo.openid;
                                response = HttpHelper.ToFormUrlEncodedString(parameters);
                                loginStateModels = JsonConvert.DeserializeObject<LoginStateModel>(HttpHelper.PostFormUrlEncoded("http://www.service.example/newproject/users.ashx", response));
                                if (loginStateModels == null || loginStateModels.result != 200)
                                {
                                    this.FailureChange?.Invoke();
                                    return;
                                }
                                rconfingmodel = new UserConfingModel()
                                {
                                    username = userInfo.nickname,
                                    logintype = "2",
                                    openid = userInfo.openid,
                                    code = strdevicecode,
                                    isreg = loginStateModels.isreg,
                                    expiretime = loginStateModels.expiretime
                                };
                            }

                            // Stores the encrypted JSON and makes the same model the in-memory
                            // config before success is signalled.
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
                }
            }
            else
            {
                this.FailureChange?.Invoke();
            }
        }

        /// <summary>
        /// Returns the src value of each img tag in document order; for example, &lt;img class="a"
        /// src="/img/x.png"&gt; gives "/img/x.png". Quotes are optional and the value stops at
        /// whitespace, a quote or an angle bracket. No match gives an empty array, and any
        /// exception gives null.
        /// </summary>
        public static string[] GetHtmlImageUrlList(string htmlText)
        {
            try
            {
                // 定义正则表达式用来匹配 img 标签 
                System.Text.RegularExpressions.Regex regImg = new System.Text.RegularExpressions.Regex(@"<img\b[^<>]*?\bsrc[\s\t\r\n]*=[\s\t\r\n]*[""']?[\s\t\r\n]*(?<imgUrl>[^\s\t\r\n""'<>]*)[^<>]*?/?[\s\t\r\n]*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // 搜索匹配的字符串
                System.Text.RegularExpressions.MatchCollection matches = regImg.Matches(htmlText);
                int i = 0;
                // Sized to the match count, so every slot gets filled.
                string[] sUrlList = new string[matches.Count];
                // 取得匹配项列表
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    sUrlList[i++] = match.Groups["imgUrl"].Value;
                }
                return sUrlList;
            }
            catch
            {
            }
            return null;
        }

        // 注意，当你成功后，本地的url才会发生变化，本地才接收的到数据
        #endregion
    }
}
