using System;
using System.Windows.Input;

namespace MouseComboDevice360King.MvvM.Model
{

    /// <summary> 
    /// InitializeStartupData保存到setting的热键数据模型
    /// 用于和标准模块对接，这是由方便存储的内容构成 
    /// </summary>
    public class HotkeyConfigModels
    {
        public HotkeyConfigModels()
        {

        }

        /// <summary> 
        /// 执行操作名称 
        /// </summary>
        public string Action { get; set; }

        /// <summary> 
        /// 控制键 
        /// </summary>
        public ModifierKeys Modifiers { get; set; }

        /// <summary> 
        /// 按键 
        /// </summary>
        public Key Key { get; set; }
    }
}
