namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 鼠标宏页面VM，与鼠标录制页面相同
    /// </summary>
    public class _3MouseScriptVM : _2MouseRecordingVM
    {
    }
}
