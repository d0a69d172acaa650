using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 鼠标录制/鼠标宏文件列表项
    /// </summary>
    public class _2MouseRecordingFileModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private string _FilePath;
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get => _FilePath; set { _FilePath = value; OnPropertyChanged(); } }

        private string _FileName;
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get => _FileName; set { _FileName = value; OnPropertyChanged(); } }

        private string _HaseCodes;
        /// <summary>
        /// 文件哈希值
        /// </summary>
        public string HaseCodes { get => _HaseCodes; set { _HaseCodes = value; OnPropertyChanged(); } }

        private int _SerialNumber;
        /// <summary>
        /// 序号
        /// </summary>
        public int SerialNumber { get => _SerialNumber; set { _SerialNumber = value; OnPropertyChanged(); } }

        private bool _IsSelect;
        /// <summary>
        /// 是否选中运行
        /// </summary>
        public bool IsSelect { get => _IsSelect; set { _IsSelect = value; OnPropertyChanged(); } }

        /// <summary>
        /// 重命名：把磁盘上的文件改名为新路径，并更新文件名和哈希值
        /// </summary>
        /// <param name="newPath">新文件路径</param>
        public void SetFilePath(string newPath)
        {
            File.Move(FilePath, newPath);
            FilePath = newPath;
            FileName = Path.GetFileName(newPath);
            HaseCodes = FileHelpBase.GetFileHash(newPath);
        }
    }
}
