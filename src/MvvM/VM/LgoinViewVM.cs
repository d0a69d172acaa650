using System;

namespace MouseComboDevice360King.MvvM.VM
{
    /// <summary>
    /// 登录窗口VM
    /// </summary>
    public class LgoinViewVM
    {
        /// <summary>
        /// 登录成功
        /// </summary>
        public event Action LoginSuccessChange;

        /// <summary>
        /// 微信扫码或手机验证码登录成功后调用
        /// </summary>
        public void SetLoginSuccess()
        {
            LoginSuccessChange?.Invoke();
        }
    }
}
