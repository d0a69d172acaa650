using MouseComboDevice360King.MvvM.Model;
using MouseComboDevice360King.MvvM.VM;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;

namespace MouseComboDevice360King
{
    /// <summary>
    /// 快捷键与保存路径的读取/保存
    /// </summary>
    public class HotkeyManagerHelpBase
    {
        /// <summary>
        /// 当前快捷键设置
        /// </summary>
        public HotkeysModels Hotkeys { get; set; }

        /// <summary>
        /// 读取已保存的快捷键，没有或读取失败时使用默认值
        /// </summary>
        public HotkeyManagerHelpBase()
        {
            try
            {
                Hotkeys = JsonConvert.DeserializeObject<HotkeysModels>(File.ReadAllText(AssemblyInfoHelpBase.HotKeysPath));
            }
            catch { }
            if (Hotkeys?.KeyArray?.Count != 6)
            {
                Hotkeys = GetDefaultHotkeys();
            }
        }

        /// <summary>
        /// 保存快捷键
        /// </summary>
        public void Save()
        {
            try
            {
                File.WriteAllText(AssemblyInfoHelpBase.HotKeysPath, JsonConvert.SerializeObject(Hotkeys));
            }
            catch (Exception ex)
            {
                LogHelpBase.LogException(ex, "error_log");
                throw;//交给调用方提示用户保存失败
            }
        }

        /// <summary>
        /// 默认快捷键：鼠标连点、录制、回放、创建鼠标宏、运行鼠标宏、键盘连点
        /// </summary>
        /// <returns></returns>
        public HotkeysModels GetDefaultHotkeys()
        {
            return new HotkeysModels
            {
                RecordScriptFilePath = AssemblyInfoHelpBase.DefaultRecordScriptFilePath,
                MouseMacroFilePath = AssemblyInfoHelpBase.DefaultMouseMacroFilePath,
                KeyArray = new List<KeyCombination>
                {
                    new KeyCombination { Key = Key.F5 },
                    new KeyCombination { Key = Key.F6 },
                    new KeyCombination { Key = Key.F7 },
                    new KeyCombination { Key = Key.F8 },
                    new KeyCombination { Key = Key.F9 },
                    new KeyCombination { Key = Key.F11 },
                }
            };
        }
    }
}
