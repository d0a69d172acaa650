namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 鼠标录制选项
    /// </summary>
    public class _2MouseRecordingModel
    {
        /// <summary>
        /// 录制鼠标点击
        /// </summary>
        public bool CheckBoxClick { get; set; }

        /// <summary>
        /// 录制移动间隔
        /// </summary>
        public bool CheckMotionInterval { get; set; }

        /// <summary>
        /// 录制滚轮滑动
        /// </summary>
        public bool CheckRollerSliding { get; set; }

        /// <summary>
        /// 录制鼠标移动
        /// </summary>
        public bool CheckMobile { get; set; }
    }
}
