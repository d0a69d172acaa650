namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 鼠标连点VM
    /// </summary>
    public class _1MouseClickVM
    {
        /// <summary>
        /// 停止方式
        /// </summary>
        public GlobalEnumHelpBase.NumberOfRDTypeEnum MumberOfRDType { get; set; }
        /// <summary>
        /// 点击次数
        /// </summary>
        public uint ClicksCount { get; set; }
        /// <summary>
        /// 点击时长(秒)
        /// </summary>
        public uint ClicksTime { get; set; }

        /// <summary>
        /// 已点击clicks次、已过seconds秒后是否继续点击
        /// </summary>
        public bool IsContinue(uint clicks, double seconds)
        {
            if (MumberOfRDType == GlobalEnumHelpBase.NumberOfRDTypeEnum.MumberStop)
            {
                return clicks < ClicksCount;
            }
            else if (MumberOfRDType == GlobalEnumHelpBase.NumberOfRDTypeEnum.TimeStop)
            {
                return seconds < ClicksTime;
            }
            return true;
        }
    }
}
