using System.Windows.Input;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 组合键（控制键+按键）
    /// </summary>
    public class KeyCombination
    {
        /// <summary>
        /// 按键
        /// </summary>
        public Key Key { get; set; }

        /// <summary>
        /// 控制键
        /// </summary>
        public ModifierKeys Modifiers { get; set; }

        /// <summary>
        /// 按钮上显示的文本，如 Ctrl+F6、F6
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string text = string.Empty;
            if (Modifiers.HasFlag(ModifierKeys.Control)) text += "Ctrl+";
            if (Modifiers.HasFlag(ModifierKeys.Alt)) text += "Alt+";
            if (Modifiers.HasFlag(ModifierKeys.Shift)) text += "Shift+";
            if (Modifiers.HasFlag(ModifierKeys.Windows)) text += "Win+";
            return text + Key.ToString();
        }

        public override bool Equals(object obj)
        {
            KeyCombination other = obj as KeyCombination;
            return other != null && other.Key == Key && other.Modifiers == Modifiers;
        }

        public override int GetHashCode()
        {
            return new { Key, Modifiers }.GetHashCode();
        }
    }
}
