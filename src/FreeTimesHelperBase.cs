using MouseComboDevice360King.MvvM.Model;
using Newtonsoft.Json;
using System;
using System.IO;

namespace MouseComboDevice360King
{
    /// <summary>
    /// 免费试用次数(加密保存在本地)
    /// </summary>
    public class FreeTimesHelperBase
    {
        /// <summary>
        /// 次数文件路径
        /// </summary>
        public string FilePath { get; private set; }

        public FreeTimesHelperBase() : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MouseComboDevice360King-360File", "FreeTimes.dat"))
        {
        }

        public FreeTimesHelperBase(string filePath)
        {
            this.FilePath = filePath;
        }

        /// <summary>
        /// 读取已用次数，第一次使用为0，数据不可信(损坏或已标记错误)返回null
        /// </summary>
        /// <returns></returns>
        public FreeTimesModels GetFreeTimesData()
        {
            try
            {
                if (!File.Exists(FilePath))
                {
                    return new FreeTimesModels();
                }
                return JsonConvert.DeserializeObject<FreeTimesModels>(EncryptionHelperBase.Decrypt(File.ReadAllText(FilePath)));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 取当前次数用于累加后保存，数据不可信返回null
        /// </summary>
        /// <returns></returns>
        public FreeTimesModels GetDefaultData()
        {
            return GetFreeTimesData();
        }

        /// <summary>
        /// 保存已用次数
        /// </summary>
        /// <param name="data"></param>
        public void SetFreeTimesData(FreeTimesModels data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, EncryptionHelperBase.Encrypt(JsonConvert.SerializeObject(data)));
        }

        /// <summary>
        /// 标记次数数据错误，之后的读取都返回null
        /// </summary>
        public void SetFreeTimesDataError()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, "Error");
            }
            catch
            {
            }
        }
    }
}
