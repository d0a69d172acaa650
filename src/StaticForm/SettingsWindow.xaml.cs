/*
 * Lets the user edit six hotkey combinations, two folder paths and two on/off flags, then save
 * them. On load, the stored settings are copied into a SettingsVM as an editable copy, and a
 * snapshot is kept in originalData; on close, the view model is compared with that snapshot and
 * the user is asked whether to save if they differ. Each hotkey text box writes a pressed key into
 * its slot of KeyCombinationArray and switches a conflict label, while a one-second
 * DispatcherTimer rechecks every slot for duplicates or, when there are none, for combinations the
 * system already holds. Saving builds a HotkeysModels from the view model, saves it through a new
 * HotkeyManagerHelpBase, installs that helper in AssemblyInfoHelpBase.HelpBase, and re-registers
 * only the hotkeys of the page the main window is currently showing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using MouseComboDevice360King.MvvM.VM;
using MouseComboDevice360King.MvvM.View;
using System.ComponentModel;
using MouseComboDevice360King.MvvM.Model;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// SettingsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsWindow : Window
    {
        /// <summary>
        /// Raised by the shutdown and cancel buttons just before they close the window; saving and
        /// closing with the title-bar X do not raise it.
        /// </summary>
        public event Action OnCancelChange;
        /// <summary>
        /// 原始数据
        /// </summary>
        HotkeysModels originalData;


        /// <summary>
        /// 检查快捷键是否有冲突（在界面线程上计时，不与录入快捷键同时读写）
        /// </summary>
        System.Windows.Threading.DispatcherTimer timer;

        /// <summary>
        /// Bound as DataContext and shared by the load, timer, key-capture, save and close
        /// handlers; it holds the edited values that are compared with originalData on close.
        /// </summary>
        private SettingsVM VM;

        /// <summary>
        /// Only wires event handlers; the settings are read in Loaded, so VM holds its defaults
        /// until the window has loaded.
        /// </summary>
        public SettingsWindow()
        {
            InitializeComponent();
            this.VM = new SettingsVM();
            this.DataContext = this.VM;
            this.Loaded += SettingsWindow_Loaded;//加载窗口默认初始化值
            this.Closing += SettingsWindow_Closing; // 点击窗口右上角X，或者调用窗体自带的Close()方法
            this.Closed += SettingsWindow_Closed;
        }

        //点击X窗口关闭事件
        private void SettingsWindow_Closing(object sender, CancelEventArgs e)
        {
            //与原始记录值比匹一下是否有变化
            HotkeysModels cacheValue = new HotkeysModels
            {
                KeyArray = this.VM.KeyCombinationArray,
                MouseMacroFilePath = this.VM.MouseMacro,
                RecordScriptFilePath = this.VM.MouseRecordingScriptPath,
                IsSuspended = this.VM.IsSuspended ? 1 : 0,
                IsHiddenWindow= this.VM.IsHiddenWindow ? 1 : 0
            };
            //是否有ViewModeld 值已经修改过
            if (!this.originalData.Equals(cacheValue))
            {
                //有提示是否需要保存
                WarningMessageWindow w = new WarningMessageWindow(GlobalEnumHelpBase.WarningMessageType.Prompt, "提示", "修改了快捷键未保存，确定要保存吗?", "修改了快捷键未保存将不起作用，如果需要保存请点击“确定按钮”，如果不保存请点击“取消按钮”。");
                // If assigning the owner throws, the exception is swallowed so the prompt still
                // appears, just without an owner.
                try
                {
                    w.Owner = this;
                }
                catch { }
                // Confirming runs the save handler with a null sender, which saves and
                // re-registers hotkeys but skips its own Close call, because the window is already
                // closing.
                w.OnConfirmChange += () =>
                {
                    this.btnConfirm_Click(null, null);
                };
                // ShowDialog blocks this handler until the prompt is dismissed, so any save
                // finishes before the close completes; e.Cancel is never set, so the window closes
                // whichever button is pressed.
                w.ShowDialog();
            }
        }
        /// <summary>
        /// Stopping the timer ends the periodic checks against VM once the window is gone; the
        /// null-conditional covers a Loaded that failed before the timer was created.
        /// </summary>
        private void SettingsWindow_Closed(object sender, EventArgs e)
        {
            timer?.Stop();
        }

        /// <summary>
        /// 定时检测是否有快捷健冲突
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stopping at the start and restarting at the end makes the next tick come a full
            // interval after this check finishes, however long the system hotkey probing takes.
            timer.Stop();
            // Pairs each slot with its position, groups by (Modifiers, Key) and keeps groups of
            // two or more. For example, slots [F1, F2, F1, F3, F4, F5] with no modifiers give
            // {(None, F1): [0, 2]}. Two slots both left at None/None also form such a group.
            var dictionary = this.VM.KeyCombinationArray
      .Select((item, index) => new { item, index })
      .GroupBy(x => new { x.item.Modifiers, x.item.Key })
      .Where(g => g.Count() > 1)
      .ToDictionary(g => g.Key, g => g.Select(x => x.index).ToList());
            // When any duplicate exists, only duplicates are shown on this tick and the system
            // hotkey check is skipped until the duplicates are gone.
            if (dictionary.Count > 0)
            {
                //先恢复提示
                VM.Label0Vis = false;
                VM.Label1Vis = false;
                VM.Label2Vis = false;
                VM.Label3Vis = false;
                VM.Label4Vis = false;
                VM.Label5Vis = false;
                //打开需要提示的
                foreach (var kvp in dictionary)
                {
                    // Every position in a duplicate group turns on its label; both members are
                    // marked, so the user sees each slot involved.
                    foreach (var val in kvp.Value)
                    {
                        switch (val)
                        {
                            case 0:
                                VM.Label0Vis = true;
                                break;
                            case 1:
                                VM.Label1Vis = true;
                                break;
                            case 2:
                                VM.Label2Vis = true;
                                break;
                            case 3:
                                VM.Label3Vis = true;
                                break;
                            case 4:
                                VM.Label4Vis = true;
                                break;
                            case 5:
                                VM.Label5Vis = true;
                                break;
                        }
                    }

                }
            }
            else
            {
                //检查是否有冲突
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // foreach gives no position, so index is counted by hand; it advances for
                    // every slot, empty ones included, so each label stays aligned with its slot.
                    int index = 0;
                    VM.Label0Vis = false;
                    VM.Label1Vis = false;
                    VM.Label2Vis = false;
                    VM.Label3Vis = false;
                    VM.Label4Vis = false;
                    VM.Label5Vis = false;
                    foreach (var item in VM.KeyCombinationArray)
                    {
                        // A slot with neither a key nor a modifier counts as unassigned and is not
                        // probed.
                        if (item.Key != Key.None || item.Modifiers != ModifierKeys.None)
                        {
                            // The main window instance is passed to the helper that decides
                            // whether the system already holds this combination.
                            if (GlobalHotKeyManagerHelpBase.IsSystemHotkeyTaken(MainWindow.Pub_Initialize, item.Key, item.Modifiers))
                            {
                                switch (index)
                                {
                                    case 0:
                                        VM.Label0Vis = true;
                                        break;
                                    case 1:
                                        VM.Label1Vis = true;
                                        break;
                                    case 2:
                                        VM.Label2Vis = true;
                                        break;
                                    case 3:
                                        VM.Label3Vis = true;
                                        break;
                                    case 4:
                                        VM.Label4Vis = true;
                                        break;
                                    case 5:
                                        VM.Label5Vis = true;
                                        break;
                                    // Positions past the sixth slot have no label and are ignored.
                                    default:
                                        break;
                                }
                            }
                        }
                        index++;
                    }
                }));
            }
            // Restarted only after all label updates, so the next check starts a full interval
            // from now.
            timer.Start();
        }

        /// <summary>
        /// 窗口加载时初始化快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Any failure while loading is logged and leaves the window with whatever was filled
            // before it; if it happens before the timer is created, no periodic checks run.
            try
            {
                //预读快捷键值
                var currentHotkeys =
                  AssemblyInfoHelpBase.HelpBase
                    .Hotkeys;
                // Each stored KeyCombination is copied into a new list, so typing in the boxes
                // changes the copy and not the objects held by the global helper.
                this.VM.KeyCombinationArray = currentHotkeys.KeyArray.Select(k => new KeyCombination { Key = k.Key, Modifiers = k.Modifiers }).ToList();//编辑副本，取消时不改动已保存的快捷键
                this.VM.MouseRecordingScriptPath = currentHotkeys.RecordScriptFilePath;
                this.VM.MouseMacro = currentHotkeys.MouseMacroFilePath;
                // Any nonzero stored value counts as hidden.
                this.VM.IsHiddenWindow = currentHotkeys.IsHiddenWindow != 0;
                this.rad1.IsChecked = true;//默认选中第一个RadioButton
                // IsSuspended is true only for exactly 1, so a stored 2 gives hidden=true but
                // suspended=false. The snapshot built next rewrites both flags as 0/1 from the
                // view model and takes KeyArray from the stored list rather than the edited copy,
                // so edits to the copy leave the snapshot unchanged.
                this.VM.IsSuspended = currentHotkeys.IsSuspended == 1;

                //缓存HotkeysModels 预读值与SettingsViewModel 比较是否有修改
                this.originalData = new HotkeysModels
                {
                    KeyArray = currentHotkeys.KeyArray,
                    MouseMacroFilePath = this.VM.MouseMacro,
                    RecordScriptFilePath = this.VM.MouseRecordingScriptPath,
                    IsSuspended = this.VM.IsSuspended ? 1 : 0,
                    IsHiddenWindow= this.VM.IsHiddenWindow ? 1:0
                };
                //初始化快捷键文本
                this.tbxMouseContinuously.Text = this.VM.KeyCombinationArray[0].ToString();
                // Slots 1 to 5 fill the remaining boxes in fixed order; a list shorter than six
                // throws here, which the catch logs before the timer is started.
                this.tbxMouseRecordingKeyStartAndEnd.Text = this.VM.KeyCombinationArray[1].ToString();
                this.tbxMousePlayBackStartAndEnd.Text = this.VM.KeyCombinationArray[2].ToString();
                this.tbxNewMouseMacro.Text = this.VM.KeyCombinationArray[3].ToString();
                this.tbxMouseMacroStartorEnd.Text = this.VM.KeyCombinationArray[4].ToString();
                this.tbxKeyboardTappingStartOrEnd.Text = this.VM.KeyCombinationArray[5].ToString();

                #region 定时检查快捷键是否有冲突
                // Created here instead of in the constructor so the checks only begin once the
                // slots are filled.
                timer = new System.Windows.Threading.DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(1);//1秒，触发时先停止，每次不重复计数
                timer.Tick += Timer_Tick;
                timer.Start();

                #endregion
                // From here on, Application.Current.MainWindow refers to this settings window; the
                // hotkey code below still reaches the application window through
                // MainWindow.Pub_Initialize.
                Application.Current.MainWindow = this;// 将当前窗口设置为应用程序的主窗口
            }
            catch (Exception ex)
            {
                // Load errors are only logged; the user is not told.
                LogHelpBase.LogException(ex, "error_log"); // 记录异常信息
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            // Notifies subscribers first; Close then still runs the Closing comparison, so unsaved
            // edits still trigger the save prompt.
            this.OnCancelChange?.Invoke();
            this.Close();
        }
        /// <summary>
        /// 取消-关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Same path as the shutdown button: notify, then close, with the unsaved-change prompt
            // still shown on Closing if values differ.
            this.OnCancelChange?.Invoke();

            this.Close();
        }

        /// <summary>
        /// 保存用户设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // One try covers saving, the global swap and hotkey re-registration, so a failure in
            // any of them ends in the same log-and-warn path.
            try
            {
                //创建model 
                var hotkeys =
                    new HotkeysModels
                    {
                        RecordScriptFilePath = this.VM.MouseRecordingScriptPath,
                        MouseMacroFilePath = this.VM.MouseMacro,
                        KeyArray = this.VM.KeyCombinationArray,
                        IsHiddenWindow = this.VM.IsHiddenWindow ? 1 : 0,
                        IsSuspended = this.VM.IsSuspended ? 1 : 0,
                    };
                //生成helper
                HotkeyManagerHelpBase hotkeyManager = new HotkeyManagerHelpBase
                {
                    Hotkeys = hotkeys
                };
                //通过helper 执行保存与连接值进行更新
                hotkeyManager.Save();
                //updata 
                AssemblyInfoHelpBase.HelpBase = hotkeyManager;
                this.originalData = hotkeys;//已保存，关闭时不再提示
                //同步更改对应内容的文本 
                var content = MainWindow.Pub_Initialize.CC.Content;
                // Only the page currently hosted in the main window's content control gets its
                // hotkeys re-registered and its button captions refreshed; hotkeys of other pages
                // are not changed by this save.
                if (content != null)
                {
                    // The click page owns hotkey id 1 and slot 0. The old registration is removed
                    // by window handle, then the id is registered again with the window and the
                    // Key of the newly saved slot.
                    if (content is _1MouseClickUC)
                    {
                        //unregist原来的hotkey
                        GlobalHotKeyManagerHelpBase.UnregisterHotKey(new WindowInteropHelper(MainWindow.Pub_Initialize).Handle, 1);
                        //重新注册新自定义hotkey
                        GlobalHotKeyManagerHelpBase.RegisterHotKey(MainWindow.Pub_Initialize, 1, AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[0].Key);
                        (content as _1MouseClickUC).btnStartMouse.Content = $"开始连点({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[0].ToString()})";
                        (content as _1MouseClickUC).btnStopMouse.Content = $"结束连点({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[0].ToString()})";
                    }
                    else if (content is _2MouseRecordingUC)
                    {
                        //unregist原来的hotkey
                        GlobalHotKeyManagerHelpBase.UnregisterHotKey(new WindowInteropHelper(MainWindow.Pub_Initialize).Handle, 2);
                        // The recording page owns ids 2 and 3, which map to slots 1 and 2; both
                        // are removed before either is registered again.
                        GlobalHotKeyManagerHelpBase.UnregisterHotKey(new WindowInteropHelper(MainWindow.Pub_Initialize).Handle, 3);
                        //重新注册新自定义hotkey
                        GlobalHotKeyManagerHelpBase.RegisterHotKey(MainWindow.Pub_Initialize, 2, AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[1].Key);
                        // Id 3 is rebound to slot 2, the playback key, after id 2 takes slot 1,
                        // the recording key.
                        GlobalHotKeyManagerHelpBase.RegisterHotKey(MainWindow.Pub_Initialize, 3, AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[2].Key);
                        //同步更改对应内容的文本 
                        (content as _2MouseRecordingUC).BtnStartRecording.Content = $"开始录制({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[1].ToString()})";
                        (content as _2MouseRecordingUC).BtnpLayBack.Content = $"开始回放({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[2].ToString()})";
                    }
                    else if (content is _3MouseScriptUC)
                    {
                        // The script page owns ids 4 and 5, which map to slots 3 (create macro)
                        // and 4 (run macro).
                        GlobalHotKeyManagerHelpBase.UnregisterHotKey(new WindowInteropHelper(MainWindow.Pub_Initialize).Handle, 4);
                        GlobalHotKeyManagerHelpBase.UnregisterHotKey(new WindowInteropHelper(MainWindow.Pub_Initialize).Handle, 5);
                        // Both ids are registered only after both were removed, mirroring the
                        // recording page.
                        GlobalHotKeyManagerHelpBase.RegisterHotKey(MainWindow.Pub_Initialize, 4, AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[3].Key);
                        GlobalHotKeyManagerHelpBase.RegisterHotKey(MainWindow.Pub_Initialize, 5, AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[4].Key);
                        (content as _3MouseScriptUC).BtnMouseMacro.Content = $"创建鼠标宏({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[3].ToString()})";
                        (content as _3MouseScriptUC).BtnRunMouseMacro.Content = $"运行鼠标宏({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[4].ToString()})";
                    }
                    else if (content is _4KeyboardConnectionUC)
                    {
                        // The keyboard page owns id 6, mapped to slot 5; its start and stop
                        // buttons both show the same combination.
                        GlobalHotKeyManagerHelpBase.UnregisterHotKey(new WindowInteropHelper(MainWindow.Pub_Initialize).Handle, 6);
                        GlobalHotKeyManagerHelpBase.RegisterHotKey(MainWindow.Pub_Initialize, 6, AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[5].Key);
                        (content as _4KeyboardConnectionUC).btnStartConnectDotsKeyboard.Content = $"开始连点({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[5].ToString()})";
                        (content as _4KeyboardConnectionUC).btnEndConnectDotsKeyboard.Content = $"结束连点({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[5].ToString()})";
                    }
                }
                if (sender != null) this.Close();// 用户要求保存后才保存，然后退出窗口（从关闭提示保存时窗口已在关闭）
            }
            catch (Exception exc)
            {
                // If saving or registration fails, the window stays open, because Close sits
                // inside the try after those steps. The user is warned, and the error goes to the
                // error log.
                LogHelpBase.LogException(exc, "error_log");
                MessageBox.Show("设置保存或快捷键注册失败，请稍后重试!", "系统提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        #region 当单选页签选中时滑动到对应的配置位置
        private void rad1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // BeginInvoke at Background priority runs the scroll after the click and the pending
            // layout work have been processed, rather than inside the mouse-up handler. The first
            // tab scrolls to the save-path section.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                tbkSelectSavePath.BringIntoView();
            }),
            System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// The second tab scrolls to the shortcut-key section, deferred the same way.
        /// </summary>
        private void rad2_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                tbkSetShortcutKey.BringIntoView();
            }),
                System.Windows.Threading.DispatcherPriority.Background);
        }
        /// <summary>
        /// The third tab scrolls to the mouse-recording section.
        /// </summary>
        private void rad3_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                tbkMouseRecording.BringIntoView();
            }),
                System.Windows.Threading.DispatcherPriority.Background);
        }
        /// <summary>
        /// The fourth tab scrolls to the mouse-script section.
        /// </summary>
        private void rad4_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                tbkMouseScript.BringIntoView();
            }),
                System.Windows.Threading.DispatcherPriority.Background);
        }
        /// <summary>
        /// The fifth tab scrolls to the keyboard-tapping section.
        /// </summary>
        private void rad5_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                tbkKeyboardTapping.BringIntoView();
            }),
                System.Windows.Threading.DispatcherPriority.Background);
        }
        #endregion


        /// <summary>
        /// DragMove throws when the left mouse button is not down, for example on a right-click;
        /// that exception is swallowed so other clicks on the border do nothing.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove(); // 支持窗口用鼠标拖动
            }
            catch { }
        }

        #region 选择时打开选文件夹窗口
        private void btnMouseRecordingScriptPath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null result, meaning no folder was chosen, leaves the current text unchanged.
                string path = FileHelpBase.OpenFolder("选择保存文件夹");
                if (path != null)
                {
                    this.tbxMouseRecordingScriptPath.Text = path;
                }
            }
            catch (Exception exc) { LogHelpBase.LogException(exc, "error_log"); }
        }

        /// <summary>
        /// Same folder picker as above, but for the mouse macro folder box.
        /// </summary>
        private void btnMouseMacroSelectPath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Null again means no choice, so the existing macro path is kept.
                string path = FileHelpBase.OpenFolder("选择保存文件夹");
                if (path != null)
                {
                    this.tbxMouseMacro.Text = path;
                }
            }
            catch (Exception exc) { LogHelpBase.LogException(exc, "error_log"); }
        }
        #endregion

        #region 单击按钮打开文件夹
        private void btnMouseRecordingScriptOpenPath_Click(object sender, RoutedEventArgs e)
        {
            // Opens whatever path is in the text box; errors from a missing or invalid path are
            // logged, not shown.
            try { FileHelpBase.OpenFolderProcessStart(this.tbxMouseRecordingScriptPath.Text); }
            catch (Exception exc) { LogHelpBase.LogException(exc, "error_log"); }
        }

        private void btnMouseMacroSelectOpenPath_Click(object sender, RoutedEventArgs e)
        {
            // Same as the recording folder button, for the mouse macro path.
            try { FileHelpBase.OpenFolderProcessStart(this.tbxMouseMacro.Text); }
            catch (Exception exc) { LogHelpBase.LogException(exc, "error_log"); }
        }
        #endregion
        #region 录入快捷键
        /// <summary>
        /// 设置连点快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxMouseContinuously_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // modifiers is left as ModifierKeys.None, so the combination stored below carries
                // only the key.
                ModifierKeys modifiers = ModifierKeys.None; // 获取修饰键
                Key key = e.Key; // 获取按键
                // While Alt is held, WPF reports Key.System and puts the real key in SystemKey;
                // for example, Alt+F1 arrives as Key.System with SystemKey F1.
                if (key == Key.System)//alt快捷键抓取
                {
                    key = e.SystemKey;
                }
                //赋值
                if (this.VM.KeyCombinationArray[0] == null)
                {
                    // An empty slot gets a new KeyCombination so the assignments below have an
                    // object to write to.
                    this.VM.KeyCombinationArray[0] = new KeyCombination();
                }
                this.VM.KeyCombinationArray[0].Modifiers = modifiers;
                this.VM.KeyCombinationArray[0].Key = key;

                //初始化快捷键文本
                this.tbxMouseContinuously.Text = $"{VM.KeyCombinationArray[0].ToString()}";

                // IsHotkeyTaken counts the slot just written, so it is true only if another slot
                // holds the same combination; the system check runs only when there is no such
                // duplicate.
                VM.Label0Vis = IsHotkeyTaken(key, modifiers);//检查热键冲突
                if (!VM.Label0Vis)
                {
                    VM.Label0Vis = GlobalHotKeyManagerHelpBase.IsSystemHotkeyTaken(MainWindow.Pub_Initialize, key, modifiers);
                }
            }
            catch (Exception exc) { LogHelpBase.LogException(exc, "error_log"); }
        }
        /// <summary>
        /// 设置键盘连点快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxKeyboardTappingStartOrEnd_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same capture steps as the continuous-click box, applied to slot 5 and Label5Vis.
            try
            {
                ModifierKeys modifiers = ModifierKeys.None; // 获取修饰键
                Key key = e.Key; // 获取按键
                if (key == Key.System)//alt快捷键抓取
                {
                    key = e.SystemKey;
                }
                //赋值
                if (this.VM.KeyCombinationArray[5] == null)
                {
                    this.VM.KeyCombinationArray[5] = new KeyCombination();
                }
                this.VM.KeyCombinationArray[5].Modifiers = modifiers;
                this.VM.KeyCombinationArray[5].Key = key;

                //初始化快捷键文本
                this.tbxKeyboardTappingStartOrEnd.Text = $"{VM.KeyCombinationArray[5].ToString()}";

                // A duplicate of another slot takes priority; only otherwise is the system asked
                // whether the key is already held.
                VM.Label5Vis = IsHotkeyTaken(key, modifiers);//检查热键冲突
                if (!VM.Label5Vis)
                {
                    VM.Label5Vis = GlobalHotKeyManagerHelpBase.IsSystemHotkeyTaken(MainWindow.Pub_Initialize, key, modifiers);
                }
            }
            catch (Exception exc) { LogHelpBase.LogException(exc, "error_log"); }
        }
        /// <summary>
        /// 设置鼠标宏开始/结束快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxMouseMacroStartorEnd_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same capture steps, applied to slot 4 (run mouse macro) and Label4Vis.
            try
            {
                ModifierKeys modifiers = ModifierKeys.None; // 获取修饰键
                Key key = e.Key; // 获取按键
                if (key == Key.System)//alt快捷键抓取
                {
                    key = e.SystemKey;
                }
                //赋值
                if (this.VM.KeyCombinationArray[4] == null)
                {
                    this.VM.KeyCombinationArray[4] = new KeyCombination();
                }
                this.VM.KeyCombinationArray[4].Modifiers = modifiers;
                this.VM.KeyCombinationArray[4].Key = key;

                //初始化快捷键文本
                this.tbxMouseMacroStartorEnd.Text = $"{VM.KeyCombinationArray[4].ToString()}";

                VM.Label4Vis = IsHotkeyTaken(key, modifiers);//检查热键冲突
                if (!VM.Label4Vis)
                {
                    VM.Label4Vis = GlobalHotKeyManagerHelpBase.IsSystemHotkeyTaken(MainWindow.Pub_Initialize, key, modifiers);
                }
            }
            catch (Exception exc) { LogHelpBase.LogException(exc, "error_log"); }
        }
        /// <summary>
        /// 设置创建鼠标宏快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxNewMouseMacro_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same capture steps, applied to slot 3 (create mouse macro) and Label3Vis.
            try
            {
                ModifierKeys modifiers = ModifierKeys.None; // 获取修饰键
                Key key = e.Key; // 获取按键
                if (key == Key.System)//alt快捷键抓取
                {
                    key = e.SystemKey;
                }
                //赋值
                if (this.VM.KeyCombinationArray[3] == null)
                {
                    this.VM.KeyCombinationArray[3] = new KeyCombination();
                }
                this.VM.KeyCombinationArray[3].Modifiers = modifiers;
                this.VM.KeyCombinationArray[3].Key = key;

                //初始化快捷键文本
                this.tbxNewMouseMacro.Text = $"{VM.KeyCombinationArray[3].ToString()}";

                VM.Label3Vis = IsHotkeyTaken(key, modifiers);//检查热键冲突
                if (!VM.Label3Vis)
                {
                    VM.Label3Vis = GlobalHotKeyManagerHelpBase.IsSystemHotkeyTaken(MainWindow.Pub_Initialize, key, modifiers);
                }
            }
            catch (Exception exc) { LogHelpBase.LogException(exc, "error_log"); }
        }
        /// <summary>
        /// 设置鼠标回放开始/结束快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxMousePlayBackStartAndEnd_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same capture steps, applied to slot 2 (playback) and Label2Vis.
            try
            {
                ModifierKeys modifiers = ModifierKeys.None; // 获取修饰键
                Key key = e.Key; // 获取按键
                if (key == Key.System)//alt快捷键抓取
                {
                    key = e.SystemKey;
                }
                //赋值
                if (this.VM.KeyCombinationArray[2] == null)
                {
                    this.VM.KeyCombinationArray[2] = new KeyCombination();
                }
                this.VM.KeyCombinationArray[2].Modifiers = modifiers;
                this.VM.KeyCombinationArray[2].Key = key;

                //初始化快捷键文本
                this.tbxMousePlayBackStartAndEnd.Text = $"{VM.KeyCombinationArray[2].ToString()}";

                VM.Label2Vis = IsHotkeyTaken(key, modifiers);//检查热键冲突
                if (!VM.Label2Vis)
                {
                    VM.Label2Vis = GlobalHotKeyManagerHelpBase.IsSystemHotkeyTaken(MainWindow.Pub_Initialize, key, modifiers);
                }
            }
            catch (Exception exc) { LogHelpBase.LogException(exc, "error_log"); }
        }
        /// <summary>
        /// 设置鼠标录像开始/结束快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxMouseRecordingKeyStartAndEnd_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Same capture steps, applied to slot 1 (recording) and Label1Vis.
            try
            {
                ModifierKeys modifiers = ModifierKeys.None; // 获取修饰键
                Key key = e.Key; // 获取按键
                if (key == Key.System)//alt快捷键抓取
                {
                    key = e.SystemKey;
                }
                //赋值
                if (this.VM.KeyCombinationArray[1] == null)
                {
                    this.VM.KeyCombinationArray[1] = new KeyCombination();
                }
                this.VM.KeyCombinationArray[1].Modifiers = modifiers;
                this.VM.KeyCombinationArray[1].Key = key;

                //初始化快捷键文本
                this.tbxMouseRecordingKeyStartAndEnd.Text = $"{VM.KeyCombinationArray[1].ToString()}";

                VM.Label1Vis = IsHotkeyTaken(key, modifiers);//检查热键冲突
                if (!VM.Label1Vis)
                {
                    VM.Label1Vis = GlobalHotKeyManagerHelpBase.IsSystemHotkeyTaken(MainWindow.Pub_Initialize, key, modifiers);
                }
            }
            catch (Exception exc) { LogHelpBase.LogException(exc, "error_log"); }
        }
        #endregion
        /// <summary>
        /// 判断快捷健冲突
        /// </summary>
        /// <param name="key"></param>
        /// <param name="modifiers"></param>
        /// <returns></returns>
        public bool IsHotkeyTaken(Key key, ModifierKeys modifiers)
        {
            try
            {
                // Counts matching slots, the caller's own slot included, so at least two means a
                // real duplicate. For example, slots [F1, F1, F2, ...] checked with F1 give 2, so
                // true. Any exception while counting returns false.
                return this.VM.KeyCombinationArray.Where(w => w.Key == key && w.Modifiers == modifiers)?.Count() >= 2;
            }
            catch { return false; }
        }

        #region 恢复默认按钮
        /// <summary>
        /// Loads the default hotkeys and both paths into the view model only; nothing is saved
        /// until confirm. The two flags keep their current values, and closing without saving shows
        /// the unsaved-change prompt because the values now differ from the snapshot.
        /// </summary>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            // Defaults come from the global helper's GetDefaultHotkeys, not from the stored
            // settings.
            var currentHotkeys = AssemblyInfoHelpBase.HelpBase.GetDefaultHotkeys();
            // The slot list is replaced as a whole, so the following text boxes must be refreshed
            // from it by hand.
            this.VM.KeyCombinationArray = currentHotkeys.KeyArray;
            this.VM.MouseRecordingScriptPath = currentHotkeys.RecordScriptFilePath;
            this.VM.MouseMacro = currentHotkeys.MouseMacroFilePath;


            //初始化快捷键文本
            this.tbxMouseContinuously.Text = this.VM.KeyCombinationArray[0].ToString();
            // The remaining boxes are refilled in the same fixed slot order used when the window
            // loads.
            this.tbxMouseRecordingKeyStartAndEnd.Text = this.VM.KeyCombinationArray[1].ToString();
            this.tbxMousePlayBackStartAndEnd.Text = this.VM.KeyCombinationArray[2].ToString();
            this.tbxNewMouseMacro.Text = this.VM.KeyCombinationArray[3].ToString();
            this.tbxMouseMacroStartorEnd.Text = this.VM.KeyCombinationArray[4].ToString();
            this.tbxKeyboardTappingStartOrEnd.Text = this.VM.KeyCombinationArray[5].ToString();
        }


        #endregion
        /// <summary>
        /// The sixth tab scrolls to the hide-window checkbox, deferred at Background priority like
        /// the other tabs.
        /// </summary>
        private void rad6_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                cbxIsHiddenWindow.BringIntoView();
            }),
                 System.Windows.Threading.DispatcherPriority.Background);
        }
    }
}
