using System;
using System.IO;
using System.Xml.Linq;

namespace MouseComboDevice360King
{
    /// <summary>
    /// 本地用户配置unlock.xml文件(内容为EncryptionHelperBase加密后的用户信息)
    /// </summary>
    public class UserConfigHelperBase
    {
        /// <summary>
        /// unlock.xml路径
        /// </summary>
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MouseComboDevice360King-360File", "unlock.xml");

        /// <summary>
        /// 读取加密的用户信息，没有文件返回null
        /// </summary>
        /// <returns></returns>
        public static string GetUserData()
        {
            try
            {
                if (!File.Exists(FilePath))
                {
                    return null;
                }
                return XElement.Load(FilePath).Value;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 保存加密的用户信息
        /// </summary>
        /// <param name="data"></param>
        public static void SetUserData(string data)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                new XElement("unlock", data).Save(FilePath);
            }
            catch
            {
            }
        }
    }
}
