using MouseComboDevice360King.MvvM.View;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 键盘连点VM
    /// </summary>
    public class _4KeyboardConnectionVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 按键项列表
        /// </summary>
        public ObservableCollection<_4KeyboardConnectionItemUC> KeyboardsObc { get; set; } = new ObservableCollection<_4KeyboardConnectionItemUC>();

        /// <summary>
        /// 停止方式
        /// </summary>
        public GlobalEnumHelpBase.NumberOfRDTypeEnum MumberOfRDType { get; set; }

        /// <summary>
        /// 运行次数
        /// </summary>
        public uint ClicksCount { get; set; }

        /// <summary>
        /// 运行时长(秒)
        /// </summary>
        public uint ClicksTime { get; set; }

        private string _tbx1Value;
        /// <summary>
        /// 次数/时长输入框的值
        /// </summary>
        public string Tbx1Value
        {
            get { return _tbx1Value; }
            set { _tbx1Value = value; OnPropertyChanged(); }
        }
    }
}
