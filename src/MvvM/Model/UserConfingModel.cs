/*
 * Login record that both login controls serialize to JSON, encrypt and store. The controls never
 * set key, by or ptype, so those keep their defaults.
 */
namespace MouseComboDevice360King.MvvM.Model
{
    /// <summary>
    /// 操作本地用户配置unlock.xml文件
    /// </summary>
    public class UserConfingModel
    {
        public string openid { get; set; }
        public string code { get; set; }
        public string username { get; set; }
        public string logintype { get; set; }
        public int isreg { get; set; }
        public object expiretime { get; set; }
        public string key { get; set; } = "YOUR_LOGIN_KEY";
        public string by { get; set; } = "1";
        public string ptype { get; set; } = "20";
    }
}
