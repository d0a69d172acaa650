/*
 * Lists mouse macro files (*.qfwjb) in a WPF user control and plays the selected ones back on a
 * background thread. Rows can be added, copied, renamed, edited or removed. VM.FileObc holds the
 * rows, and its change handler switches the empty-list message and the run button.
 * BtnRunMouseMacro_Click toggles between start and stop by the button's Uid. Start snapshots the
 * selected rows, raises the shared AssemblyInfoHelpBase.IsStartMouseMacro flag and loops over the
 * files on RunThread, with SetIsRecording deciding each further pass. Either the thread's end or
 * the stop branch resets the UI. Non-VIP users are checked against free-use counters, which go up
 * after a creation or a playback.
 */
using MouseComboDevice360King.HelpBase;
using MouseComboDevice360King.MvvM.Model;
using MouseComboDevice360King.MvvM.VM;
using MouseComboDevice360King.StaticForm;
using MouseComboDevice360King.UC;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static MouseComboDevice360King.GlobalEnumHelpBase;

namespace MouseComboDevice360King.MvvM.View
{
    public partial class _3MouseScriptUC : UserControl
    {
        /// <summary>
        /// Guards the Loaded handler so the combo box setup and the desktop folder scan run only
        /// once, even when Loaded is raised again.
        /// </summary>
        private bool Is_Loaded;
        /// <summary>
        /// Floating window shown while playback runs; the stop branch and the thread's end both
        /// close it and set it to null.
        /// </summary>
        private SuspensionWindow suspensionWindow;
        public _3MouseScriptVM VM { get; set; }
        /// <summary>
        /// Loop condition for the playback thread: the stop branch sets it false, and the thread
        /// overwrites it with SetIsRecording after each pass.
        /// </summary>
        public bool IsRecording { get; set; }
        /// <summary>
        /// Passes completed in the current run; reset to 0 on start and compared against
        /// VM.ClicksCount in SetIsRecording.
        /// </summary>
        public int ClicksCount { get; private set; }
        /// <summary>
        /// Start time of the current run, taken on start; TimeStop mode measures elapsed seconds
        /// from it.
        /// </summary>
        public DateTime ClicksTime { get; private set; }
        /// <summary>
        /// 当前运行的线程，停止后又重新运行时旧线程据此退出
        /// </summary>
        private Thread RunThread;

