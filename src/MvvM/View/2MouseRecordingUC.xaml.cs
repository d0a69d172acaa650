/*
 * Drives a WPF panel that records mouse input into files and replays a chosen list of them.
 * Recording and replay are each switched by one public method whose state lives in a button's Uid
 * ("0" idle, "1" active), so the same call starts or stops. The global flags
 * AssemblyInfoHelpBase.IsStartRecording and IsLayBack, plus MouseType, keep the two modes from
 * running together. Known files sit in VM.FileObc, filled from a desktop folder, the file dialog,
 * copies and finished recordings. Replay loops over the selected files on a background thread
 * until a count or time limit set through cmb1/tbx1 is reached or the user stops it; non-VIP users
 * are limited by a free-use counter checked at start and increased at stop.
 */
using MouseComboDevice360King.HelpBase;
using MouseComboDevice360King.StaticForm;
using MouseComboDevice360King.UC;
using MouseComboDevice360King.MvvM.Model;
using MouseComboDevice360King.MvvM.VM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.IO;

namespace MouseComboDevice360King.MvvM.View
{
    /// <summary>
    /// 2MouseRecordingUC.xaml 的交互逻辑
    /// </summary>
    public partial class _2MouseRecordingUC : UserControl
    {
        /// <summary>
        /// View model used as DataContext; it owns FileObc, the replay limit mode and the limit
        /// values that the replay thread reads.
        /// </summary>
        public _2MouseRecordingVM VM;

        /// <summary>
        /// 鼠标点击次数
        /// </summary>
        private static uint ClicksCount { get; set; }
        /// <summary>
        /// 鼠标点击次数统计
        /// </summary>
        private static DateTime ClicksTime { get; set; }
        /// <summary>
        /// Set to On while recording; BtnpLayBack_Click returns early while it is On, so replay
        /// cannot start during a recording.
        /// </summary>
        public GlobalEnumHelpBase.MouseTypeEnum MouseType { get; set; }
        /// <summary>
        /// Floating window shown during recording or replay that shows the stop hotkey; each start
        /// closes the previous one before creating a new one.
        /// </summary>
        private SuspensionWindow suspensionWindow;
        /// <summary>
        /// Loaded can fire more than once for the same control, so this flag keeps the folder scan
        /// and default settings to the first load only.
        /// </summary>
        private bool Is_Loaded { get; set; } = false;
        /// <summary>
        /// Path of the file being recorded, read by the stop branch to add the finished recording
        /// to the list; set to null when the file could not be created, so nothing is added.
        /// </summary>
        private string LogFilePath { get; set; } = null;

        /// <summary>
        /// True while replay is running, not while recording; the replay thread loops on it, and
        /// StartOrStopReplayMouseScript refuses a second start while it is set.
        /// </summary>
        private bool IsRecording { get; set; } = false;
        /// <summary>
        /// 当前回放的线程，停止后又重新回放时旧线程据此退出
        /// </summary>
        private Thread RunThread;
        /// <summary>
        /// The view model is created before FileObc.CollectionChanged is hooked, and that hook is
        /// set before Loaded, so files added during the first load already update the empty-list
        /// message and the replay button.
        /// </summary>
        public _2MouseRecordingUC()
        {
            InitializeComponent();
            // 禁用输入法
            InputMethod.SetIsInputMethodEnabled(tbx1, false);
            tbx1.PreviewTextInput += Tbx1_PreviewTextInput;
            VM = new _2MouseRecordingVM();
            this.DataContext = VM;
            VM.FileObc.CollectionChanged += FileObc_CollectionChanged;
            this.Loaded += MouseRecordingUC_Loaded;
        }

