using Microsoft.Win32;
using System;
using System.Security.Cryptography;
using System.Text;

namespace MouseComboDevice360King
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public class DeviceInfoHelperBase
    {
        /// <summary>
        /// 获取本机机器码(系统安装标识的MD5，取不到时用计算机名)
        /// </summary>
        /// <returns></returns>
        public static string GetMNum()
        {
            string source = Environment.MachineName;
            try
            {
                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    string guid = key?.GetValue("MachineGuid") as string;
                    if (!string.IsNullOrWhiteSpace(guid))
                    {
                        source = guid;
                    }
                }
            }
            catch
            {
            }
            try
            {
                using (MD5 md5 = MD5.Create())
                {
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(source))).Replace("-", string.Empty);
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