        /// <summary>
        /// The VM must exist before DataContext, the CollectionChanged subscription and ItemsSource
        /// use it, so it is created first.
        /// </summary>
        public _3MouseScriptUC()
        {
            InitializeComponent();
            //初始化VM
            VM = new _3MouseScriptVM();
            // With the input method off, typed characters reach Tbx1_PreviewTextInput one by one,
            // so the digit filter sees every key.
            tbx1.SetValue(InputMethod.IsInputMethodEnabledProperty, false);
            tbx1.PreviewTextInput += Tbx1_PreviewTextInput;
            //绑定控件
            DataContext = VM;
            // Subscribing before Loaded adds the scanned files means each of those adds also
            // updates the empty message and the run button.
            VM.FileObc.CollectionChanged += FileObc_CollectionChanged;
            listview.ItemsSource = VM.FileObc;
            Loaded += _3MouseScriptUC_Loaded;
        }
        /// <summary>
        /// Keeps the empty-list message and the run button's enabled state in step with the row
        /// count; a null or empty list shows the message and disables running.
        /// </summary>
        private void FileObc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Marshals onto the control's UI thread, so the update is safe whichever thread
            // changed the collection.
            nullDataMessage.Dispatcher.Invoke(() => {
                if (VM.FileObc?.Count > 0)
                {
                    nullDataMessage.Visibility = Visibility.Collapsed;
                    BtnRunMouseMacro.IsEnabled = true;
                }
                else
                {
                    nullDataMessage.Visibility = Visibility.Visible;
                    BtnRunMouseMacro.IsEnabled = false;
                }
            });
        }
        /// <summary>
        /// Lets typed text through only when it is made entirely of digits, so the box normally
        /// holds a non-negative integer for uint.TryParse in tbx1_TextChanged.
        /// </summary>
        private void Tbx1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                Regex regex = new Regex("^[0-9]+$");
                // Marking the event handled drops the input; for example "7" passes, while "-" or
                // "." is rejected.
                e.Handled = !regex.IsMatch(e.Text);
            }
            catch { }
        }
        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _3MouseScriptUC_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first load fills the mode combo box and scans the desktop "鼠标宏" folder;
            // later loads just refresh the button captions.
            if (!Is_Loaded)
            {
                Is_Loaded = true;
                cmb1.ItemsSource = AssemblyInfoHelpBase.ListRunTypeArray;
                // Setting the index raises cmb1_SelectionChanged, which sets the VM's stop mode
                // from the first entry.
                cmb1.SelectedIndex = 0;
                var tempDirectory = Path.Combine(AssemblyInfoHelpBase.DesktopPath, "鼠标宏");
                if (Directory.Exists(tempDirectory))
                {
                    try
                    {
                        // Only the folder's top level is searched; a file that fails to hash or
                        // add is skipped, and the others still load.
                        var files = Directory.GetFileSystemEntries(tempDirectory, "*.qfwjb", SearchOption.TopDirectoryOnly);
                        if (files != null)
                        {
                            foreach (var item in files)
                            {
                                try
                                {
                                    var tempItem = new _2MouseRecordingFileModel
                                    {
                                        FilePath = item,
                                        FileName = Path.GetFileName(item),
                                        HaseCodes = FileHelpBase.GetFileHash(item),
                                        SerialNumber = VM.FileObc.Count
                                    };
                                    VM.FileObc.Add(tempItem);
                                }
                                catch { }
                            }

                        }
                    }
                    catch { }
                }
               
            }
            // Hotkey slots 3 and 4 are shown in the create and run button captions; slot 4 is also
            // the key passed to the suspension window.
            BtnMouseMacro.Content = $"创建鼠标宏({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[3]})";
            BtnRunMouseMacro.Content = $"运行鼠标宏({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[4]})";
        }
        /// <summary>
        /// ComboBox切换事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmb1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Maps the chosen entry's Id to the stop mode. Id 0 hides the amount panel. Id 1
            // labels the amount "次" and any other Id labels it "秒". Each non-zero Id loads the
            // entry's Note into the textbox value as a default.
            if (cmb1.SelectedItem is GlobalComboBox gcb)
            {
                if (gcb.Id == 0)
                {
                    sp1.Visibility = Visibility.Hidden;
                }
                else
                {
                    sp1.Visibility = Visibility.Visible;
                    tbk1.Text = gcb.Id == 1 ? "次" : "秒";
                    VM.Tbx1Value = gcb.Note;
                }
                VM.MumberOfRDType = (NumberOfRDTypeEnum)gcb.Id;
                switch (VM.MumberOfRDType)
                {
                    case NumberOfRDTypeEnum.MumberStop:
                        // A null value falls back to "1" (or "5" for time); a value that fails to
                        // parse leaves the VM's previous count or seconds unchanged.
                        if (uint.TryParse(VM.Tbx1Value ?? "1", out uint value))
                        {
                            VM.ClicksCount = value;
                        }
                        break;
                    case NumberOfRDTypeEnum.TimeStop:
                        if (uint.TryParse(VM.Tbx1Value ?? "5", out uint value2))
                        {
                            VM.ClicksTime = value2;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 加载鼠标宏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOpFile_Click(object sender, RoutedEventArgs e)
        {
            // Files cannot be added while a macro is playing.
            if (AssemblyInfoHelpBase.IsStartMouseMacro)
            {
                return;
            }
            //初始化打开文件管理器
            var tempOpen = new Microsoft.Win32.OpenFileDialog
            {
                Multiselect = true,
                Filter = "选择鼠标宏文件(*.qfwjb)|*.qfwjb"
            };
            //判断是否选择文件
            if (tempOpen.ShowDialog() == true)
            {
                //遍历选择的文件并存到列表中
                foreach (string item in tempOpen.FileNames)
                {
                    // Duplicates are not checked, so picking a file already listed adds a second
                    // row with the same path.
                    _2MouseRecordingFileModel temp = new _2MouseRecordingFileModel
                    {
                        FilePath = item,
                        FileName = Path.GetFileName(item),
                        HaseCodes = FileHelpBase.GetFileHash(item),
                        SerialNumber = VM.FileObc.Count
                    };
                    VM.FileObc.Add(temp);
                }
            }
        }
        /// <summary>
        /// 清空列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing is refused while playing. Otherwise it runs only from the confirmation
            // dialog's confirm callback, and it empties the list view only, not the files.
            if (AssemblyInfoHelpBase.IsStartMouseMacro)
            {
                return;
            }
            //判断列表是否有数据
            if (VM.FileObc != null && VM.FileObc?.Count > 0)
            {
                //弹出一个提示窗口
                try
                {
                    // The main window's mask stays visible while the modal dialog is open and is
                    // hidden once ShowDialog returns.
                    MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                    WarningMessageWindow wmw = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "确定要清空列表吗?", "只是删除列表显示数据，不会删除真实的鼠标脚本文件。");
                    try
                    {
                        // Owner is set inside its own try, so a failure there still lets the
                        // dialog show.
                        wmw.Owner = MainWindow.Pub_Initialize;
                    }
                    catch { }
                    wmw.OnConfirmChange += () =>
                    {
                        // Clearing raises CollectionChanged, which shows the empty message and
                        // disables the run button.
                        VM.FileObc.Clear();
                    };
                    wmw.ShowDialog();
                    MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
                }
                catch { }
            }
        }

        /// <summary>
        /// 选择框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sets every row's selection at once; the matching Unchecked handler below clears
                // every row.
                foreach (_2MouseRecordingFileModel item in VM.FileObc)
                {
                    item.IsSelect = true;
                }
            }
            catch { }
        }
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (_2MouseRecordingFileModel item in VM.FileObc)
                {
                    item.IsSelect = false;
                }
            }
            catch { }
        }
        /// <summary>
        /// 设置脚本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSet_Click(object sender, RoutedEventArgs e)
        {
            // Each row's button Uid carries that row's file path, which identifies the row and is
            // passed to the editor window.
            MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
            if (sender is Button btn)
            {
                MouseMacroWindow mouseMacroWindow = new MouseMacroWindow(btn.Uid);
                try
                {
                    mouseMacroWindow.Owner = MainWindow.Pub_Initialize;
                }
                catch { }
                // After a save, the row whose path matches the old Uid takes the new path, name
                // and hash in place; if none matches, the saved item is appended.
                mouseMacroWindow.SaveChange += (h) =>
                {
                    var tempItem = VM.FileObc.FirstOrDefault(w => w.FilePath == btn.Uid);
                    if (tempItem != null)
                    {
                        tempItem.FilePath = h.FilePath;
                        tempItem.FileName = h.FileName;
                        tempItem.HaseCodes = h.HaseCodes;
                    }
                    else
                    {
                        VM.FileObc.Add(h);
                    }
                    NormalUserWindow window = new NormalUserWindow("保存完成", "保存完成", "");
                    try
                    {
                        window.Owner = MainWindow.Pub_Initialize;
                    }
                    catch { }
                    window.ShowDialog();
                };
                mouseMacroWindow.ShowDialog();
            }
            MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn)
            {
                // Rows are matched by path, so with duplicate paths the first matching row is the
                // one removed, and only after confirmation.
                var DelItem = VM.FileObc.FirstOrDefault(w => w.FilePath == btn.Uid);
                if (DelItem != null)
                {
                    //弹出一个提示窗口
                    try
                    {
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                        WarningMessageWindow wmw = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "确定要删除该条鼠标脚本吗?", "只是删除列表显示数据，不会删除真实的鼠标脚本文件。");
                        try
                        {
                            wmw.Owner = MainWindow.Pub_Initialize;
                        }
                        catch { }
                        wmw.OnConfirmChange += () =>
                        {
                            VM.FileObc.Remove(DelItem);
                        };
                        wmw.ShowDialog();
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// 打开文件夹
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOpenFole_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is Button btn)
                {
                    // Opens the file's folder in the shell with the file selected.
                    FileHelpBase.OpenFolderAndSelectFile(btn.Uid);
                }
            }
            catch { }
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
                // Copies the file on disk to the path FileHelpBase.ReFileName returns, then lists
                // the copy just below its source row.
                if (sender is Button btn && File.Exists(btn.Uid))
                {
                    var tempPath = FileHelpBase.ReFileName(btn.Uid);
                    File.Copy(btn.Uid, tempPath);
                    // IndexOf gives the source row's position; if no row matches it returns -1,
                    // and the insert below lands at position 0.
                    int index = VM.FileObc.IndexOf(VM.FileObc.FirstOrDefault(w => w.FilePath == btn.Uid));
                    //_2MouseRecordingFileModel本机路径，文件名称，脚本摘要
                    var tempItem = new _2MouseRecordingFileModel
                    {
                        HaseCodes = FileHelpBase.GetFileHash(tempPath),
                        FileName = Path.GetFileName(tempPath),
                        FilePath = tempPath
                    };
                    if (index >= VM.FileObc.Count)
                    {
                        VM.FileObc.Add(tempItem);
                    }
                    else
                    {
                        // For example, copying the row at index 2 of 5 inserts the copy at index
                        // 3, directly after it.
                        VM.FileObc.Insert(index + 1, tempItem);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens the rename window for the row with the button's path and applies the confirmed new
        /// path through SetFilePath.
        /// </summary>
        private void BtnReName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is Button rbtn)
                {
                    //获取重命名的对象
                    var tempReNameitem = VM.FileObc.FirstOrDefault(w => w.FilePath == rbtn.Uid);
                    if (tempReNameitem != null)
                    {
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                        ReNameWindow rw = new ReNameWindow(tempReNameitem.FilePath);
                        try
                        {
                            rw.Owner = MainWindow.Pub_Initialize;
                        }
                        catch { }
                        rw.ConfirmNameChanged += (filePath) =>
                        {
                            tempReNameitem.SetFilePath(filePath);
                        };
                        rw.ShowDialog();
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Non-VIP users may create one macro: with no stored free-use data or MouseScriptFree of 1
        /// or more, the upgrade window shows instead; a read error is logged and also stops here.
        /// </summary>
        public void BtnMouseMacro_Click(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.Pub_Initialize.IsVIP())
            {
                try
                {
                    FreeTimesModels temp = AssemblyInfoHelpBase.FreeTimesConfig.GetFreeTimesData();
                    if (temp == null || temp.MouseScriptFree >= 1)
                    {
                        //开通SVIP
                        MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                        return;
                    }
                }
                catch (Exception err)
                {
                    LogHelpBase.LogException(err, "error_log");
                    return;
                }
            }
            MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
            MouseMacroWindow mouseMacroWindow = new MouseMacroWindow(null);
            try
            {
                mouseMacroWindow.Owner = MainWindow.Pub_Initialize;
            }
            catch { }
            // Only a non-null saved item is listed, and only then is a non-VIP user's creation
            // counter raised.
            mouseMacroWindow.SaveChange += (h) =>
            {
                if (h != null)
                {
                    //添加到列表中
                    VM.FileObc.Add(h);
                    if (!MainWindow.Pub_Initialize.IsVIP())
                    {
                        try
                        {
                            FreeTimesModels temp = AssemblyInfoHelpBase.FreeTimesConfig.GetDefaultData();
                            temp.MouseScriptFree++;
                            AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesData(temp);
                        }
                        catch (Exception err)
                        {
                            // When storing the counter fails, the error state is recorded and
                            // logged; the new row stays in the list.
                            AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesDataError();
                            LogHelpBase.LogException(err, "error_log");
                        }
                    }
                }
            };
            mouseMacroWindow.ShowDialog();
            MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Keeps the VM's count or seconds in step with the textbox for the current mode. Text that
        /// fails to parse, such as an empty box, keeps the earlier value. A null VM matches no
        /// case.
        /// </summary>
        private void tbx1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                switch (VM?.MumberOfRDType)
                {
                    case NumberOfRDTypeEnum.MumberStop:
                        if (uint.TryParse(tbx1.Text ?? "1", out uint value2))
                        {
                            VM.ClicksCount = value2;
                        }
                        break;
                    case NumberOfRDTypeEnum.TimeStop:
                        if (uint.TryParse(tbx1.Text ?? "5", out uint value3))
                        {
                            VM.ClicksTime = value3;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// 运行脚本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnRunMouseMacro_Click(object sender, RoutedEventArgs e)
        {
            // Uid "0" means idle, so the click starts playback; any other Uid ("1" while running)
            // means the click stops it.
            try
            {
                if (BtnRunMouseMacro.Uid == "0")
                {
                    // Counters reset on every start attempt, before the guards below return.
                    ClicksCount = 0;
                    ClicksTime = DateTime.Now;
                    if (AssemblyInfoHelpBase.IsStartMouseMacro)
                    {
                        return;
                    }
                    if (VM.FileObc == null || VM.FileObc.Count <= 0)
                    {
                        return;
                    }
                    if (!MainWindow.Pub_Initialize.IsVIP())
                    {
                        //判断免费版的播放次数是否允许，只能播放1次无限次
                        VM.MumberOfRDType = NumberOfRDTypeEnum.MumberStop;
                        VM.ClicksCount = VM.ClicksCount > 1 ? 1 : VM.ClicksCount;
                        try
                        {
                            // Non-VIP playback is refused once MouseScriptPlaybackFree reaches 1
                            // or when no free-use data exists.
                            FreeTimesModels temp = AssemblyInfoHelpBase.FreeTimesConfig.GetFreeTimesData();
                            if (temp == null || temp.MouseScriptPlaybackFree >= 1)
                            {
                                //开通SVIP
                                MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                                return;
                            }
                        }
                        catch (Exception err)
                        {
                            LogHelpBase.LogException(err, "error_log");
                            return;
                        }
                    }
                    // The thread iterates this snapshot of the checked rows, so later changes to
                    // FileObc do not affect a run in progress.
                    List<_2MouseRecordingFileModel> tempObc = (from item in VM.FileObc where item.IsSelect select item).ToList();
                    if (tempObc.Count <= 0)
                    {
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                        WarningMessageWindow waiWin = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "请勾选至少一个需要运行的鼠标宏", "请在列表中勾选至少一个您需要运行的鼠标宏后再点击“运行鼠标宏”按钮");
                        waiWin.ShowDialog();
                        MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Hidden;
                        return;
                    }
                    // Closes any leftover floating window before a new one is shown for the stop
                    // hotkey.
                    suspensionWindow?.Close();
                    suspensionWindow = new SuspensionWindow(AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[4].Key, 4, "停止运行");
                    suspensionWindow.Show();
                    BtnRunMouseMacro.Uid = "1";
                    BtnRunMouseMacro.Content = $"正在运行鼠标宏({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[4]})";
                    // The shared flag blocks adding and clearing files, and the thread checks it
                    // before each file and each line.
                    AssemblyInfoHelpBase.IsStartMouseMacro = true;
                    IsRecording = true;
                    BtnOpFile.IsEnabled = false;
                    btnClear.IsEnabled = false;
                    // A non-zero IsHiddenWindow setting minimizes the main window during playback
                    // and restores it afterwards.
                    if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                    {
                        MainWindow.Pub_Initialize.WindowState = WindowState.Minimized;
                    }
                    (RunThread = new Thread(() =>
                    {
                        // Each pass plays every snapshot file in order, then SetIsRecording
                        // decides whether another pass follows.
                        while (IsRecording)
                        {
                            foreach (_2MouseRecordingFileModel h in tempObc)
                            {
                                try
                                {
                                    if (!AssemblyInfoHelpBase.IsStartMouseMacro)
                                    {
                                        return;
                                    }
                                    // Each file is read in full on every pass, and each line is
                                    // handed as one step to MouseScriptHelpBase.SetMouseMacro. An
                                    // empty file is skipped, and a failing line is passed over.
                                    string[] timeLineList = File.ReadAllLines(h.FilePath);
                                    if (timeLineList == null || timeLineList.Length == 0)
                                    {
                                        continue;
                                    }
                                    foreach (string x in timeLineList)
                                    {
                                        // The thread stops when the shared flag drops or a newer
                                        // start has replaced RunThread. Returning here skips the
                                        // UI reset below, because the stop branch has already done
                                        // it.
                                        if (!AssemblyInfoHelpBase.IsStartMouseMacro || Thread.CurrentThread != RunThread)
                                        {
                                            return;
                                        }
                                        try
                                        {
                                            MouseScriptHelpBase.SetMouseMacro(x);
                                        }
                                        catch { }
                                    }
                                }
                                catch { }
                            }
                            // A thread replaced by a newer run returns before the reset, so it
                            // cannot undo the newer run's UI state.
                            if (Thread.CurrentThread != RunThread)
                            {
                                return;
                            }
                            //判断是否继续运行
                            if (!IsRecording)
                            {
                                break;
                            }
                            else
                            {
                                // SetIsRecording applies the count or time limit; a false result
                                // ends the loop.
                                IsRecording = SetIsRecording();
                                if (!IsRecording)
                                {
                                    break;
                                }
                            }
                        }

                        // Controls belong to the UI thread, so the end-of-run reset is dispatched
                        // there and blocks until done.
                        BtnRunMouseMacro.Dispatcher.Invoke(() =>
                        {
                            BtnRunMouseMacro.Uid = "0";
                            BtnRunMouseMacro.Content = $"运行鼠标宏({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[4]})";
                            AssemblyInfoHelpBase.IsStartMouseMacro = false;
                            BtnOpFile.IsEnabled = true;
                            btnClear.IsEnabled = true;
                            suspensionWindow?.Close();
                            suspensionWindow = null;
                            if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                            {
                                MainWindow.Pub_Initialize.WindowState = WindowState.Normal;
                                FileHelpBase.BringToFront(MainWindow.Pub_Initialize);
                            }
                            // A run that ends on its own adds one to a non-VIP user's playback
                            // counter here.
                            if (!MainWindow.Pub_Initialize.IsVIP())
                            {
                                try
                                {
                                    FreeTimesModels temp = AssemblyInfoHelpBase.FreeTimesConfig.GetDefaultData();
                                    temp.MouseScriptPlaybackFree++;
                                    AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesData(temp);
                                }
                                catch (Exception err)
                                {
                                    AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesDataError();
                                    LogHelpBase.LogException(err, "error_log");
                                }
                            }
                        });
                    })
                    { IsBackground = true }).Start();
                }
                else
                {
                    // The stop branch clears IsRecording and the shared flag. The thread sees this
                    // at its next check and returns without its own reset, so this branch restores
                    // the controls and raises the non-VIP playback counter itself.
                    suspensionWindow?.Close();
                    suspensionWindow = null;
                    IsRecording = false;
                    BtnRunMouseMacro.Uid = "0";
                    BtnRunMouseMacro.Content = $"运行鼠标宏({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[4]})";
                    AssemblyInfoHelpBase.IsStartMouseMacro = false;
                    BtnRunMouseMacro.IsEnabled = true;
                    BtnOpFile.IsEnabled = true;
                    btnClear.IsEnabled = true;
                    if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                    {
                        MainWindow.Pub_Initialize.WindowState = WindowState.Normal;
                        FileHelpBase.BringToFront(MainWindow.Pub_Initialize);
                    }
                    if (!MainWindow.Pub_Initialize.IsVIP())
                    {
                        try
                        {
                            FreeTimesModels temp = AssemblyInfoHelpBase.FreeTimesConfig.GetDefaultData();
                            temp.MouseScriptPlaybackFree++;
                            AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesData(temp);
                        }
                        catch (Exception err)
                        {
                            AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesDataError();
                            LogHelpBase.LogException(err, "error_log");
                        }
                    }
                }
            }
            catch { }
        }
        //判断是否继续循环
        private bool SetIsRecording()
        {
            try
            {
                if (!IsRecording)
                {
                    return false;
                }
                if (VM.MumberOfRDType == NumberOfRDTypeEnum.MumberStop)
                {
                    return ++ClicksCount < VM.ClicksCount;
                }
                else if (VM.MumberOfRDType == NumberOfRDTypeEnum.TimeStop)
                {
                    var tempTime = DateTime.Now - ClicksTime;
                    Console.WriteLine(tempTime.TotalSeconds);
                    // The time is checked only between passes, so a pass that begins just before
                    // the limit still plays in full.
                    return tempTime.TotalSeconds <= VM.ClicksTime;
                }
                return true;
            }
            catch { return false; }
        }
        //判断次数的点击
        private void CheckBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // For non-VIP users with two or more listed files, this checkbox's click is
                // swallowed and the upgrade window shown.
                if (!MainWindow.Pub_Initialize.IsVIP() && VM.FileObc.Count >= 2)
                {
                    //触发非会员
                    MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                    //屏蔽选中事件
                    e.Handled = true;
                }
            }
            catch { }
        }

        private void CheckBox_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A non-VIP click that would check this box while another row is already selected
                // is swallowed, so such users can select only one row.
                if (sender is CheckBox cb && cb.IsChecked != true && !MainWindow.Pub_Initialize.IsVIP())
                {
                    if (VM.FileObc.Where(w => w.IsSelect).Count() >= 1)
                    {
                        MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                        e.Handled = true;
                    }
                }
            }
            catch { }
        }
    }
}
