using static MouseComboDevice360King.GlobalEnumHelpBase;

namespace MouseComboDevice360King.MvvM.Model
{
    /// <summary>
    /// 快捷按键设置
    /// </summary>
    public class ShortcutKeyModels
    {
        public ShortcutKeyModels()
        {

        }

        public ShortcutButtonTypeEnum ShortcutButtonType { get; set; }

        public int Ms { get; set; } = 30;
    }
}
