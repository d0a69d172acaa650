using System;
using System.IO;

namespace MouseComboDevice360King
{
    /// <summary>
    /// 日志帮助类（不可引用AssemblyInfoHelpBase，它的静态初始化会调用本类）
    /// </summary>
    public static class LogHelpBase
    {
        /// <summary>
        /// 写日志文件锁
        /// </summary>
        private static readonly object LogLock = new object();

        /// <summary>
        /// 把异常追加写入本地日志文件
        /// </summary>
        /// <param name="ex">异常</param>
        /// <param name="name">日志文件名</param>
        public static void LogException(Exception ex, string name)
        {
            try
            {
                string dirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MouseComboDevice360King-360File");
                Directory.CreateDirectory(dirPath);
                lock (LogLock)
                {
                    File.AppendAllText(Path.Combine(dirPath, name + ".log"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {ex}{Environment.NewLine}");
                }
            }
            catch { }
        }
    }
}
