namespace MouseComboDevice360King
{
    public class GlobalEnumHelpBase
    {
        /// <summary>
        /// 停止方式：手动停止/自定义次数/自定义时长
        /// </summary>
        public enum NumberOfRDTypeEnum { ManuallyStop, MumberStop, TimeStop }

        public enum MouseTypeEnum { On, Off }

        public enum WarningMessageType { Prompt }

        /// <summary>
        /// 鼠标按键
        /// </summary>
        public enum MouseButtonTypeEnum { Left, Middle, Right }

        /// <summary>
        /// 鼠标按键动作
        /// </summary>
        public enum MouseButtonClickMovementEnum { Click, ClickDown, ClickUp, ClickDouble }

        /// <summary>
        /// 滚轮类别 垂直/水平
        /// </summary>
        public enum MouseMovedMiddlekeyRollTypeEnum { Vertical, Horizontal }

        /// <summary>
        /// 滚动方向
        /// </summary>
        public enum MouseMovedRightMiddlekeyRollDirectionTypeEnum { Downward, UpwardOrLeft }

        public enum ExEStartOrCloseTypeEnum { StartExE, CloseExE }

        /// <summary>
        /// 快捷按键
        /// </summary>
        public enum ShortcutButtonTypeEnum { Copy, Paste, Shear, SelectAll, Save, LookUp, DisplayDesktop }

        /// <summary>
        /// 电脑任务
        /// </summary>
        public enum ComputerTaskTypeEnum { ShutDown, Restart, DorMancy }
    }
}
