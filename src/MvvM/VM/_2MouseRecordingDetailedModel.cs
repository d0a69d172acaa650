using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 鼠标录制/鼠标宏的一行脚本
    /// </summary>
    public class _2MouseRecordingDetailedModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 动作
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Values { get; set; }

        /// <summary>
        /// 保存到文件的脚本行
        /// </summary>
        public string Content { get; set; }

        private int _SerialNumber;
        /// <summary>
        /// 序号
        /// </summary>
        public int SerialNumber
        {
            get => _SerialNumber;
            set { _SerialNumber = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SerialNumber))); }
        }

        /// <summary>
        /// 把文件中的一行脚本还原为编辑器添加时生成的模型（动作、值、内容）
        /// </summary>
        /// <param name="line">脚本行</param>
        /// <returns></returns>
        public static _2MouseRecordingDetailedModel FromLine(string line)
        {
            var model = new _2MouseRecordingDetailedModel() { Content = line };
            if (line.StartsWith("ms"))
            {
                //ms30
                model.Action = "等待毫秒";
                model.Values = $"{line.Substring(2)}毫秒";
            }
            else if (line.StartsWith("启动程序") || line.StartsWith("关闭程序"))
            {
                //启动程序{文件名},{路径}，文件名中可能有逗号
                int i = line.IndexOf(',');
                while (i >= 0 && line.Substring(4, i - 4) != Path.GetFileName(line.Substring(i + 1)))
                {
                    i = line.IndexOf(',', i + 1);
                }
                i = i < 0 ? line.IndexOf(',') : i;
                model.Action = line.Substring(0, i);
                model.Values = line.Substring(i + 1);
            }
            else if (line.StartsWith("打开网站,") || line.StartsWith("打开文件,") || line.StartsWith("电脑任务"))
            {
                int i = line.IndexOf(',');
                model.Action = line.Substring(0, i);
                model.Values = line.Substring(i + 1);
            }
            else
            {
                //动作：值
                int i = line.IndexOf('：');
                model.Action = i < 0 ? line : line.Substring(0, i);
                string value = i < 0 ? "" : line.Substring(i + 1);
                model.Values = "-,-";
                if (model.Action.StartsWith("鼠标滚轮"))
                {
                    //鼠标滚轮垂直向下滚动：-120
                    model.Values = model.Action.Substring(2);
                    model.Action = "鼠标滚轮滚动";
                }
                else if (model.Action.StartsWith("鼠标"))
                {
                    //鼠标移动到：x,y 鼠标左键按下：x,y
                    model.Values = "X:" + value.Replace(",", ",Y:");
                }
            }
            return model;
        }
    }
}
