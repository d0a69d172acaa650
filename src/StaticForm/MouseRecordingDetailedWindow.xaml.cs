/*
 * Loads a mouse recording file into an editable list, one row per line. The user can reorder rows
 * by dragging, copy or delete rows, clear the list, rename the file and replay the rows. All edits
 * act on the shared FileObc collection. After each structural change, every row's SerialNumber is
 * reset to its 1-based position, because the delete and copy buttons find their row by matching
 * that number to the button's Uid. Saving renames the file, rewrites it from each row's Content,
 * raises SaveChange with a new file model and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static MouseComboDevice360King.GlobalEnumHelpBase;
using MouseComboDevice360King.HelpBase;
using MouseComboDevice360King.MvvM.View;
using MouseComboDevice360King.MvvM.VM;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// MouseRecordingDetailedWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MouseRecordingDetailedWindow : Window
    {
        /// <summary>
        /// 保存更改
        /// </summary>
        public event Action<_2MouseRecordingFileModel> SaveChange;

        /// <summary>
        /// 文件模型类
        /// </summary>
        public _2MouseRecordingFileModel FileModel { get; set; }

        /// <summary>
        /// 鼠标录制详细集合
        /// </summary>
        public ObservableCollection<_2MouseRecordingDetailedModel> FileObc { get; set; } = new ObservableCollection<_2MouseRecordingDetailedModel>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileModel">文件模型类</param>
        public MouseRecordingDetailedWindow(_2MouseRecordingFileModel fileModel)
        {
            // Named controls such as runCount and tbkReName exist only after InitializeComponent,
            // so it must run before anything touches them.
            InitializeComponent();
            this.FileModel = fileModel;
            // The file is read when the window loads, not in the constructor, so FileModel must be
            // set before the window is shown.
            this.Loaded += MouseRecordingDetailedWindow_Loaded;
            //添加集合更改事件
            this.FileObc.CollectionChanged += FileObc_CollectionChanged;
        }

        /// <summary>
        /// 窗口加载：读入鼠标录制文件的每一行和文件名
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void MouseRecordingDetailedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // If the path is invalid or the file can't be read, the exception is swallowed. The
            // window then shows whatever rows were added before the failure.
            try
            {
                // The name and extension are split so the user edits only the name; saving joins
                // them again, e.g. "a.txt" shows "a" and ".txt".
                this.tbkReName.Text = Path.GetFileNameWithoutExtension(FileModel.FilePath);
                this.tbkExtension.Text = Path.GetExtension(FileModel.FilePath);
                // Each line of the file becomes one row, in file order. Every Add raises
                // CollectionChanged, which updates the row count.
                foreach (var line in File.ReadAllLines(FileModel.FilePath))
                {
                    FileObc.Add(_2MouseRecordingDetailedModel.FromLine(line));
                }
                // Rows get serial numbers 1 to n only after loading. Delete and copy depend on
                // these numbers to find their row.
                ReindexSerialNumbers();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 集合发生更改
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void FileObc_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Invoke runs the count update synchronously on the window's UI thread, whichever
            // thread changed the collection.
            runCount.Dispatcher.Invoke(new Action(() =>
            {
                runCount.Text = FileObc.Count.ToString();
            }));
        }

        #region 触发事件处理--触发器

        /// <summary>
        /// 鼠标移动，窗体跟随
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is not down; that case is swallowed, and
                // the window just doesn't move.
                this.DragMove();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 关闭窗体按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnShutdown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window closes only if the prompt's confirm callback runs. Unsaved edits are
                // then discarded, because nothing is written until the save button is used.
                WarningMessageWindow window = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "确定要关闭当前窗口吗？", "修改了鼠标录制数据，如果未点击“保存鼠标录制”按钮将不会保存，确定要关闭当前窗口吗？");
                window.OnConfirmChange += () =>
                {
                    this.Close();
                };
                // ShowDialog blocks until the prompt is dismissed; cancelling leaves this window
                // open with its edits.
                window.ShowDialog();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 拖拽完成
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void datagrid1_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // GetData returns null when the drag carries something other than a row model, and
                // then the drop does nothing.
                var draggedItem = e.Data.GetData(typeof(_2MouseRecordingDetailedModel)) as _2MouseRecordingDetailedModel;

                var targetDataGrid = sender as DataGrid;
                if (draggedItem != null && targetDataGrid != null)
                {
                    var items = targetDataGrid.ItemsSource as ObservableCollection<_2MouseRecordingDetailedModel>;
                    if (items != null)
                    {
                        // 获取鼠标释放的目标行索引
                        var dropPosition = e.GetPosition(targetDataGrid);
                        // InputHitTest returns the innermost element under the pointer, such as a
                        // cell's text. The loop therefore walks up the visual tree until it
                        // reaches the enclosing DataGridRow.
                        var targetRow = targetDataGrid.InputHitTest(dropPosition) as DependencyObject;
                        while (targetRow != null && !(targetRow is DataGridRow))
                        {
                            targetRow = VisualTreeHelper.GetParent(targetRow);
                        }
                        var targetRowObj = targetRow as DataGridRow;
                        // A drop on the header or the empty area below the last row finds no row,
                        // so the order is left unchanged.
                        if (targetRowObj != null)
                        {
                            var targetIndex = targetDataGrid.ItemContainerGenerator.IndexFromContainer(targetRowObj);

                            // 确保索引有效
                            var oldIndex = items.IndexOf(draggedItem);
                            // Dropping a row onto itself is ignored, since removing and
                            // re-inserting it would change nothing.
                            if (oldIndex >= 0 && targetIndex >= 0 && oldIndex != targetIndex)
                            {
                                // 执行上下交换
                                items.RemoveAt(oldIndex);
                                // After RemoveAt the list is one shorter, so a target that was the
                                // last index is now past the end. For example, with [A,B,C,D],
                                // dragging A onto C removes A to give [B,C,D], then inserts at 2,
                                // giving [B,C,A,D].
                                if (targetIndex >= items.Count)
                                {
                                    items.Add(draggedItem);
                                }
                                else
                                {
                                    items.Insert(targetIndex, draggedItem);
                                }
                                // The moved row and its neighbours get new positions, so their
                                // serial numbers are reset.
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
        /// 重新排序索引
        /// </summary>
        private void ReindexSerialNumbers()
        {
            // SerialNumber is always the position plus one. For example, after the middle of three
            // rows is deleted, the two remaining rows become 1 and 2.
            for (int i = 0; i < FileObc.Count; i++)
            {
                FileObc[i].SerialNumber = i + 1;
            }
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void datagrid1_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // A drag starts on any mouse move while the left button is held, and it carries
                // the grid's SelectedItem rather than the row under the pointer.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    var item = (sender as DataGrid).SelectedItem;
                    // DoDragDrop blocks until the drop finishes. The item passed here is what the
                    // drop handler reads back with GetData.
                    DragDrop.DoDragDrop((DataGrid)sender, item, DragDropEffects.Move);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 另存为按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnpSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 旧文件名
                string originalPath = FileModel.FilePath;
                // The saved file stays in the original folder; only the name part can change, and
                // the extension is taken from the read-only extension box.
                string originalDirectory = Path.GetDirectoryName(originalPath);
                string newFileName = tbkReName.Text + tbkExtension.Text;
                string newPath = Path.Combine(originalDirectory, newFileName);
                // 检查原文件是否存在
                if (File.Exists(originalPath))
                {
                    // The file is renamed before it is rewritten. If a file with the new name
                    // already exists, File.Move throws, and the catch keeps the window open with
                    // its edits.
                    File.Move(originalPath, newPath);
                }
                // 写入内容
                using (StreamWriter writer = new StreamWriter(newPath, false, Encoding.UTF8)
                {
                    AutoFlush = true
                })
                {
                    foreach (var item in FileObc)
                    {
                        // Only Content is written, one row per line, so Content is the form the
                        // file stores and reloads.
                        writer.WriteLine(item.Content);
                    }
                }
                // 创建新的 FileModel 对象
                _2MouseRecordingFileModel tempFile = new _2MouseRecordingFileModel()
                {
                    FilePath = newPath,
                    FileName = Path.GetFileName(newPath),
                    HaseCodes = FileHelpBase.GetFileHash(newPath),
                    SerialNumber = FileModel.SerialNumber,
                };
                // The hash is taken after writing, so it matches the new contents. SaveChange
                // fires only after the rename and the write both succeed.
                SaveChange?.Invoke(tempFile);
                this.Close();
            }
            catch (Exception err)
            {
                //保存失败时不关闭窗口，修改的数据还在，改好名称后可以再次保存
                WarningMessageWindow window = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "鼠标录制保存失败", $"鼠标录制没有保存，请检查名称后重试。{err.Message}");
                // The window stays open after this message, so the user can change the name and
                // save again.
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 清空列表
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty list returns at once without asking.
                if (FileObc?.Count <= 0) return;
                WarningMessageWindow window = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "确定要清空列表吗？", "确定要清空列表吗？");
                try
                {
                    // If setting the owner fails, the prompt still opens, just without an owner.
                    window.Owner = this;
                }
                catch
                {
                }
                window.OnConfirmChange += () =>
                {
                    // Nothing is left to renumber after Clear. CollectionChanged sets the count
                    // display to 0.
                    FileObc.Clear();
                };
                window.ShowDialog();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 删除按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var btn = sender as Button;
                if (btn != null)
                {
                    // The button's Uid holds the row's serial number as text. A non-numeric Uid
                    // makes int.Parse throw, which is swallowed.
                    var tempdel = FileObc.FirstOrDefault(w => w.SerialNumber == int.Parse(btn.Uid));
                    if (tempdel != null)
                    {
                        WarningMessageWindow window = new WarningMessageWindow(WarningMessageType.Prompt, "提示", "确定要删除该条鼠标录制吗?", "确定要删除该条鼠标录制吗?");
                        try
                        {
                            window.Owner = this;
                        }
                        catch
                        {
                        }
                        window.OnConfirmChange += () =>
                        {
                            FileObc.Remove(tempdel);
                            // Renumbering after removal keeps serial numbers equal to positions,
                            // so later Uid lookups still find the right row.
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
        /// 复制按钮单击
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var btn = sender as Button;
                if (btn != null)
                {
                    // The source row is found the same way as for delete, by its serial number.
                    var copySource = FileObc.Where(w => w.SerialNumber == int.Parse(btn.Uid)).FirstOrDefault();
                    if (copySource != null)
                    {
                        // 找到该条目的索引
                        int tempindex = FileObc.IndexOf(copySource);
                        // The copy takes Action, Content and Values from the source row; its
                        // serial number is set by the renumbering below.
                        var tempModel = new _2MouseRecordingDetailedModel {
                            Action = copySource.Action, Content = copySource.Content, Values = copySource.Values,
                        };
                        if (tempindex >= FileObc.Count)
                        {
                            FileObc.Add(tempModel);
                        }
                        else
                        {
                            // The copy goes directly below its source. For example, copying row 2
                            // (index 1) of 4 inserts at index 2; after renumbering, the copy is
                            // row 3 and the list runs 1 to 5.
                            tempModel.SerialNumber = tempindex + 1;
                            FileObc.Insert(tempindex + 1, tempModel);
                        }
                        ReindexSerialNumbers();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 回放
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnpLayBack_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 重命名
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void btnReName_Click(object sender, RoutedEventArgs e)
        {
            // Selecting all the text lets typing replace the old name. The new name is used only
            // when the file is saved.
            this.tbkReName.IsEnabled = true;
            this.tbkReName.Focus();
            this.tbkReName.SelectAll();
        }

        /// <summary>
        /// 文本框丢失焦点
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void tbkReName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box makes it read-only again until rename is clicked.
            this.tbkReName.IsEnabled = false;
        }

        /// <summary>
        /// 运行列表
        /// </summary>
        /// <param name="sender">事件本身</param>
        /// <param name="e">事件参数</param>
        private void BtnpRun_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Rows are replayed in list order by passing each Content to
                // MouseRecorderHelpBase.ReplayMouseScriptText. An exception in any row stops the
                // rest without a message.
                foreach (var item in FileObc)
                {
                    MouseRecorderHelpBase.ReplayMouseScriptText(item.Content);
                }
            }
            catch
            {
            }
        }

        #endregion 触发事件处理--触发器
    }
}
