namespace MouseComboDevice360King
{
    /// <summary>
    /// 全局默认设置
    /// </summary>
    public class SettingsDefaultHelpBase
    {
        /// <summary>
        /// 是否已登录
        /// </summary>
        public static bool IsLogin { get; set; }

        /// <summary>
        /// 未登录时开通会员的标识，等待登录后绑定到账号
        /// </summary>
        public static string OpenVipGuid { get; set; } = NoLoginHelperBase.GetGlobaOpenVipGuidData();
    }
}
