using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using static MouseComboDevice360King.GlobalEnumHelpBase;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 鼠标录制页面VM
    /// </summary>
    public class _2MouseRecordingVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 文件列表
        /// </summary>
        public ObservableCollection<_2MouseRecordingFileModel> FileObc { get; set; } = new ObservableCollection<_2MouseRecordingFileModel>();

        private string _Tbx1Value;
        /// <summary>
        /// 次数/秒数输入框
        /// </summary>
        public string Tbx1Value { get => _Tbx1Value; set { _Tbx1Value = value; OnPropertyChanged(); } }

        /// <summary>
        /// 运行停止方式
        /// </summary>
        public NumberOfRDTypeEnum MumberOfRDType { get; set; }

        /// <summary>
        /// 运行次数
        /// </summary>
        public uint ClicksCount { get; set; } = 1;

        /// <summary>
        /// 运行时长（秒）
        /// </summary>
        public uint ClicksTime { get; set; } = 5;
    }
}
