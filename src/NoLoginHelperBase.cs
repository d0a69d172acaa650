using System.IO;

namespace MouseComboDevice360King
{
    /// <summary>
    /// 未登录用户
    /// </summary>
    public class NoLoginHelperBase
    {
        /// <summary>
        /// 读取未登录时开通会员保存的会员标识，没有返回空字符串
        /// </summary>
        /// <returns></returns>
        public static string GetGlobaOpenVipGuidData()
        {
            try
            {
                if (File.Exists(OpenVipGuidHelperBase.FilePath))
                {
                    return File.ReadAllText(OpenVipGuidHelperBase.FilePath).Trim();
                }
            }
            catch
            {
            }
            return string.Empty;
        }
    }
}
