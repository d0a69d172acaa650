namespace MouseComboDevice360King.MvvM.Model
{
    public class IntervalTimeModel
    {
        /// <summary>
        /// 时
        /// </summary>
        public double HH { get; set; }
        /// <summary>
        /// 分
        /// </summary>
        public double mm { get; set; }
        /// <summary>
        /// 秒
        /// </summary>
        public double ss { get; set; }
        /// <summary>
        /// 毫秒
        /// </summary>
        public double fff { get; set; }
    }
}
