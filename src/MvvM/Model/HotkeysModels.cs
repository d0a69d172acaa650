/*
 * Holds hotkey settings with value equality: two script file paths, two integer flags that default
 * to 1, and an ordered list of key combinations.
 */
using MouseComboDevice360King.MvvM.VM;

using System.Collections.Generic;
using System.Linq;

namespace MouseComboDevice360King.MvvM.Model
{
    public class HotkeysModels
    {
        /// <summary>
        /// 本次要录制记录鼠标存储的文件地址
        /// </summary>
        public string RecordScriptFilePath { get; set; }
        public string MouseMacroFilePath { get; set; }
        /// <summary>
        /// 开启启动鼠标记录热键到达隐藏窗口， 由于需要查找到相对应值，所以这里给个默认设置1
        /// </summary>
        public int IsHiddenWindow { get; set; } = 1;
        /// <summary>
        /// 登录后是否自动暂停键
        /// </summary>
        public int IsSuspended { get; set; } = 1;
        public List<KeyCombination> KeyArray { get; set; }= new List<KeyCombination>();

        /// <summary>
        /// Two models are equal when both paths, both flags and the key list match. SequenceEqual
        /// compares the list in order, so the same keys in another order are unequal. A null list
        /// on either side makes SequenceEqual throw, and the catch turns that into false.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool nresult = false;
            try
            {
                HotkeysModels models = obj as HotkeysModels;
                if (models != null)
                {
                    nresult = Equals(this.RecordScriptFilePath, models.RecordScriptFilePath) &&
                        Equals(this.MouseMacroFilePath, models.MouseMacroFilePath) &&
                        this.KeyArray.SequenceEqual(models.KeyArray) && 
                        this.IsHiddenWindow == models.IsHiddenWindow &&
                        this.IsSuspended == models.IsSuspended;
                }
            }
            catch
            {
                nresult = false;
            }
            return nresult;
        }

        public override int GetHashCode()
        {
            return new { RecordScriptFilePath, MouseMacroFilePath }.GetHashCode();
        }
    }
}