        /// <summary>
        /// Runs on every add, remove, clear or move in FileObc; Dispatcher.Invoke keeps the control
        /// updates on the UI thread. A non-empty list hides the empty message and enables replay,
        /// and an empty list does the reverse.
        /// </summary>
        private void FileObc_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                this.nullDataMessage.Dispatcher.Invoke(() =>
                {
                    if (VM?.FileObc?.Count > 0)
                    {
                        nullDataMessage.Visibility = Visibility.Collapsed;
                        BtnpLayBack.IsEnabled = true;
                    }
                    else
                    {
                        nullDataMessage.Visibility = Visibility.Visible;
                        BtnpLayBack.IsEnabled = false;
                    }
                });
            }
            catch
            {

            }
        }

        //限制只能输入数字
        private void Tbx1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // The whole composed text must be digits; for example "12" passes and "1a" or "-"
                // is rejected by setting Handled.
                Regex regex = new Regex("^[0-9]+$");
                e.Handled = !regex.IsMatch(e.Text);
            }
            catch
            {

            }
        }

        private void MouseRecordingUC_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first Loaded resets MouseType, binds the list, fills cmb1, sets the default
            // name and checks three of the capture options; later loads only refresh the button
            // captions below.
            if (!Is_Loaded)
            {
                MouseType = GlobalEnumHelpBase.MouseTypeEnum.Off;
                this.listview.ItemsSource = VM.FileObc;

                Is_Loaded = true;

                this.cmb1.ItemsSource = AssemblyInfoHelpBase.ListRunTypeArray;
                // Selecting index 0 raises cmb1_SelectionChanged, which sets the view model's
                // replay mode from the first entry.
                cmb1.SelectedIndex = 0; //默认选中

                // The default recording name is a timestamp down to milliseconds plus the file
                // suffix, so two recordings started in quick succession still get different names.
                tbxName.Text = $"鼠标录制-{DateTime.Now:yyyyMMddHHmmssfff}{AssemblyInfoHelpBase.Qfwlzsuffix}";
                Cbx_CheckBoxClick.IsChecked = true;
                Cbx_CheckMotionInterval.IsChecked = true;
                Cbx_CheckRollerSliding.IsChecked = true;

                // Only the top level of the "鼠标录制" folder on the desktop is scanned for *.qfwlz
                // files, and nothing is scanned if the folder is missing.
                string desktopPath = System.IO.Path.Combine(AssemblyInfoHelpBase.DesktopPath, "鼠标录制");
                if (Directory.Exists(desktopPath))
                {
                    try
                    {
                        var files = Directory.GetFileSystemEntries(desktopPath, "*.qfwlz", SearchOption.TopDirectoryOnly)
                            .ToList();
                        if (files != null)
                        {
                            foreach (var item in files)
                            {
                                // Each file has its own try, so a file whose hash cannot be read
                                // is skipped and the rest still load.
                                try
                                {
                                    MouseComboDevice360King.MvvM.VM._2MouseRecordingFileModel temp = new MouseComboDevice360King.MvvM.VM._2MouseRecordingFileModel();
                                    temp.FilePath = item;
                                    temp.FileName = System.IO.Path.GetFileName(item);
                                    temp.HaseCodes = FileHelpBase.GetFileHash(item);
                                    // SerialNumber is the list count before the add, so numbering
                                    // starts at 0; the third file loaded gets 2.
                                    temp.SerialNumber = VM.FileObc.Count;
                                    VM.FileObc.Add(temp);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // The captions are rebuilt on every load so they show the current hotkeys; KeyArray[1]
            // is the record hotkey and KeyArray[2] the replay hotkey.
            this.BtnStartRecording.Content = $"开始录制({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[1]})";
            this.BtnpLayBack.Content = $"开始回放({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[2]})";
        }

        private void cmb1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Entry Id 0 hides the limit input sp1. Id 1 shows it with the unit "次" (times), and
            // any other Id shows "秒" (seconds); the entry's Note becomes the default limit text.
            GlobalComboBox temp = (cmb1.SelectedItem as GlobalComboBox);
            if (temp != null)
            {
                if (temp.Id == 0)
                {
                    sp1.Visibility = Visibility.Hidden;
                }
                else
                {
                    sp1.Visibility = Visibility.Visible;
                    tbk1.Text = (temp.Id == 1 ? "次" : "秒");
                    VM.Tbx1Value = temp.Note;
                }
                // The entry Id is cast directly to the replay mode enum, so the combo entries must
                // be in enum order.
                VM.MumberOfRDType = (GlobalEnumHelpBase.NumberOfRDTypeEnum)temp.Id;
                switch (VM.MumberOfRDType)
                {
                    case GlobalEnumHelpBase.NumberOfRDTypeEnum.MumberStop:
                        {
                            // The limit is parsed from Tbx1Value, with "1" used only when it is
                            // null. If parsing fails, for example on an empty string, the previous
                            // ClicksCount stays in force.
                            if (uint.TryParse(VM.Tbx1Value ?? "1", out var val1))
                            {
                                VM.ClicksCount = val1;
                            }
                        }
                        break;
                    case GlobalEnumHelpBase.NumberOfRDTypeEnum.TimeStop:
                        {
                            // Same parsing as above for the time limit in seconds, with "5" used
                            // when the text is null.
                            if (uint.TryParse(VM.Tbx1Value ?? "5", out var val1))
                            {
                                VM.ClicksTime = val1;
                            }
                        }
                        break;
                }
            }
        }

        //批量选择鼠标录制文件
        private void BtnOpFile_Click(object sender, RoutedEventArgs e)
        {
            // Every file chosen in the dialog is appended with a new serial number; the same path
            // is not checked against the list, so choosing a listed file again adds it a second
            // time.
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog()
            {
                Multiselect = true,  // 启用多选
                Filter = "选择鼠标录制文件(*.qfwlz)|*.qfwlz", // 可选筛选器
            };

            if (openFileDialog.ShowDialog() == true)
            {
                foreach (var item in openFileDialog.FileNames)
                {
                    MouseComboDevice360King.MvvM.VM._2MouseRecordingFileModel temp = new MouseComboDevice360King.MvvM.VM._2MouseRecordingFileModel();
                    temp.FilePath = item;
                    temp.FileName = System.IO.Path.GetFileName(item);
                    temp.HaseCodes = FileHelpBase.GetFileHash(item);
                    temp.SerialNumber = VM.FileObc.Count;
                    VM.FileObc.Add(temp);
                }
            }
        }
        //清空
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // An empty list returns at once, so no confirmation dialog appears.
            if (VM.FileObc == null || VM.FileObc?.Count <= 0)
            {
                return;
            }
            try
            {
                // A mask overlay covers the main window while the modal dialog is open and is
                // hidden after ShowDialog returns.
                MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                var warning1 = new WarningMessageWindow(GlobalEnumHelpBase.WarningMessageType.Prompt, "提示", "确定要清空列表吗?", "只是删除列表显示数据，不会删除真实的鼠标录制文件。");
                // Setting Owner has its own try, so failing to set it still lets the dialog show.
                try
                {
                    warning1.Owner = MainWindow.Pub_Initialize;
                }
                catch
                {
                }
                // The list is cleared only when the user confirms; the recording files on disk are
                // not touched.
                warning1.OnConfirmChange += () =>
                {
                    VM.FileObc.Clear();
                };
                warning1.ShowDialog();
                MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
            }
            catch
            {

            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            try
            {
            }
            catch
            {
            }
        }
        //开始/停止录制
        private void BtnStartRecording_Click(object sender, RoutedEventArgs e)
        {
            // The button and the recording hotkey share StartOrStopRecording, so both toggle the
            // same state.
            StartOrStopRecording();
        }

        /// <summary>
        /// 鼠标录制的开始/停止
        /// </summary>
        public void StartOrStopRecording()
        {
            //回放时，禁止录制
            try
            {
                // A replay in progress blocks both starting and stopping a recording.
                if (AssemblyInfoHelpBase.IsLayBack)
                {
                    return;
                }

                // Uid "0" means idle, so this branch starts a recording; the else branch with Uid
                // "1" stops it.
                if (this.BtnStartRecording.Uid == "0")
                {

                    // A non-VIP user gets one free recording: a missing config or a
                    // MouseRecordingFree count of 1 or more shows the VIP prompt and aborts; a
                    // read error is logged and also aborts.
                    if (!MainWindow.Pub_Initialize.IsVIP())
                    {
                        try
                        {
                            var tempConfig = AssemblyInfoHelpBase.FreeTimesConfig.GetFreeTimesData();
                            if (tempConfig == null || tempConfig.MouseRecordingFree >= 1)
                            {
                                MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelpBase.LogException(ex, "error_log");
                            return;
                        }
                    }

                    // When the hide-window setting is 1 or more, the main window is minimized so
                    // it stays out of the recorded area; the stop branch restores it.
                    if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                    {
                        MainWindow.Pub_Initialize.WindowState = WindowState.Minimized;
                    }
                    this.suspensionWindow?.Close();
                    // The floating window gets the record hotkey's key and mode 1; the stop branch
                    // closes it.
                    this.suspensionWindow = new SuspensionWindow(AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[1].Key, 1, "停止录制");
                    this.suspensionWindow.Show();

                    this.MouseType = GlobalEnumHelpBase.MouseTypeEnum.On;
                    this.BtnStartRecording.Content = $"停止录制({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[1]})";
                    // Uid becomes "1" before the file is created, so the recursive call below,
                    // made when creation fails, takes the stop branch.
                    this.BtnStartRecording.Uid = "1";

                    AssemblyInfoHelpBase.IsStartRecording = true;

                    // Replay is disabled for the whole recording and enabled again by the stop
                    // branch.
                    BtnpLayBack.IsEnabled = false;

                    // The capture options are read from the checkboxes at the moment recording
                    // starts; an unset (null) checkbox counts as unchecked.
                    _2MouseRecordingModel temp = new _2MouseRecordingModel()
                    {
                        CheckBoxClick = Cbx_CheckBoxClick.IsChecked.GetValueOrDefault(),
                        CheckMotionInterval = Cbx_CheckMotionInterval.IsChecked.GetValueOrDefault(),
                        CheckRollerSliding = Cbx_CheckRollerSliding.IsChecked.GetValueOrDefault(),
                        CheckMobile = Cbx_CheckMobile.IsChecked.GetValueOrDefault()
                    };

                    string tempPath = null;
                    try
                    {
                        if (!Directory.Exists(AssemblyInfoHelpBase.HelpBase.Hotkeys.RecordScriptFilePath))
                        {
                            Directory.CreateDirectory(AssemblyInfoHelpBase.HelpBase.Hotkeys.RecordScriptFilePath);
                        }

                        // The file name comes straight from tbxName; if a file with that name
                        // exists, the path is replaced by FileHelpBase.ReFileName's result so the
                        // old file is kept.
                        tempPath = System.IO.Path.Combine(AssemblyInfoHelpBase.HelpBase.Hotkeys.RecordScriptFilePath, this.tbxName.Text);
                        if (File.Exists(tempPath))
                        {
                            tempPath = FileHelpBase.ReFileName(tempPath);
                        }
                        LogFilePath = tempPath;
                        MouseComboDevice360King.HelpBase.MouseRecorderHelpBase.StartRecording(tempPath, temp);
                    }
                    catch (Exception ex)
                    {
                        LogHelpBase.LogException(ex, "error_log");
                    }
                    //录制文件没能建立（名称含非法字符、目录无法创建）：按停止录制复位，并提示用户
                    if (!File.Exists(tempPath))
                    {
                        // LogFilePath is cleared before the recursive stop so the stop branch adds
                        // nothing to the list; tempPath may still be null here, and
                        // File.Exists(null) returns false, which also leads here.
                        LogFilePath = null;
                        StartOrStopRecording();
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                        var warning1 = new WarningMessageWindow(GlobalEnumHelpBase.WarningMessageType.Prompt, "提示", "无法创建录制文件", "请检查录制名称（不能包含 \\ / : * ? \" < > |）和设置中的录制保存路径后再开始录制");
                        warning1.ShowDialog();
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
                    }
                }
                else if (BtnStartRecording.Uid == "1")
                {
                    // The stop branch closes the floating window, clears the global flag and
                    // MouseType, restores the caption and Uid, stops the recorder and prepares a
                    // fresh default name.
                    this.suspensionWindow?.Close();
                    this.suspensionWindow = null;

                    AssemblyInfoHelpBase.IsStartRecording = false;

                    this.MouseType = GlobalEnumHelpBase.MouseTypeEnum.Off;
                    this.BtnStartRecording.Content = $"开始录制(F6)";
                    this.BtnStartRecording.Content = $"开始录制({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[1]})";
                    this.BtnStartRecording.Uid = "0";
                    MouseComboDevice360King.HelpBase.MouseRecorderHelpBase.StopRecording();
                    tbxName.Text = $"鼠标录制-{DateTime.Now:yyyyMMddHHmmssfff}{AssemblyInfoHelpBase.Qfwlzsuffix}";
                    if (File.Exists(LogFilePath))
                    {
                        // The finished recording is added with IsSelect already set, so it is part
                        // of the next replay without the user ticking it.
                        MouseComboDevice360King.MvvM.VM._2MouseRecordingFileModel temp = new MouseComboDevice360King.MvvM.VM._2MouseRecordingFileModel() { FilePath = LogFilePath, FileName = System.IO.Path.GetFileName(LogFilePath), HaseCodes = FileHelpBase.GetFileHash(LogFilePath), SerialNumber = VM.FileObc.Count, IsSelect = true };
                        VM.FileObc.Add(temp);
                    }
                    if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                    {
                        MainWindow.Pub_Initialize.WindowState = WindowState.Normal;
                        FileHelpBase.BringToFront(MainWindow.Pub_Initialize);
                    }

                    // For a non-VIP user the free-recording counter is increased by one and saved.
                    // On failure an error is flagged and logged and the method returns before the
                    // replay button is enabled again.
                    if (!MainWindow.Pub_Initialize.IsVIP())
                    {
                        try
                        {
                            var tempConfig = AssemblyInfoHelpBase.FreeTimesConfig.GetDefaultData();
                            tempConfig.MouseRecordingFree++;
                            AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesData(tempConfig);
                        }
                        catch (Exception ex)
                        {
                            AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesDataError();
                            LogHelpBase.LogException(ex, "error_log");
                            return;
                        }
                    }

                    BtnpLayBack.IsEnabled = true;
                }
            }
            catch
            {
            }
        }

        //回放鼠标录制的动作
        private void BtnpLayBack_Click(object sender, RoutedEventArgs e)
        {
            // A replay cannot start while a recording is running; it is started here or by a
            // direct call to StartOrStopReplayMouseScript.
            if (MouseType == GlobalEnumHelpBase.MouseTypeEnum.On)
            {
                return;
            }
            StartOrStopReplayMouseScript();
        }

        /// <summary>
        /// 播放/停止鼠标录制的动作
        /// </summary>
        public void StartOrStopReplayMouseScript()
        {
            try
            {
                //录制时，播放时
                if (BtnpLayBack.Uid == "0")
                {
                    // IsRecording still true means the previous replay thread has not finished, so
                    // a second start is ignored.
                    if (IsRecording)
                    {
                        return;
                    }
                    //只添加选中的
                    var tempFileObcIsSelect = VM.FileObc.Where((w) => w.IsSelect).ToList();

                    if (!MainWindow.Pub_Initialize.IsVIP())
                    {
                        // Non-VIP replay is forced into count mode with at most one pass: a count
                        // of 5 becomes 1, and 0 stays 0.
                        VM.MumberOfRDType = GlobalEnumHelpBase.NumberOfRDTypeEnum.MumberStop;
                        VM.ClicksCount = VM.ClicksCount > 1 ? 1 : VM.ClicksCount;
                        try
                        {
                            // One free replay: a missing config or a MouseRecordingPlaybackFree
                            // count of 1 or more shows the VIP prompt and no replay starts.
                            var tempConfig = AssemblyInfoHelpBase.FreeTimesConfig.GetFreeTimesData();
                            if (tempConfig == null || tempConfig.MouseRecordingPlaybackFree >= 1)
                            {
                                MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelpBase.LogException(ex, "error_log");
                            return;
                        }
                    }

                    // The shared static counters restart here, so the count and elapsed time are
                    // measured from this start.
                    ClicksCount = 0;
                    ClicksTime = DateTime.Now;
                    // The selected files are copied into a list before the thread starts, so
                    // ticking or unticking rows during replay does not change what is played.
                    if (tempFileObcIsSelect != null && tempFileObcIsSelect.Count > 0)
                    {
                        if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                        {
                            MainWindow.Pub_Initialize.WindowState = WindowState.Minimized;
                        }
                        // Uid, IsLayBack and IsRecording are all set before the thread starts, so
                        // its loop condition and its stop check are true from the first pass.
                        BtnpLayBack.Uid = "1";
                        this.BtnpLayBack.Content = $"正在回放({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[2]})";
                        AssemblyInfoHelpBase.IsLayBack = true;
                        BtnStartRecording.IsEnabled = false;
                        BtnOpFile.IsEnabled = false;
                        btnClear.IsEnabled = false;
                        IsRecording = true;
                        this.suspensionWindow?.Close();
                        this.suspensionWindow = new SuspensionWindow(AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[2].Key, 2, "停止回放");
                        this.suspensionWindow.Show();
                        (RunThread = new Thread(() =>
                        {
                            while (IsRecording)
                            {
                                foreach (var item in tempFileObcIsSelect)
                                {
                                    if (!AssemblyInfoHelpBase.IsLayBack)
                                    {
                                        //没有开始回放
                                        break;
                                    }
                                    // One outer pass plays each selected file in list order. The
                                    // predicate passed to ReplayMouseScript stays true only while
                                    // IsLayBack is set and this thread is still RunThread, so
                                    // stopping or starting a newer replay ends the current script.
                                    MouseRecorderHelpBase.ReplayMouseScript(item.FilePath, () => AssemblyInfoHelpBase.IsLayBack && Thread.CurrentThread == RunThread);
                                }
                                // If RunThread now points to a newer replay thread, this one
                                // returns without touching the UI so it cannot reset the newer
                                // replay's state.
                                if (Thread.CurrentThread != RunThread)
                                {
                                    return;
                                }
                                if (!IsRecording)
                                {
                                    break;
                                }
                                //只在结束时写回，不覆盖同时按下的停止
                                if (!SetIsRecording())
                                {
                                    // SetIsRecording decides whether to run another pass. In count
                                    // mode with a limit of 3, it returns 1<3 and 2<3 after the
                                    // first two passes and 3<3 (false) after the third, so three
                                    // passes run; a limit of 0 still gives one pass.
                                    this.IsRecording = false;
                                }
                                if (!IsRecording)
                                {
                                    break;
                                }
                            }

                            // Invoke blocks this worker until the UI thread has finished the
                            // cleanup. When the loop ended by reaching its limit, Uid is still
                            // "1", so the full stop branch runs and re-enables the open and clear
                            // buttons, restores the window and counts the free use.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                //自行结束时同停止回放：恢复窗口，非会员计入免费次数（停止回放时按钮已复位）
                                if (BtnpLayBack.Uid == "1")
                                {
                                    StartOrStopReplayMouseScript();
                                }
                                BtnpLayBack.Uid = "0";
                                BtnpLayBack.Content = $"开始回放({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[2]})";
                                AssemblyInfoHelpBase.IsLayBack = false;
                                BtnStartRecording.IsEnabled = true;
                            });
                        })
                        {
                            // A background thread does not keep the process alive if the
                            // application exits during replay.
                            IsBackground = true
                        }).Start();
                    }
                    else
                    {
                        // With nothing selected, no thread starts, Uid stays "0" and a modal
                        // prompt asks the user to tick at least one file.
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                        var warning1 = new WarningMessageWindow(GlobalEnumHelpBase.WarningMessageType.Prompt, "提示", "请勾选至少一个需要运行的鼠标录制", "请在列表中勾选至少一个您需要运行的鼠标录制后再点击“开始回放”按钮");
                        warning1.ShowDialog();
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
                    }
                }
                else    //停止回放
                {
                    // Clearing IsRecording ends the thread's loop after the current pass; clearing
                    // IsLayBack makes the replay predicate false, so the running script stops
                    // early and later files in the pass are skipped.
                    this.suspensionWindow?.Close();
                    this.suspensionWindow = null;
                    this.IsRecording = false;
                    BtnpLayBack.Uid = "0";
                    this.BtnpLayBack.Content = $"开始回放({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[2]})";
                    AssemblyInfoHelpBase.IsLayBack = false;
                    BtnStartRecording.IsEnabled = true;
                    BtnOpFile.IsEnabled = true;
                    btnClear.IsEnabled = true;

                    // The window minimized at replay start is restored and brought to the front.
                    if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                    {
                        MainWindow.Pub_Initialize.WindowState = WindowState.Normal;
                        FileHelpBase.BringToFront(MainWindow.Pub_Initialize);
                    }

                    //正式回放一次
                    if (!MainWindow.Pub_Initialize.IsVIP())
                    {
                        try
                        {
                            // The free-replay counter is increased by one and saved; on failure an
                            // error is flagged and the exception logged.
                            var tempConfig = AssemblyInfoHelpBase.FreeTimesConfig.GetDefaultData();
                            tempConfig.MouseRecordingPlaybackFree++;
                            AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesData(tempConfig);
                        }
                        catch (Exception ex)
                        {
                            AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesDataError();
                            LogHelpBase.LogException(ex, "error_log");
                            return;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called on the replay thread after each full pass; returns whether another pass should
        /// run. A mode other than count or time always returns true, so only a manual stop ends it,
        /// and any exception returns false and ends the replay.
        /// </summary>
        private bool SetIsRecording()
        {
            try
            {
                if (!IsRecording)
                {
                    return false;
                }
                if (VM.MumberOfRDType == GlobalEnumHelpBase.NumberOfRDTypeEnum.MumberStop)
                {
                    // The shared counter is incremented before the comparison, so it counts
                    // completed passes including the current one.
                    return ++ClicksCount < VM.ClicksCount;
                }
                else if (VM.MumberOfRDType == GlobalEnumHelpBase.NumberOfRDTypeEnum.TimeStop)
                {
                    //距离现在有多长时间
                    double temp = (DateTime.Now - ClicksTime).TotalSeconds;
                    Console.WriteLine(temp);
                    // The comparison is inclusive and checked only between passes: with a 5-second
                    // limit, 4.9 s elapsed starts another pass and 5.2 s stops, and a pass that
                    // starts just before the limit runs to its end.
                    return temp <= VM.ClicksTime;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The row buttons carry the item's file path in Uid, which the copy, open, delete,
                // rename and settings handlers use to find the file.
                var button = (sender as Button);
                if (button != null && File.Exists(button.Uid))
                {
                    // The copy is written to the path FileHelpBase.ReFileName returns for the
                    // source. It is added unselected, with SerialNumber left at its default.
                    string fileName = FileHelpBase.ReFileName(button.Uid);
                    File.Copy(button.Uid, fileName);
                    VM.FileObc.Add(new MouseComboDevice360King.MvvM.VM._2MouseRecordingFileModel() { HaseCodes = FileHelpBase.GetFileHash(fileName), FileName = System.IO.Path.GetFileName(fileName), FilePath = fileName });
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 打开文件的位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOpenFole_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = (sender as Button);
                if (button != null)
                {
                    // The button's Uid path is handed straight to
                    // FileHelpBase.OpenFolderAndSelectFile; nothing checks here that the file
                    // exists.
                    FileHelpBase.OpenFolderAndSelectFile(button.Uid);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 删除行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = (sender as Button);
                if (button != null)
                {
                    //删除
                    try
                    {
                        // The first list item whose path matches is removed, so if the same path
                        // is listed twice only one entry goes.
                        var DelItem = VM.FileObc.FirstOrDefault(w => w.FilePath == button.Uid);
                        if (DelItem != null)
                        {
                            MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                            var warning1 = new WarningMessageWindow(GlobalEnumHelpBase.WarningMessageType.Prompt, "提示", "确定要删除该条鼠标脚本吗?", "只是删除列表显示数据，不会删除真实的鼠标脚本文件。");
                            try
                            {
                                warning1.Owner = MainWindow.Pub_Initialize;
                            }
                            catch
                            {
                            }
                            warning1.OnConfirmChange += () =>
                            {
                                // Only the list entry is removed, and only after the user
                                // confirms; the file on disk stays.
                                VM.FileObc.Remove(DelItem);
                            };
                            warning1.ShowDialog();
                            MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// The header checkbox ticks every item, so the next replay uses the whole list.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (var item in VM.FileObc)
                {
                    item.IsSelect = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unticks every item; a replay started now shows the "select at least one" prompt.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (var item in VM.FileObc)
                {
                    item.IsSelect = false;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Any mouse move with the left button held starts a drag of the grid's selected item;
        /// DoDragDrop blocks until the drop or cancel finishes.
        /// </summary>
        private void datagrid1_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    var item = (sender as System.Windows.Controls.DataGrid).SelectedItem;
                    DragDrop.DoDragDrop((sender as System.Windows.Controls.DataGrid), item, System.Windows.DragDropEffects.Move);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Moves the dragged item to the row under the drop point, which is found by walking up the
        /// visual tree from the hit element to its DataGridRow. A drop outside a row, or on the
        /// item's own row, changes nothing.
        /// </summary>
        private void datagrid1_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                // 获取拖放的数据
                var draggedItem = e.Data.GetData(typeof(MouseComboDevice360King.MvvM.VM._2MouseRecordingFileModel)) as MouseComboDevice360King.MvvM.VM._2MouseRecordingFileModel;
                // 获取目标 DataGrid
                var dataGrid = sender as System.Windows.Controls.DataGrid;

                if (draggedItem != null && dataGrid != null)
                {
                    // 获取绑定的 ObservableCollection
                    var collection = dataGrid.ItemsSource as ObservableCollection<MouseComboDevice360King.MvvM.VM._2MouseRecordingFileModel>;
                    if (collection != null)
                    {
                        // 获取鼠标释放位置
                        var position = e.GetPosition(dataGrid);

                        // 获取目标行
                        var targetRow = dataGrid.InputHitTest(position) as DependencyObject;
                        while (targetRow != null && !(targetRow is System.Windows.Controls.DataGridRow))
                        {
                            targetRow = System.Windows.Media.VisualTreeHelper.GetParent(targetRow);
                        }

                        var targetItem = targetRow as System.Windows.Controls.DataGridRow;
                        if (targetItem != null)
                        {
                            // 获取目标行的位置
                            var targetIndex = dataGrid.ItemContainerGenerator.IndexFromContainer(targetItem);

                            // 获取拖动条目的位置
                            var sourceIndex = collection.IndexOf(draggedItem);

                            // 确保索引有效
                            if (sourceIndex >= 0 && targetIndex >= 0 && sourceIndex != targetIndex)
                            {
                                // 从集合中移除
                                collection.RemoveAt(sourceIndex);

                                // 插入到新的位置
                                if (targetIndex >= collection.Count)
                                {
                                    // After the removal the target can equal Count: in three
                                    // items, dragging index 0 onto row 2 leaves two items, so the
                                    // item is appended at the end.
                                    collection.Add(draggedItem);
                                }
                                else
                                {
                                    collection.Insert(targetIndex, draggedItem);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 重命名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var btn = sender as Button;
                if (btn != null)
                {
                    var temp = VM.FileObc.FirstOrDefault(w => w.FilePath == btn.Uid);
                    if (temp != null)
                    {
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                        // The rename window receives the current path; on confirmation the list
                        // item is updated through SetFilePath with the new path.
                        var reNameWindow = new ReNameWindow(temp.FilePath);
                        reNameWindow.ConfirmNameChanged += (filePath) =>
                        {
                            temp.SetFilePath(filePath);
                        };
                        reNameWindow.ShowDialog();
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch
            {

            }
        }

        private void tbx1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The typed limit goes to the count or the time value, depending on the current
                // mode. Text that does not parse, such as an empty box or a number too large for
                // uint, leaves the previous value in place.
                switch (VM?.MumberOfRDType)
                {
                    case GlobalEnumHelpBase.NumberOfRDTypeEnum.MumberStop:
                        {
                            if (uint.TryParse(tbx1.Text ?? "1", out var val1))
                            {
                                VM.ClicksCount = val1;
                            }
                        }
                        break;
                    case GlobalEnumHelpBase.NumberOfRDTypeEnum.TimeStop:
                        {
                            if (uint.TryParse(tbx1.Text ?? "5", out var val1))
                            {
                                VM.ClicksTime = val1;
                            }
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        private void BtnSet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var btn = sender as Button;
                if (btn != null)
                {
                    MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                    // The item matching the button's path is passed to the settings window; after
                    // a save, its path, name and hash are taken from the saved result and a "保存完成"
                    // (save complete) dialog confirms it.
                    var temp = VM?.FileObc?.FirstOrDefault(w => w.FilePath == btn.Uid);
                    var detailedWindow = new MouseRecordingDetailedWindow(temp);
                    detailedWindow.SaveChange += (s) =>
                    {
                        //保存后的逻辑
                        temp.FilePath = s.FilePath;
                        temp.FileName = s.FileName;
                        temp.HaseCodes = s.HaseCodes;
                        NormalUserWindow normalUser = new NormalUserWindow("提示", "保存完成", "保存完成");
                        try
                        {
                            normalUser.Owner = MainWindow.Pub_Initialize;
                        }
                        catch
                        {
                        }
                        normalUser.ShowDialog();
                    };
                    detailedWindow.ShowDialog();
                    MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 执行时检查CheckBox是否关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // For a non-VIP user with two or more files listed, the click is marked handled before
            // the checkbox toggles, so the state does not change and the VIP prompt appears
            // instead.
            try
            {
                if (!MainWindow.Pub_Initialize.IsVIP())
                {
                    if (VM.FileObc.Count >= 2)
                    {
                        MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                        e.Handled = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 批量执行时CheckBox是否关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseLeftButtonUp fires before the toggle, so IsChecked still holds the old
            // state. Unticking is always allowed, while a non-VIP user who already has one item
            // selected cannot tick another, which limits them to one selected file.
            try
            {
                var check = sender as CheckBox;
                if (check != null)
                {
                    if (check.IsChecked.GetValueOrDefault())
                    {
                        return;
                    }
                    if (!MainWindow.Pub_Initialize.IsVIP())
                    {
                        if (VM.FileObc.Where((w) => w.IsSelect).Count() >= 1)
                        {
                            MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                            e.Handled = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }

}
