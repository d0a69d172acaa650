/*
 * Target for the WeChat access-token JSON; the member names match the reply's keys so Json.NET can
 * fill them.
 */
namespace MouseComboDevice360King.MvvM.Model
{
    public class OAuth_Token
    {
        public string access_token;
        public long expires_in;
        public string refresh_token;
        public string openid;
        public string scope;
        public string unionid { get; set; }
    }
}
