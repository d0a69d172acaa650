using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 设置窗口VM
    /// </summary>
    public class SettingsVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private List<KeyCombination> _keyCombinationArray;
        /// <summary>
        /// 快捷键列表（编辑中的副本）
        /// </summary>
        public List<KeyCombination> KeyCombinationArray
        {
            get { return _keyCombinationArray; }
            set { _keyCombinationArray = value; OnPropertyChanged(); }
        }

        private string _mouseRecordingScriptPath;
        /// <summary>
        /// 鼠标录制脚本保存路径
        /// </summary>
        public string MouseRecordingScriptPath
        {
            get { return _mouseRecordingScriptPath; }
            set { _mouseRecordingScriptPath = value; OnPropertyChanged(); }
        }

        private string _mouseMacro;
        /// <summary>
        /// 鼠标宏保存路径
        /// </summary>
        public string MouseMacro
        {
            get { return _mouseMacro; }
            set { _mouseMacro = value; OnPropertyChanged(); }
        }

        private bool _isHiddenWindow;
        /// <summary>
        /// 运行时隐藏窗口
        /// </summary>
        public bool IsHiddenWindow
        {
            get { return _isHiddenWindow; }
            set { _isHiddenWindow = value; OnPropertyChanged(); }
        }

        private bool _isSuspended;
        /// <summary>
        /// 挂起快捷键
        /// </summary>
        public bool IsSuspended
        {
            get { return _isSuspended; }
            set { _isSuspended = value; OnPropertyChanged(); }
        }

        private bool _label0Vis;
        /// <summary>
        /// 第1个快捷键冲突提示
        /// </summary>
        public bool Label0Vis
        {
            get { return _label0Vis; }
            set { _label0Vis = value; OnPropertyChanged(); }
        }

        private bool _label1Vis;
        /// <summary>
        /// 第2个快捷键冲突提示
        /// </summary>
        public bool Label1Vis
        {
            get { return _label1Vis; }
            set { _label1Vis = value; OnPropertyChanged(); }
        }

        private bool _label2Vis;
        /// <summary>
        /// 第3个快捷键冲突提示
        /// </summary>
        public bool Label2Vis
        {
            get { return _label2Vis; }
            set { _label2Vis = value; OnPropertyChanged(); }
        }

        private bool _label3Vis;
        /// <summary>
        /// 第4个快捷键冲突提示
        /// </summary>
        public bool Label3Vis
        {
            get { return _label3Vis; }
            set { _label3Vis = value; OnPropertyChanged(); }
        }

        private bool _label4Vis;
        /// <summary>
        /// 第5个快捷键冲突提示
        /// </summary>
        public bool Label4Vis
        {
            get { return _label4Vis; }
            set { _label4Vis = value; OnPropertyChanged(); }
        }

        private bool _label5Vis;
        /// <summary>
        /// 第6个快捷键冲突提示
        /// </summary>
        public bool Label5Vis
        {
            get { return _label5Vis; }
            set { _label5Vis = value; OnPropertyChanged(); }
        }
    }
}
