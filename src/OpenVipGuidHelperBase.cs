using System;
using System.IO;

namespace MouseComboDevice360King
{
    /// <summary>
    /// 未登录先开通会员时保存的会员标识(登录后绑定到账号)
    /// </summary>
    public class OpenVipGuidHelperBase
    {
        /// <summary>
        /// 保存路径
        /// </summary>
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MouseComboDevice360King-360File", "OpenVipGuid.dat");

        /// <summary>
        /// 保存会员标识，空字符串表示已绑定
        /// </summary>
        /// <param name="guid"></param>
        public static void SetOpenVipGuidData(string guid)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, guid ?? string.Empty);
            }
            catch
            {
            }
        }
    }
}
