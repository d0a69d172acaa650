using System.Windows.Controls;

namespace MouseComboDevice360King.UC
{
    /// <summary>
    /// 列表无数据时的提示
    /// </summary>
    public partial class NullDataMssageUC : UserControl
    {
        public NullDataMssageUC()
        {
            InitializeComponent();
        }
    }
}
