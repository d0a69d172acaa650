using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 键盘连点按键项VM
    /// </summary>
    public class _4KeyboardConnectionItemVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private int _codes;
        /// <summary>
        /// 序号
        /// </summary>
        public int Codes
        {
            get { return _codes; }
            set { _codes = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 依次按下的组合键
        /// </summary>
        public List<KeyCombination> KeysCodesArray { get; set; } = new List<KeyCombination>();

        /// <summary>
        /// 长按毫秒
        /// </summary>
        public uint LongPressMSCode { get; set; } = 10;

        /// <summary>
        /// 间隔毫秒
        /// </summary>
        public uint SpaceMSCode { get; set; } = 100;
    }
}
