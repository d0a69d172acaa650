using Microsoft.Win32;
using MouseComboDevice360King.MvvM.VM;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows;

namespace MouseComboDevice360King
{
    public class FileHelpBase
    {
        /// <summary>
        /// 获取任意目录的大小
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        public static ulong GetDirectorySize(string folderPath)
        {
            long totalSize = 0;

            try
            {
                // 遍历文件夹中的所有文件和子文件夹
                DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
                FileInfo[] files = dirInfo.GetFiles("*", SearchOption.TopDirectoryOnly);

                foreach (var file in files)
                {
                    // 累加文件大小
                    totalSize += file.Length;
                }
                // 子文件夹逐个累加，无权限的子文件夹只跳过它自己
                foreach (var dir in dirInfo.GetDirectories())
                {
                    totalSize += (long)GetDirectorySize(dir.FullName);
                }
            }
            catch (Exception ex)
            {
                // 捕获异常，可能是权限问题或者文件夹不存在
                Console.WriteLine("获取文件夹大小时出错: " + ex.Message);
            }

            return (ulong)totalSize;
        }

        /// <summary>
        ///  获取 .NET Framework 的 GAC（Global Assembly Cache）目录路径
        /// </summary>
        /// <returns></returns>
        public static string[] GetGACPath()
        {
            string gacPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "assembly");
            if (Directory.Exists(gacPath))
            {
                string[] nativeImagesPaths = Directory.GetDirectories(gacPath, "NativeImages_*");
                if (nativeImagesPaths.Length > 0)
                {
                    Console.WriteLine("系统中已安装的 .NET Framework Native Images 版本：");
                    return nativeImagesPaths;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// 将字节大小转换为友好显示格式
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string GetFileSizeString(ulong bytes)
        {
            string[] suffixes = { "B", "KB", "MB", "GB", "TB" };
            double len = bytes;
            int order = 0;
            while (len >= 1024 && order < suffixes.Length - 1)
            {
                order++;
                len /= 1024;
            }
            return string.Format("{0:0.##} {1}", len, suffixes[order]);
        }

        /// <summary>
        /// 文件重命名
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string ReFileName(string filePath)
        {
            string originalFilePath = filePath;

            string directory = Path.GetDirectoryName(originalFilePath);
            string filenameWithoutExtension = Path.GetFileNameWithoutExtension(originalFilePath);
            string extension = Path.GetExtension(originalFilePath);
            int i = 1;
            while (FileExists(filePath))
            {
                filePath = Path.Combine(directory, $"{filenameWithoutExtension} ({i++}){extension}");
            }
            return filePath;
        }

        /// <summary>
        /// 文件存在
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }


        public static string GetFileHash(string filepath)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                using (FileStream stream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
                {
                    return Convert.ToBase64String(sha256.ComputeHash(stream));
                }
            }
        }

        #region 文件夹
        /// <summary>
        /// 打开文件夹
        /// </summary>
        /// <param name="filePath"></param>
        public static void OpenFolderAndSelectFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    Process.Start("explorer.exe", $"/select,\"{filePath}\"");
                }
                else if (Directory.Exists(filePath))
                {
                    if (Directory.Exists(filePath))
                    {
                        Process.Start("explorer.exe", filePath);
                    }
                }
            }
            catch { }
        }

        [Flags]
        private enum MoveFileFlags
        {
            MOVEFILE_DELAY_UNTIL_REBOOT = 0x4
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static void OpenFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    Process.Start("explorer.exe", $"\"{filePath}\"");
                }
                else if (Directory.Exists(filePath))
                {
                    if (Directory.Exists(filePath))
                    {
                        Process.Start("explorer.exe", filePath);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath"></param>
        public static void DeleteFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    try
                    {
                        System.IO.File.Delete(filePath);
                    }
                    catch
                    {
                        DeleteOnReboot(filePath);
                    }

                }
            }
            catch { }
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, MoveFileFlags dwFlags);
        public static void DeleteOnReboot(string filePath)
        {
            try
            {
                MoveFileEx(filePath, null, MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
            }
            catch
            {
            }

        }

        /// <summary>
        /// 判断路径是否有效的静态方法
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsValidPath(string path)
        {
            try
            {
                Path.GetFullPath(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 选择文件夹
        /// </summary>
        /// <param name="title">标题</param>
        /// <returns>选中的文件夹路径，取消返回null</returns>
        public static string OpenFolder(string title)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = title;
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        /// <summary>
        /// 在资源管理器中打开文件夹
        /// </summary>
        /// <param name="path">文件夹路径</param>
        public static void OpenFolderProcessStart(string path)
        {
            if (Directory.Exists(path))
            {
                Process.Start("explorer.exe", $"\"{path}\"");
            }
        }

        #endregion

        /// <summary>
        /// 窗口置顶显示并激活
        /// </summary>
        /// <param name="window">窗口</param>
        public static void BringToFront(Window window)
        {
            try
            {
                window.Activate();
                window.Topmost = true;
                window.Topmost = false;
                window.Focus();
            }
            catch { }
        }
    }
}
