/*
 * Target for the WeChat user-info JSON. WeChatScanCodeUC uses openid as the account id and
 * nickname as the user name when it logs in.
 */
namespace MouseComboDevice360King.MvvM.Model
{
    public class OAuth_UserInfo
    {
        public string openid { get; set; }
        public string nickname { get; set; }
        public int sex { get; set; }
        public string language { get; set; }
        public string city { get; set; }
        public string province { get; set; }
        public string country { get; set; }
        public string headimgurl { get; set; }
        public object privilege { get; set; }
        public string unionid { get; set; }
    }
}
