namespace MouseComboDevice360King.MvvM.Model
{
    public class FreeTimesModels
    {
        /// <summary>
        /// 自动记录鼠标脚本最多次数
        /// </summary>
        public int MouseRecordingFree { get; set; }
        /// <summary>
        /// 自动记录鼠标脚本回播最多次数
        /// </summary>
        public int MouseRecordingPlaybackFree { get; set; }
        /// <summary>
        /// 鼠标宏按键最多次数
        /// </summary>
        public int MouseScriptFree { get; set; }
        /// <summary>
        /// 鼠标宏按键回播最多次数
        /// </summary>
        public int MouseScriptPlaybackFree { get; set; }
        /// <summary>
        /// 自动移动点击鼠标最多次数
        /// </summary>
        public int ClickTheMouse { get; set; }
    }
}
