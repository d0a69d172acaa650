namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 区域
    /// </summary>
    public class RegionModel
    {
    }
}
