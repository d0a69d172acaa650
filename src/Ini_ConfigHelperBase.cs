using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace MouseComboDevice360King
{
    /// <summary>
    /// ini配置文件读写
    /// </summary>
    public class Ini_ConfigHelperBase
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// ini文件路径
        /// </summary>
        public string Path { get; set; }

        public Ini_ConfigHelperBase(string path)
        {
            //相对路径按当前目录算，否则系统会到Windows目录下找
            this.Path = System.IO.Path.GetFullPath(path);
        }

        /// <summary>
        /// 读取节点下键的值，没有返回空字符串
        /// </summary>
        public string Read_ini(string key, string section)
        {
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(section, key, string.Empty, temp, temp.Capacity, this.Path);
            return temp.ToString();
        }

        /// <summary>
        /// 写入节点下键的值
        /// </summary>
        public void Write_ini(string key, string value, string section)
        {
            WritePrivateProfileString(section, key, value, this.Path);
        }
    }

    /// <summary>
    /// 第二个ini配置文件(Setting.ini)
    /// </summary>
    public class Ini_ConfigHelperBase2 : Ini_ConfigHelperBase
    {
        public Ini_ConfigHelperBase2(string path) : base(path)
        {
        }
    }
}
