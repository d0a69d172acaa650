/*
 * Runs an editor window for a mouse macro. A macro is an ordered list of entries, each with an
 * action label, a value text and a content line; it is shown in a list and stored in a text file
 * as one content line per entry. On load, an existing file is read line by line into FileObc.
 * Toolbar handlers open small dialogs whose ConfirmChange callbacks append generated entries, and
 * row buttons or drag-and-drop copy, delete and reorder them. Additions end with
 * ReindexSerialNumbers or number new entries as Count + 1, so serial numbers stay 1-based and
 * contiguous, which the Uid lookups of copy and delete rely on. Saving streams each Content line
 * through one shared append-mode StreamWriter, closes it, then raises SaveChange.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MouseComboDevice360King.HelpBase;
using MouseComboDevice360King.MvvM.Model;
using MouseComboDevice360King.MvvM.VM;
using Newtonsoft.Json;
using System.IO;
using static MouseComboDevice360King.GlobalEnumHelpBase;
namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// MouseMacroWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MouseMacroWindow : Window
    {
        /// <summary>
        /// Shared writer that LogToFile opens on the first line of a save and reuses for every
        /// following line. BtnpSave_Click, its finally block and MouseMacroWindow_Closed close it
        /// and reset it to null, so the next save opens a writer on the path that save targets.
        /// </summary>
        private StreamWriter _logWriter;
        /// <summary>
        /// Raised after a save with the written file's name, full path and the hash from
        /// FileHelpBase.GetFileHash. The writer is always closed before the hash is read and this
        /// event fires.
        /// </summary>
        public event Action<_2MouseRecordingFileModel> SaveChange;
        public _2MouseRecordingFileModel FileModel { get; set; }
        /// <summary>
        /// Entries of the macro in execution order. The constructor binds it to the list, and its
        /// CollectionChanged handler keeps the count label and the computer-task warning current.
        /// </summary>
        public ObservableCollection<_2MouseRecordingDetailedModel> FileObc { get; set; } = new ObservableCollection<_2MouseRecordingDetailedModel>();
        /// <summary>
        /// Path of the file being edited. Null or blank means a new macro: Loaded then shows a
        /// generated name, and saving creates a file in the configured macro folder. After an
        /// in-place save it holds the path actually written.
        /// </summary>
        public string FilePath { get; set; }
        /// <summary>
        /// 最终生成的文件路径存储
        /// </summary>
        public string TempFilePath { get; set; }
        /// <summary>
        /// 测试时使用文件路径存储
        /// </summary>
        /// <param name="filePath"></param>
        public MouseMacroWindow(string filePath = null)
        {
            InitializeComponent();
            Closed += MouseMacroWindow_Closed;
            // A blank or whitespace argument leaves FilePath null, which both Loaded and
            // BtnpSave_Click treat as a new, never-saved macro.
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                FilePath = filePath;
            }
            // Subscribed before Loaded runs, so entries added while reading an existing file
            // already update the count label and the warning.
            FileObc.CollectionChanged += FileObc_CollectionChanged;
            //添加的时候变化
            listview.ItemsSource = FileObc;
            Loaded += MouseMacroWindow_Loaded;
        }

        /// <summary>
        /// 窗口加载：打开已有鼠标宏时读入文件的每一行，新建时给出默认文件名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseMacroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // New macro: nothing is read. The name box gets a name built from the current time
                // down to milliseconds, and the extension box gets
                // AssemblyInfoHelpBase.Qfwjbsuffix.
                if (string.IsNullOrWhiteSpace(FilePath))
                {
                    tbkReName.Text = $"鼠标宏-{DateTime.Now:yyyyMMddHHmmssfff}";
                    tbkExtension.Text = AssemblyInfoHelpBase.Qfwjbsuffix;
                    return;
                }
                // Name and extension are split from the existing path so a later save can rebuild
                // the same path, or a renamed one, in the same folder.
                tbkReName.Text = Path.GetFileNameWithoutExtension(FilePath);
                tbkExtension.Text = Path.GetExtension(FilePath);
                // Each line becomes one entry through _2MouseRecordingDetailedModel.FromLine. An
                // exception from reading or parsing ends loading silently in the empty catch,
                // keeping whatever entries were already added.
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    FileObc.Add(_2MouseRecordingDetailedModel.FromLine(line));
                }
                // Loaded entries get serial numbers 1..n here, which the copy and delete buttons
                // match against their Uid.
                ReindexSerialNumbers();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Closes the shared writer if a save left it open, so the file handle is released when the
        /// window goes away.
        /// </summary>
        private void MouseMacroWindow_Closed(object sender, EventArgs e)
        {
            // 窗口关闭时关闭并释放文件写入器
            _logWriter?.Close();
            _logWriter?.Dispose();
            _logWriter = null;
        }

        /// <summary>
        /// Runs after every add, insert, remove or clear. Dispatcher.Invoke runs each update on the
        /// thread that owns the control, and runs inline when already on that thread.
        /// </summary>
        private void FileObc_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            runCount.Dispatcher.Invoke(() =>
            {
                runCount.Text = FileObc.Count.ToString();
            });
            BorderWarn.Dispatcher.Invoke(() =>
            {
                // Only the first entry whose Action starts with 电脑任务 is checked, and the warning
                // shows when any entry follows it. With 5 entries and that task at index 2, 4 > 2
                // shows the warning; with it at index 4, the last, 4 > 4 is false and the warning
                // is hidden.
                if (FileObc?.Any(w => w.Action.StartsWith("电脑任务")) == true)
                {
                    var datamodel = FileObc?.FirstOrDefault(w => w.Action.StartsWith("电脑任务"));
                    //电脑任务下标
                    if (datamodel != null)
                    {
                        var taskIndex = FileObc.IndexOf(datamodel);
                        if ((FileObc.Count - 1) > taskIndex)
                        {
                            BorderWarn.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            BorderWarn.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                else
                {
                    //电脑任务已删除或列表已清空
                    BorderWarn.Visibility = Visibility.Collapsed;
                }
            });
        }

        /// <summary>
        /// DraWindowMove：窗体移动方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is down, so presses of other buttons on
            // the title border end in the empty catch.
            try
            {
                this.DragMove();
            }
            catch
            {

            }
        }
        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var window = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "确定要关闭当前窗口吗？", "修改了鼠标宏数据，如果未点击“保存鼠标宏”按钮将不会保存，确定要关闭当前窗口吗？");
                // The window closes only when the prompt is confirmed; dismissing the prompt keeps
                // the editor open with its unsaved entries.
                window.OnConfirmChange += () =>
                {
                    Close();
                };
                window.ShowDialog();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnpRun_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Entries are played one at a time in list order, and each passes only its Content
                // line. An exception from any entry ends the loop in the empty catch, so the
                // remaining entries are not played.
                foreach (var item in FileObc)
                {
                    MouseScriptHelpBase.SetMouseMacro(item.Content);
                }
            }
            catch
            {

            }
        }
        //重命名
        private void tbkReName_LostFocus(object sender, RoutedEventArgs e)
        {
            // The name box is editable only between a click on the rename button and the next loss
            // of focus. Its text is read again at save time to build the file name.
            tbkReName.IsEnabled = false;
        }
        /// <summary>
        /// 重命名按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReName_Click(object sender, RoutedEventArgs e)
        {
            tbkReName.IsEnabled = true; // 启用编辑
            tbkReName.Focus(); // 光标聚焦到TextBox
            tbkReName.SelectAll(); // 选中名称文本
        }

        /// <summary>
        /// 保存当前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnpSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // No FilePath means this macro has never been saved, so a new file is created in
                // the folder configured in
                // AssemblyInfoHelpBase.HelpBase.Hotkeys.MouseMacroFilePath.
                if (string.IsNullOrWhiteSpace(FilePath))
                {
                    //预设了默认鼠标宏保存路径，默认保存到这里
                    if (!Directory.Exists(AssemblyInfoHelpBase.HelpBase.Hotkeys.MouseMacroFilePath))
                    {
                        Directory.CreateDirectory(AssemblyInfoHelpBase.HelpBase.Hotkeys.MouseMacroFilePath);
                    }
                    var fileparentPath = AssemblyInfoHelpBase.HelpBase.Hotkeys.MouseMacroFilePath;
                    if (!Directory.Exists(fileparentPath))
                    {
                        Directory.CreateDirectory(fileparentPath);
                    }
                    // A blank name or extension is refilled with the same defaults Loaded uses, so
                    // the combined path always has a file name.
                    if (string.IsNullOrWhiteSpace(tbkReName.Text))
                    {
                        tbkReName.Text = $"鼠标宏-{DateTime.Now:yyyyMMddHHmmssfff}";
                    }
                    if (string.IsNullOrWhiteSpace(tbkExtension.Text))
                    {
                        tbkExtension.Text = AssemblyInfoHelpBase.Qfwjbsuffix;
                    }
                    // The path is folder + trimmed name + trimmed extension. If a file of that
                    // name already exists, the path is passed through FileHelpBase.ReFileName
                    // instead of being written over.
                    TempFilePath = Path.Combine(fileparentPath, $"{tbkReName.Text.Trim()}{tbkExtension.Text.Trim()}");
                    if (File.Exists(TempFilePath))
                    {
                        TempFilePath = FileHelpBase.ReFileName(TempFilePath);
                    }
                    // The empty file is created up front; LogToFile then opens it in append mode,
                    // so the entries are the only lines in it.
                    if (!File.Exists(TempFilePath))
                    {
                        File.Create(TempFilePath).Close();
                    }

                    // Only each entry's Content is written, one line per entry, in list order;
                    // Action and Values are not stored in the file.
                    foreach (var item in FileObc)
                    {
                        LogToFile(item.Content, TempFilePath);
                    }
                    // 写完后立刻关闭并释放，以释放文件锁定
                    _logWriter?.Close();
                    _logWriter?.Dispose();
                    _logWriter = null;
                    // The writer was closed just above, before GetFileHash reads the file.
                    // FilePath stays null after this branch, so saving again from the same window
                    // creates another file rather than rewriting this one.
                    var dataresult = new _2MouseRecordingFileModel()
                    {
                        FileName = Path.GetFileName(TempFilePath),
                        FilePath = TempFilePath,
                        HaseCodes = FileHelpBase.GetFileHash(TempFilePath),
                    };
                    //文本新文件保存操作
                    SaveChange?.Invoke(dataresult);
                }
                else
                {
                    //文本原地址保存操作：改了名称时先写好新文件再删除原文件，保存出错时原文件和 FilePath 都不变
                    var newFilePath = Path.Combine(Path.GetDirectoryName(FilePath), $"{tbkReName.Text.Trim()}{tbkExtension.Text.Trim()}");
                    // OrdinalIgnoreCase means a name that differs only in letter case still counts
                    // as the current file.
                    var sameFile = string.Equals(newFilePath, FilePath, StringComparison.OrdinalIgnoreCase);
                    // The writer appends, so when the target is the current file that file is
                    // deleted first; otherwise the new lines would follow the old content.
                    if (sameFile)
                    {
                        File.Delete(FilePath);
                    }
                    // With the current file already deleted, this is reached only when a renamed
                    // target collides with a different existing file, whose name then goes through
                    // FileHelpBase.ReFileName.
                    if (File.Exists(newFilePath))
                    {
                        newFilePath = FileHelpBase.ReFileName(newFilePath);
                    }
                    if (!File.Exists(newFilePath))
                    {
                        File.Create(newFilePath).Close();
                    }
                    foreach (var item in FileObc)
                    {
                        LogToFile(item.Content, newFilePath);
                    }
                    // 写完后立刻关闭并释放，以释放文件锁定
                    _logWriter?.Close();
                    _logWriter?.Dispose();
                    _logWriter = null;
                    // After a rename, the old file is deleted only once the new one has been
                    // written and the writer closed.
                    if (!sameFile)
                    {
                        File.Delete(FilePath);
                    }
                    // FilePath now points at the written file, so the next save compares against
                    // this path and the hash below is read from it.
                    FilePath = newFilePath;
                    var dataresult = new _2MouseRecordingFileModel()
                    {
                        FileName = Path.GetFileName(FilePath),
                        FilePath = FilePath,
                        HaseCodes = FileHelpBase.GetFileHash(FilePath),
                    };
                    //文本新文件保存操作
                    SaveChange?.Invoke(dataresult);
                }
            }
            catch (Exception err)
            {
                // Exceptions from directory or file operations, hashing or a SaveChange handler
                // show their message in a prompt. Write failures inside LogToFile are ignored
                // there and do not reach this catch.
                var window = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "鼠标宏保存失败", $"鼠标宏没有保存，请检查名称后重试。{err.Message}");
                window.ShowDialog();
            }
            finally
            {
                // 保证异常或提前 return 时也关闭释放
                _logWriter?.Close();
                // Runs after either branch and after an exception, leaving _logWriter null so the
                // next save opens a fresh writer on its own path.
                _logWriter?.Dispose();
                _logWriter = null;
            }
        }
        /// <summary>
        /// 写入文本文件，打开时是锁死状态，无法通过移动，删除等操作来操作文件
        /// </summary>
        /// <param name="text"></param>
        /// <param name="tempFilePath"></param>
        private void LogToFile(string text, string tempFilePath)
        {
            try
            {
                // Once _logWriter exists, tempFilePath is no longer used and lines go to whatever
                // file the writer was opened on. For that reason every save closes the writer
                // before another path can be written.
                lock (_logLock)
                {
                    if (_logWriter == null)
                    {
                        if (!File.Exists(tempFilePath))
                        {
                            File.Create(tempFilePath).Close();
                        }
                        // Append mode with AutoFlush set: each WriteLine reaches the file at once,
                        // in UTF-8, while the open writer keeps holding the file.
                        _logWriter = new StreamWriter(tempFilePath, true, System.Text.Encoding.UTF8)
                        {
                            AutoFlush = true
                        };
                    }

                    // One line per call. Any exception, from opening or writing, is ignored by the
                    // catch below, so that line is simply missing from the file.
                    _logWriter.WriteLine($"{text}");
                }
            }
            catch
            {
                // 忽略错误
            }
        }
        /// <summary>
        /// Guards the check-then-create of _logWriter together with the write in LogToFile.
        /// </summary>
        private readonly object _logLock = new object();
        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is asked when the list is already empty.
                if (this.FileObc?.Count > 0)
                {
                    var window = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "确定要清空列表吗？", "确定要清空列表吗？");
                    try
                    {
                        // Setting Owner throws if this window has not been shown; the prompt then
                        // opens without an owner.
                        window.Owner = this;
                    }
                    catch
                    {

                    }
                    window.OnConfirmChange += () =>
                    {
                        // Clear raises a single reset notification: the count label drops to 0 and
                        // the warning is hidden. No renumbering is needed on an empty list.
                        FileObc.Clear();
                    };
                    window.ShowDialog();
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 行拖拽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datagrid1_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                // The drag data is the row's model object, placed there by datagrid1_MouseMove.
                // Any other data makes droppedData null, and the drop is ignored.
                var droppedData = e.Data.GetData(typeof(_2MouseRecordingDetailedModel)) as _2MouseRecordingDetailedModel;
                var target = sender as System.Windows.Controls.DataGrid;

                if (droppedData != null && target != null)
                {
                    // Reordering applies only when the grid's ItemsSource is an
                    // ObservableCollection of entries.
                    var itemsSource = target.ItemsSource as ObservableCollection<_2MouseRecordingDetailedModel>;
                    if (itemsSource != null)
                    {
                        // 计算放下位置
                        var dropPosition = e.GetPosition(target);
                        // The element hit at the drop point is usually a cell or text inside a
                        // row, so the visual tree is climbed to the enclosing DataGridRow. A drop
                        // outside any row ends with null, and nothing moves.
                        var targetItem = target.InputHitTest(dropPosition) as DependencyObject;

                        while (targetItem != null && !(targetItem is System.Windows.Controls.DataGridRow))
                        {
                            targetItem = VisualTreeHelper.GetParent(targetItem);
                        }

                        var targetRow = targetItem as System.Windows.Controls.DataGridRow;
                        if (targetRow != null)
                        {
                            // The row's index is taken before the dragged item is removed.
                            var targetIndex = target.ItemContainerGenerator.IndexFromContainer(targetRow);
                            var sourceIndex = itemsSource.IndexOf(droppedData);

                            // A drop onto the row being dragged has equal indices and changes
                            // nothing.
                            if (sourceIndex >= 0 && targetIndex >= 0 && sourceIndex != targetIndex)
                            {
                                // 先从原位置移除
                                itemsSource.RemoveAt(sourceIndex);

                                // 再安全插入到目标位置
                                if (targetIndex >= itemsSource.Count)
                                {
                                    // Removal shifts later indices down by one, so the item ends
                                    // up at targetIndex in the final list. Moving index 1 onto row
                                    // 3 of 5 leaves 4 items and inserts at 3. Dropping index 0 on
                                    // the last row, 4, leaves 4 items, so 4 >= 4 appends it.
                                    itemsSource.Add(droppedData);
                                }
                                else
                                {
                                    itemsSource.Insert(targetIndex, droppedData);
                                }
                                // 重新赋值序号
                                ReindexSerialNumbers();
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
        /// While the left button is held, moving over the grid starts a Move drag of the selected
        /// row's model. DoDragDrop blocks until the drop or a cancel, and datagrid1_Drop reads the
        /// model back by type.
        /// </summary>
        private void datagrid1_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // 检查鼠标左键是否被按下
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    // 获取当前选中的行数据
                    var row = (sender as System.Windows.Controls.DataGrid).SelectedItem;
                    // 开启拖拽
                    System.Windows.DragDrop.DoDragDrop(sender as System.Windows.Controls.DataGrid, row, System.Windows.DragDropEffects.Move);
                }
            }
            catch
            {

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
                if (sender is System.Windows.Controls.Button button)
                {
                    // The button's Uid holds the row's serial number. int.Parse throws on a
                    // non-numeric Uid, which ends in the empty catch. The lookup needs unique
                    // serial numbers, which ReindexSerialNumbers keeps.
                    var datamodel = FileObc?.FirstOrDefault(w => w.SerialNumber == int.Parse(button.Uid));
                    if (datamodel != null)
                    {
                        // 找出该项在列表中的位置
                        int index = FileObc.IndexOf(datamodel);
                        // The copy takes Action, Content and Values but not the serial number,
                        // which is reassigned by the renumbering below.
                        var newModel = new _2MouseRecordingDetailedModel()
                        {
                            Action = datamodel.Action,
                            Content = datamodel.Content,
                            Values = datamodel.Values,
                        };
                        if (index >= FileObc.Count)
                        {
                            FileObc.Add(newModel);
                        }
                        else
                        {
                            // Inserting at the original's own index puts the copy before it and
                            // pushes the original down one. Copying serial 3, at index 2, makes
                            // the copy serial 3 and the original serial 4 after renumbering.
                            FileObc.Insert(index, newModel);
                        }
                        // 重建序号
                        ReindexSerialNumbers();
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Numbers entries 1..n by list position, overwriting any earlier numbers. Callers run it
        /// after inserts, removals and moves, so the numbers match the displayed order and the Uid
        /// lookups.
        /// </summary>
        private void ReindexSerialNumbers()
        {
            for (int i = 0; i < FileObc.Count; i++)
            {
                FileObc[i].SerialNumber = i + 1;
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is System.Windows.Controls.Button button)
                {
                    // Same Uid-to-serial-number lookup as in BtnCopy_Click.
                    var tempdel = FileObc?.FirstOrDefault(w => w.SerialNumber == int.Parse(button.Uid));
                    if (tempdel != null)
                    {
                        var window = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "确定要删除该条鼠标宏脚本吗?", "确定要删除该条鼠标宏脚本吗?");
                        try
                        {
                            window.Owner = this;
                        }
                        catch
                        {

                        }
                        window.OnConfirmChange += () =>
                        {
                            // The entry is captured before the prompt opens, so confirming removes
                            // that exact object. Renumbering then closes the gap: deleting serial
                            // 2 of 4 leaves 1, 2, 3.
                            FileObc.Remove(tempdel);

                            ReindexSerialNumbers();
                        };
                        window.ShowDialog();
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 鼠标-鼠标移动到x,y
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMovedToSet_Click(object sender, RoutedEventArgs e)
        {
            var window = new MouseMovedToSetWindow();
            try
            {
                window.Owner = this;
            }
            catch
            {

            }
            // Each returned entry is numbered Count + 1 just before it is added, so a batch
            // appended after 5 entries gets 6, 7, and so on. Appends need no renumbering pass.
            window.ConfirmChange += (h) =>
            {
                try
                {
                    foreach (var item in h)
                    {
                        item.SerialNumber = FileObc.Count + 1;
                        FileObc.Add(item);
                    }
                }
                catch
                {

                }
            };
            window.ShowDialog();
        }
        /// <summary>
        /// 给指定脚本设置等待毫秒时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnTimeSet_Click(object sender, RoutedEventArgs e)
        {
            var window = new MouseTimeToSetWindow();
            try
            {
                window.Owner = this;
            }
            catch
            {

            }
            // The returned wait entry is appended with serial Count + 1, which keeps the numbering
            // contiguous.
            window.ConfirmChange += (h) =>
            {
                h.SerialNumber = FileObc.Count + 1;
                FileObc.Add(h);
            };
            window.ShowDialog();
        }
        /// <summary>
        /// 鼠标-右键单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedRightClick_Click(object sender, RoutedEventArgs e)
        {
            // This and the other single-line button handlers only choose the button and movement
            // passed to MouseMovedClickToSetShowDialog.
            MouseMovedClickToSetShowDialog(MouseButtonTypeEnum.Right, MouseButtonClickMovementEnum.Click);
        }
        /// <summary>
        /// 鼠标-右键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedRightDow_Click(object sender, RoutedEventArgs e)
        {
            MouseMovedClickToSetShowDialog(MouseButtonTypeEnum.Right, MouseButtonClickMovementEnum.ClickDown);
        }
        /// <summary>
        /// 鼠标-额外的点击弹窗-类型化
        /// </summary>
        /// <param name="buttonTypeEnum"></param>
        /// <param name="movementEnum"></param>
        public void MouseMovedClickToSetShowDialog(MouseButtonTypeEnum buttonTypeEnum = MouseButtonTypeEnum.Left, MouseButtonClickMovementEnum movementEnum = MouseButtonClickMovementEnum.Click)
        {
            try
            {
                // The dialog is seeded with the caller's button and movement, but the entries are
                // built from the button type, movement, modifier flags and Ms reported back in h.
                var window = new MouseMovedClickToSetWindow(new MouseMovedClickToSetModels(buttonTypeEnum, movementEnum));
                try
                {
                    window.Owner = this;
                }
                catch
                {

                }
                window.ConfirmChange += (h) =>
                {
                    try
                    {
                        if (h != null)
                        {
                            // Entries are gathered in a local list and added to FileObc only after
                            // the whole sequence is built.
                            var thiscollection = new List<_2MouseRecordingDetailedModel>();
                            _2MouseRecordingDetailedModel datamodel = null;
                            // Modifier presses come first, in a fixed order: Ctrl, Shift, Alt,
                            // Win, left before right. Each is its own entry with Values -,- .
                            if (h.IsLeftCtrl)
                            {
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = "键盘左Ctrl键按下";
                                datamodel.Values = "-,-";
                                datamodel.Content = $"键盘左Ctrl键按下：0xA2";
                                thiscollection.Add(datamodel);

                            }
                            if (h.IsRightCtrl)
                            {
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = "键盘右Ctrl键按下";
                                datamodel.Values = "-,-";
                                datamodel.Content = $"键盘右Ctrl键按下：0xA3";
                                thiscollection.Add(datamodel);
                            }

                            if (h.IsLeftShift)
                            {
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = "键盘左Shift键按下";
                                datamodel.Values = "-,-";
                                datamodel.Content = $"键盘左Shift键按下：0xA0";
                                thiscollection.Add(datamodel);
                            }
                            if (h.IsRightShift)
                            {
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = "键盘右Shift键按下";
                                datamodel.Values = "-,-";
                                datamodel.Content = $"键盘右Shift键按下：0xA1";
                                thiscollection.Add(datamodel);
                            }

                            if (h.IsLeftAlt)
                            {
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = "键盘左Alt键按下";
                                datamodel.Values = "-,-";
                                datamodel.Content = $"键盘左Alt键按下：0xA4";
                                thiscollection.Add(datamodel);
                            }
                            if (h.IsRightAlt)
                            {
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = "键盘右Alt键按下";
                                datamodel.Values = "-,-";
                                datamodel.Content = $"键盘右Alt键按下：0xA5";
                                thiscollection.Add(datamodel);
                            }

                            if (h.IsLeftWin)
                            {
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = "键盘左Win键按下";
                                datamodel.Values = "-,-";
                                datamodel.Content = $"键盘左Win键按下：0x5B";
                                thiscollection.Add(datamodel);
                            }
                            if (h.IsRightWin)
                            {
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = "键盘右Win键按下";
                                datamodel.Values = "-,-";
                                datamodel.Content = $"键盘右Win键按下：0x5C";
                                thiscollection.Add(datamodel);
                            }
                            //修饰键在鼠标抬起时松开，双击的第二次按下前再按下一次
                            var keysdown = thiscollection.ToList();

                            // keysdown is a copy of the list while it holds only the modifier
                            // entries, kept for the second press of a double click. bntTxt stays
                            // null for any other button type, leaving the button name out of the
                            // text.
                            string bntTxt = null;
                            switch (h.MouseButtonType)
                            {
                                case MouseButtonTypeEnum.Left:
                                    bntTxt = "鼠标左键";
                                    break;
                                case MouseButtonTypeEnum.Middle:
                                    bntTxt = "鼠标中键";
                                    break;
                                case MouseButtonTypeEnum.Right:
                                    bntTxt = "鼠标右键";
                                    break;
                            }
                            // Click with left Ctrl and Ms 100 gives five entries: Ctrl down, left
                            // down, wait 30 ms, left up, wait 100 ms. Button entries always record
                            // coordinates 0,0. A movement not listed below adds no button entries,
                            // only the modifiers.
                            datamodel = new _2MouseRecordingDetailedModel();
                            switch (h.MouseButtonClickMovementType)
                            {
                                case MouseButtonClickMovementEnum.Click:
                                    datamodel.Action = $"{bntTxt}按下";
                                    datamodel.Values = $"X:0,Y:0";
                                    datamodel.Content = $"{bntTxt}按下：0,0";
                                    thiscollection.Add(datamodel);
                                    _2MouseRecordingDetailedModel datamodelms = new _2MouseRecordingDetailedModel()
                                    {
                                        Action = "等待毫秒",
                                        Values = $"30毫秒",
                                        Content = $"ms30"
                                    };
                                    thiscollection.Add(datamodelms);
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"{bntTxt}抬起";
                                    datamodel.Values = $"X:0,Y:0";
                                    datamodel.Content = $"{bntTxt}抬起：0,0";
                                    thiscollection.Add(datamodel);

                                    // 动作结束后追加等待毫秒
                                    if (h.Ms > 0)
                                    {
                                        var ms = new _2MouseRecordingDetailedModel()
                                        {
                                            Action = "等待毫秒",
                                            Values = $"{h.Ms}毫秒",
                                            Content = $"ms{h.Ms}"
                                        };
                                        thiscollection.Add(ms);
                                    }
                                    break;
                                // Press only. Here and in the later cases, Ms > 0 adds one
                                // trailing wait entry and 0 adds none.
                                case MouseButtonClickMovementEnum.ClickDown:
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"{bntTxt}按下";
                                    datamodel.Values = $"X:0,Y:0";
                                    datamodel.Content = $"{bntTxt}按下：0,0";
                                    thiscollection.Add(datamodel);

                                    // 动作结束后追加等待毫秒
                                    if (h.Ms > 0)
                                    {
                                        var ms = new _2MouseRecordingDetailedModel()
                                        {
                                            Action = "等待毫秒",
                                            Values = $"{h.Ms}毫秒",
                                            Content = $"ms{h.Ms}"
                                        };
                                        thiscollection.Add(ms);
                                    }
                                    break;
                                // Release only, with the same optional trailing wait.
                                case MouseButtonClickMovementEnum.ClickUp:
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"{bntTxt}抬起";
                                    datamodel.Values = $"X:0,Y:0";
                                    datamodel.Content = $"{bntTxt}抬起：0,0";
                                    thiscollection.Add(datamodel);

                                    // 动作结束后追加等待毫秒
                                    if (h.Ms > 0)
                                    {
                                        var ms = new _2MouseRecordingDetailedModel()
                                        {
                                            Action = "等待毫秒",
                                            Values = $"{h.Ms}毫秒",
                                            Content = $"ms{h.Ms}"
                                        };
                                        thiscollection.Add(ms);
                                    }
                                    break;
                                // Double click gives: down, 15 ms, up, 15 ms, the modifier presses
                                // again, down, 15 ms, up, then the optional Ms wait. With no
                                // modifiers and Ms 0 that is seven entries.
                                case MouseButtonClickMovementEnum.ClickDouble:
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"{bntTxt}按下";
                                    datamodel.Values = $"X:0,Y:0";
                                    datamodel.Content = $"{bntTxt}按下：0,0";
                                    thiscollection.Add(datamodel);

                                    var   ms1 = new _2MouseRecordingDetailedModel()
                                    {
                                        Action = "等待毫秒",
                                        Values = $"15毫秒",
                                        Content = $"ms15"
                                    };
                                    thiscollection.Add(ms1);
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"{bntTxt}抬起";
                                    datamodel.Values = $"X:0,Y:0";
                                    datamodel.Content = $"{bntTxt}抬起：0,0";
                                    thiscollection.Add(datamodel);

                                     ms1 = new _2MouseRecordingDetailedModel()
                                    {
                                        Action = "等待毫秒",
                                        Values = $"15毫秒",
                                        Content = $"ms15"
                                    };
                                    thiscollection.Add(ms1);
                                    // The repeated modifiers are new objects with the same texts,
                                    // not the snapshot entries themselves. Adding one object twice
                                    // would leave both positions with a single shared serial
                                    // number after renumbering.
                                    foreach (var item in keysdown)
                                    {
                                        thiscollection.Add(new _2MouseRecordingDetailedModel() { Action = item.Action, Values = item.Values, Content = item.Content });
                                    }
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"{bntTxt}按下";
                                    datamodel.Values = $"X:0,Y:0";
                                    datamodel.Content = $"{bntTxt}按下：0,0";
                                    thiscollection.Add(datamodel);

                                     ms1 = new _2MouseRecordingDetailedModel()
                                    {
                                        Action = "等待毫秒",
                                        Values = $"15毫秒",
                                        Content = $"ms15"
                                    };
                                    thiscollection.Add(ms1);
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"{bntTxt}抬起";
                                    datamodel.Values = $"X:0,Y:0";
                                    datamodel.Content = $"{bntTxt}抬起：0,0";
                                    thiscollection.Add(datamodel);

                                    // 动作结束后追加等待毫秒
                                    if (h.Ms > 0)
                                    {
                                        var ms = new _2MouseRecordingDetailedModel()
                                        {
                                            Action = "等待毫秒",
                                            Values = $"{h.Ms}毫秒",
                                            Content = $"ms{h.Ms}"
                                        };
                                        thiscollection.Add(ms);
                                    }
                                    break;
                            }
                            // 主动作
                            foreach (var item in thiscollection)
                            {
                                FileObc.Add(item);
                            }
                            // 重建序号
                            ReindexSerialNumbers();
                        }
                    }
                    catch
                    {

                    }
                };
                window.ShowDialog();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 鼠标右键抬起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedRightUp_Click(object sender, RoutedEventArgs e)
        {
            MouseMovedClickToSetShowDialog(MouseButtonTypeEnum.Right, MouseButtonClickMovementEnum.ClickUp);
        }
        /// <summary>
        /// 鼠标左键单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedLeftClick_Click(object sender, RoutedEventArgs e)
        {
            MouseMovedClickToSetShowDialog(MouseButtonTypeEnum.Left, MouseButtonClickMovementEnum.Click);
        }
        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedLeftDow_Click(object sender, RoutedEventArgs e)
        {
            MouseMovedClickToSetShowDialog(MouseButtonTypeEnum.Left, MouseButtonClickMovementEnum.ClickDown);
        }
        /// <summary>
        /// 鼠标左键抬起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedLeftUp_Click(object sender, RoutedEventArgs e)
        {
            MouseMovedClickToSetShowDialog(MouseButtonTypeEnum.Left, MouseButtonClickMovementEnum.ClickUp);
        }
        /// <summary>
        /// 鼠标左键双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedLeftDoubleClick_Click(object sender, RoutedEventArgs e)
        {
            MouseMovedClickToSetShowDialog(MouseButtonTypeEnum.Left, MouseButtonClickMovementEnum.ClickDouble);
        }
        /// <summary>
        /// 鼠标滚轮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedMiddlekeyRoll_Click(object sender, RoutedEventArgs e)
        {
            // Builds a wheel-roll sequence from the dialog's roll type, direction, step count and
            // wait.
            var window = new MouseMovedMiddlekeyRollWindow();
            try
            {
                window.Owner = this;
            }
            catch
            {

            }
            window.ConfirmChange += (h) =>
            {
                try
                {
                    if (h != null)
                    {
                        var datamodel = new _2MouseRecordingDetailedModel();
                        //鼠标滚轮滚动：中点120
                        var action = "鼠标滚轮滚动";
                        string actionTxt = null;
                        // actionTxt stays null for a roll type other than vertical or horizontal.
                        switch (h.MiddlekeyRollType)
                        {
                            case MouseMovedMiddlekeyRollTypeEnum.Vertical:
                                actionTxt = "滚轮垂直";
                                break;
                            case MouseMovedMiddlekeyRollTypeEnum.Horizontal:
                                actionTxt = "滚轮水平";
                                break;
                        }
                        string step = "";
                        int val = 120;
                        // Downward gives -120 and UpwardOrLeft gives +120. Horizontal rolls reuse
                        // the same direction values, so Downward on a horizontal roll is labelled
                        // 向右滚动. The number appears only in Content.
                        switch (h.MiddlekeyRollDirectionType)
                        {
                            case MouseMovedRightMiddlekeyRollDirectionTypeEnum.Downward:
                                step = h.MiddlekeyRollType == MouseMovedMiddlekeyRollTypeEnum.Vertical ? "向下滚动" : "向右滚动";
                                val = -120;
                                break;
                            case MouseMovedRightMiddlekeyRollDirectionTypeEnum.UpwardOrLeft:
                                step = h.MiddlekeyRollType == MouseMovedMiddlekeyRollTypeEnum.Vertical ? "向上滚动" : "向左滚动";
                                val = 120;
                                break;
                        }
                        //主动作
                        datamodel.Action = action;
                        datamodel.Values = actionTxt + step;
                        datamodel.Content = $"鼠标{actionTxt}{step}：{val}";
                        // Adds RollSteps copies of the roll entry, with a 15 ms wait between them
                        // and none after the last. RollSteps 3 and Ms 50 give roll, 15, roll, 15,
                        // roll, 50: six entries. RollSteps 0 or less adds no roll entry.
                        for (int i = 1; i <= h.RollSteps; i++)
                        {
                            FileObc.Add(new _2MouseRecordingDetailedModel()
                            {
                                Action = datamodel.Action,
                                Values = datamodel.Values,
                                Content = datamodel.Content
                            });

                            if (i < h.RollSteps)
                            {
                                _2MouseRecordingDetailedModel ms = new _2MouseRecordingDetailedModel()
                                {
                                    Action = "等待毫秒",
                                    Values = $"15毫秒",
                                    Content = $"ms15"
                                };
                                FileObc.Add(ms);
                            }
                        }

                        //动作结束后追加等待毫秒
                        var mstime = new _2MouseRecordingDetailedModel()
                        {
                            Action = "等待毫秒",
                            Values = $"{h.Ms}毫秒",
                            Content = $"ms{h.Ms}"
                        };
                        // Unlike the other dialogs, the trailing wait is added even when Ms is 0,
                        // giving an ms0 entry.
                        FileObc.Add(mstime);

                        // 重建序号
                        ReindexSerialNumbers();
                    }
                }
                catch
                {

                }
            };
            window.ShowDialog();
        }
        /// <summary>
        /// 鼠标中键释放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedMiddlekeyUp_Click(object sender, RoutedEventArgs e)
        {
            MouseMovedClickToSetShowDialog(MouseButtonTypeEnum.Middle, MouseButtonClickMovementEnum.ClickUp);
        }
        /// <summary>
        /// 鼠标中键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedMiddlekeyDow_Click(object sender, RoutedEventArgs e)
        {
            MouseMovedClickToSetShowDialog(MouseButtonTypeEnum.Middle, MouseButtonClickMovementEnum.ClickDown);
        }
        /// <summary>
        /// 鼠标中键单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMouseMovedMiddlekeyClick_Click(object sender, RoutedEventArgs e)
        {
            MouseMovedClickToSetShowDialog(MouseButtonTypeEnum.Middle, MouseButtonClickMovementEnum.Click);
        }
        /// <summary>
        /// 键盘-按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnKeyboardClick_Click(object sender, RoutedEventArgs e)
        {
            // Builds key entries from the dialog's modifier flags, key code, movement and wait.
            var window = new KeyBoardClickWindow();
            try
            {
                window.Owner = this;
            }
            catch
            {

            }
            window.ConfirmChange += (h) =>
            {
                try
                {
                    if (h != null)
                    {
                        _2MouseRecordingDetailedModel datamodel = null;
                        // keysIndex records where this batch starts, so FileObc.Skip(keysIndex)
                        // later picks out exactly the modifier entries added below.
                        var keysIndex = FileObc.Count;
                        // Entries go straight into FileObc here, so each Add raises
                        // CollectionChanged and the count label updates entry by entry.
                        if (h.IsLeftCtrl)
                        {
                            datamodel = new _2MouseRecordingDetailedModel();
                            datamodel.Action = "键盘左Ctrl键按下";
                            datamodel.Values = "-,-";
                            datamodel.Content = $"键盘左Ctrl键按下：0xA2";
                            FileObc.Add(datamodel);
                        }
                        if (h.IsRightCtrl)
                        {
                            datamodel = new _2MouseRecordingDetailedModel();
                            datamodel.Action = "键盘右Ctrl键按下";
                            datamodel.Values = "-,-";
                            datamodel.Content = $"键盘右Ctrl键按下：0xA3";
                            FileObc.Add(datamodel);
                        }

                        if (h.IsLeftShift)
                        {
                            datamodel = new _2MouseRecordingDetailedModel();
                            datamodel.Action = "键盘左Shift键按下";
                            datamodel.Values = "-,-";
                            datamodel.Content = $"键盘左Shift键按下：0xA0";
                            FileObc.Add(datamodel);
                        }
                        if (h.IsRightShift)
                        {
                            datamodel = new _2MouseRecordingDetailedModel();
                            datamodel.Action = "键盘右Shift键按下";
                            datamodel.Values = "-,-";
                            datamodel.Content = $"键盘右Shift键按下：0xA1";
                            FileObc.Add(datamodel);
                        }

                        if (h.IsLeftAlt)
                        {
                            datamodel = new _2MouseRecordingDetailedModel();
                            datamodel.Action = "键盘左Alt键按下";
                            datamodel.Values = "-,-";
                            datamodel.Content = $"键盘左Alt键按下：0xA4";
                            FileObc.Add(datamodel);
                        }
                        if (h.IsRightAlt)
                        {
                            datamodel = new _2MouseRecordingDetailedModel();
                            datamodel.Action = "键盘右Alt键按下";
                            datamodel.Values = "-,-";
                            datamodel.Content = $"键盘右Alt键按下：0xA5";
                            FileObc.Add(datamodel);
                        }

                        if (h.IsLeftWin)
                        {
                            datamodel = new _2MouseRecordingDetailedModel();
                            datamodel.Action = "键盘左Win键按下";
                            datamodel.Values = "-,-";
                            datamodel.Content = $"键盘左Win键按下：0x5B";
                            FileObc.Add(datamodel);
                        }
                        if (h.IsRightWin)
                        {
                            datamodel = new _2MouseRecordingDetailedModel();
                            datamodel.Action = "键盘右Win键按下";
                            datamodel.Values = "-,-";
                            datamodel.Content = $"键盘右Win键按下：0x5C";
                            FileObc.Add(datamodel);
                        }
                        //修饰键在按键抬起时松开，双击的第二次按下前再按下一次
                        var keysdown = FileObc.Skip(keysIndex).ToList();
                        // Key.None means no main key: only the modifiers and the optional wait are
                        // added.
                        if (h.KeyCode != (int)System.Windows.Input.Key.None)
                        {
                            // KeyCode is read as a WPF Key value. Its enum name goes into the
                            // Action and Content text, and the number itself ends Content.
                            var key = (System.Windows.Input.Key)h.KeyCode;
                            switch (h.MovementEnumType)
                            {
                                // Click gives key down, a 15 ms wait, then key up.
                                case MouseButtonClickMovementEnum.Click:
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"键盘{key}键按下";
                                    datamodel.Values = $"-,-";
                                    datamodel.Content = $"键盘{key}键按下：{h.KeyCode}";
                                    FileObc.Add(datamodel);
                                    
                                    var ms = new _2MouseRecordingDetailedModel()
                                    {
                                        Action = "等待毫秒",
                                        Values = $"15毫秒",
                                        Content = $"ms15"
                                    };
                                    FileObc.Add(ms);

                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"键盘{key}键抬起";
                                    datamodel.Values = $"-,-";
                                    datamodel.Content = $"键盘{key}键抬起：{h.KeyCode}";
                                    FileObc.Add(datamodel);
                                    break;
                                case MouseButtonClickMovementEnum.ClickDown:
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"键盘{key}键按下";
                                    datamodel.Values = $"-,-";
                                    datamodel.Content = $"键盘{key}键按下：{h.KeyCode}";
                                    FileObc.Add(datamodel);
                                    break;
                                case MouseButtonClickMovementEnum.ClickUp:
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"键盘{key}键抬起";
                                    datamodel.Values = $"-,-";
                                    datamodel.Content = $"键盘{key}键抬起：{h.KeyCode}";
                                    FileObc.Add(datamodel);
                                    break;
                                // Double press mirrors the mouse double click: 15 ms gaps, and
                                // fresh copies of the modifiers before the second press.
                                case MouseButtonClickMovementEnum.ClickDouble:
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"键盘{key}键按下";
                                    datamodel.Values = $"-,-";
                                    datamodel.Content = $"键盘{key}键按下：{h.KeyCode}";
                                    FileObc.Add(datamodel);
                                    var ms1 = new _2MouseRecordingDetailedModel()
                                    {
                                        Action = "等待毫秒",
                                        Values = $"15毫秒",
                                        Content = $"ms15"
                                    };
                                    FileObc.Add(ms1);
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"键盘{key}键抬起";
                                    datamodel.Values = $"-,-";
                                    datamodel.Content = $"键盘{key}键抬起：{h.KeyCode}";
                                    FileObc.Add(datamodel);
                                     ms1 = new _2MouseRecordingDetailedModel()
                                    {
                                        Action = "等待毫秒",
                                        Values = $"15毫秒",
                                        Content = $"ms15"
                                    };
                                    FileObc.Add(ms1);
                                    foreach (var item in keysdown)
                                    {
                                        FileObc.Add(new _2MouseRecordingDetailedModel() { Action = item.Action, Values = item.Values, Content = item.Content });
                                    }
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"键盘{key}键按下";
                                    datamodel.Values = $"-,-";
                                    datamodel.Content = $"键盘{key}键按下：{h.KeyCode}";
                                    FileObc.Add(datamodel);
                                    ms1 = new _2MouseRecordingDetailedModel()
                                    {
                                        Action = "等待毫秒",
                                        Values = $"15毫秒",
                                        Content = $"ms15"
                                    };
                                    FileObc.Add(ms1);
                                    datamodel = new _2MouseRecordingDetailedModel();
                                    datamodel.Action = $"键盘{key}键抬起";
                                    datamodel.Values = $"-,-";
                                    datamodel.Content = $"键盘{key}键抬起：{h.KeyCode}";
                                    FileObc.Add(datamodel);
                                    break;
                            }
                        }
                        // The trailing wait follows the key entries for every movement, and is
                        // added only when Ms > 0.
                        if (h.Ms > 0)
                        {
                            var ms = new _2MouseRecordingDetailedModel()
                            {
                                Action = "等待毫秒",
                                Values = $"{h.Ms}毫秒",
                                Content = $"ms{h.Ms}"
                            };
                            FileObc.Add(ms);
                        }
                        // 重建序号
                        ReindexSerialNumbers();
                    }
                }
                catch
                {

                }
            };
            window.ShowDialog();
        }
        private void BtnQuickInput_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 找图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFindAMap_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnShortcutKey_Click(object sender, RoutedEventArgs e)
        {
            // Builds one shortcut entry from the dialog's shortcut type and wait.
            var window = new ShortcutKeyWindow();
            try
            {
                window.Owner = this;
            }
            catch
            {

            }
            window.ConfirmChange += (h) =>
            {
                try
                {
                    if (h != null)
                    {
                        // val holds the WPF Key value of the letter, written after the fixed
                        // modifier code in Content. Each case builds exactly one entry.
                        var val = 0;
                        _2MouseRecordingDetailedModel datamodel = null;
                        switch (h.ShortcutButtonType)
                        {
                            case ShortcutButtonTypeEnum.Copy:
                                //0xA2 = ctrl | 46 = C
                                val = (int)Key.C;
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = $"快捷按键Ctrl+C(复制)";
                                datamodel.Values = $"-,-";
                                datamodel.Content = $"快捷按键Ctrl+C(复制)：0xA2,{val}";
                                break;
                            case ShortcutButtonTypeEnum.Paste:
                                //0xA2 = ctrl | 65 = V
                                val = (int)Key.V;
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = $"快捷按键Ctrl+V(粘贴)";
                                datamodel.Values = $"-,-";
                                datamodel.Content = $"快捷按键Ctrl+V(粘贴)：0xA2,{val}";
                                break;
                            case ShortcutButtonTypeEnum.Shear:
                                //0xA2 = ctrl | 67 = X
                                val = (int)Key.X;
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = $"快捷按键Ctrl+X(剪切)";
                                datamodel.Values = $"-,-";
                                datamodel.Content = $"快捷按键Ctrl+X(剪切)：0xA2,{val}";
                                break;
                            case ShortcutButtonTypeEnum.SelectAll:
                                //0xA2 = ctrl | 44 = A = SelectAll
                                val = (int)Key.A;
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = $"快捷按键Ctrl+A(全选)";
                                datamodel.Values = $"-,-";
                                datamodel.Content = $"快捷按键Ctrl+A(全选)：0xA2,{val}";
                                break;
                            case ShortcutButtonTypeEnum.Save:
                                //0xA2 = ctrl | 62 = S = Save
                                val = (int)Key.S;
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = $"快捷按键Ctrl+S(保存)";
                                datamodel.Values = $"-,-";
                                datamodel.Content = $"快捷按键Ctrl+S(保存)：0xA2,{val}";
                                break;
                            case ShortcutButtonTypeEnum.LookUp:
                                //0xA2 = ctrl | 49 = F = LookUp
                                val = (int)Key.F;
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = $"快捷按键Ctrl+F(查找)";
                                datamodel.Values = $"-,-";
                                datamodel.Content = $"快捷按键Ctrl+F(查找)：0xA2,{val}";
                                break;
                            case ShortcutButtonTypeEnum.DisplayDesktop:
                                //0x5B = win | 47 = D = DisplayDesktop
                                val = (int)Key.D;
                                datamodel = new _2MouseRecordingDetailedModel();
                                datamodel.Action = $"快捷按键Win+D(显示桌面)";
                                datamodel.Values = $"-,-";
                                datamodel.Content = $"快捷按键Win+D(显示桌面)：0x5B,{val}";
                                break;
                        }
                        // The shortcut is added as a single entry, followed by the optional wait.
                        FileObc.Add(datamodel);
                        // 动作结束后追加等待毫秒
                        if (h.Ms > 0)
                        {
                            var ms = new _2MouseRecordingDetailedModel()
                            {
                                Action = "等待毫秒",
                                Values = $"{h.Ms}毫秒",
                                Content = $"ms{h.Ms}"
                            };
                            FileObc.Add(ms);
                        }
                        // 重建序号
                        ReindexSerialNumbers();
                    }
                }
                catch
                {

                }
            };
            window.ShowDialog();
        }
        /// <summary>
        /// 开启关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddExE_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var window = new ExEStartOrCloseWindow();
                try
                {
                    window.Owner = this;
                }
                catch
                {

                }
                window.ConfirmChange += (h) =>
                {
                    try
                    {
                        // Nothing is added when the dialog returns no result or a blank path.
                        if (h != null && !string.IsNullOrWhiteSpace(h.ExEPath))
                        {
                            // Only the file name goes into the action text. Values keeps the full
                            // path, and Content joins Action and Values with a comma.
                            var path = Path.GetFileName(h.ExEPath);
                            var datamodel = new _2MouseRecordingDetailedModel();
                            switch (h.ExEStartOrCloseType)
                            {
                                case ExEStartOrCloseTypeEnum.StartExE:
                                    datamodel.Action = "启动程序" + path;
                                    break;
                                case ExEStartOrCloseTypeEnum.CloseExE:
                                    datamodel.Action = "关闭程序" + path;
                                    break;
                            }
                            datamodel.Values = h.ExEPath;
                            datamodel.Content = $"{datamodel.Action},{datamodel.Values}";
                            FileObc.Add(datamodel);

                            // 动作结束后追加等待毫秒
                            if (h.Ms > 0)
                            {
                                var ms = new _2MouseRecordingDetailedModel()
                                {
                                    Action = "等待毫秒",
                                    Values = $"{h.Ms}毫秒",
                                    Content = $"ms{h.Ms}"
                                };
                                FileObc.Add(ms);
                            }
                            // 重建序号
                            ReindexSerialNumbers();
                        }
                    }
                    catch
                    {

                    }
                };
                window.ShowDialog();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 打开WEB
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddWEB_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var window = new OpenWEBWindow();
                try
                {
                    window.Owner = this;
                }
                catch
                {

                }
                window.ConfirmChange += (h) =>
                {
                    try
                    {
                        if (h != null)
                        {
                            // Content joins the action and the Url with a comma, the same layout
                            // as the program and file entries.
                            var datamodel = new _2MouseRecordingDetailedModel();
                            datamodel.Action = "打开网站";
                            datamodel.Values = h.Url;
                            datamodel.Content = $"{datamodel.Action},{datamodel.Values}";
                            FileObc.Add(datamodel);

                            // 动作结束后追加等待毫秒
                            if (h.Ms > 0)
                            {
                                var ms = new _2MouseRecordingDetailedModel()
                                {
                                    Action = "等待毫秒",
                                    Values = $"{h.Ms}毫秒",
                                    Content = $"ms{h.Ms}"
                                };
                                FileObc.Add(ms);
                            }
                            // 重建序号
                            ReindexSerialNumbers();
                        }
                    }
                    catch
                    {

                    }
                };
                window.ShowDialog();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 打开文件-文件夹
        /// </summary>
        private void BtnAddFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var window = new OpenFileWindow();
                try
                {
                    window.Owner = this;
                }
                catch
                {

                }
                window.ConfirmChange += (h) =>
                {
                    try
                    {
                        if (h != null)
                        {
                            // Same layout as the web entry, with the chosen path as Values.
                            var datamodel = new _2MouseRecordingDetailedModel();
                            datamodel.Values = h.FilePath;
                            datamodel.Action = "打开文件";
                            datamodel.Content = $"{datamodel.Action},{datamodel.Values}";
                            FileObc.Add(datamodel);

                            // 动作结束后追加等待毫秒
                            if (h.Ms > 0)
                            {
                                var ms = new _2MouseRecordingDetailedModel()
                                {
                                    Action = "等待毫秒",
                                    Values = $"{h.Ms}毫秒",
                                    Content = $"ms{h.Ms}"
                                };
                                FileObc.Add(ms);
                            }
                            // 重建序号
                            ReindexSerialNumbers();
                        }
                    }
                    catch
                    {

                    }
                };
                window.ShowDialog();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 电脑任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddComputerTask_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var window = new ComputerTaskWindow();
                try
                {
                    window.Owner = this;
                }
                catch
                {

                }
                window.ConfirmChange += (h) =>
                {
                    try
                    {
                        var datamodel = new _2MouseRecordingDetailedModel();
                        // h is the chosen task type itself. Each case sets an Action starting with
                        // 电脑任务, the prefix FileObc_CollectionChanged looks for.
                        switch (h)
                        {
                            case ComputerTaskTypeEnum.ShutDown:
                                datamodel.Action = "电脑任务关机";
                                datamodel.Values = "关机";
                                break;
                            case ComputerTaskTypeEnum.Restart:
                                datamodel.Action = "电脑任务重启";
                                datamodel.Values = "重启";
                                break;
                            case ComputerTaskTypeEnum.DorMancy:
                                datamodel.Action = "电脑任务休眠";
                                datamodel.Values = "休眠";
                                break;
                        }
                        datamodel.Content = $"{datamodel.Action},{datamodel.Values}";
                        // Appended last with no trailing wait, so the warning stays hidden until
                        // another entry is added after it.
                        FileObc.Add(datamodel);
                        // 重建序号
                        ReindexSerialNumbers();
                    }
                    catch
                    {

                    }
                };
                window.ShowDialog();
            }
            catch
            {

            }
        }
    }
}
