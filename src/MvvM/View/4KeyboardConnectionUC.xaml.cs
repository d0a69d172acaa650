using MouseComboDevice360King.MvvM.VM;
using MouseComboDevice360King.StaticForm;
using MouseComboDevice360King.UC;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MouseComboDevice360King.MvvM.View
{
    /// <summary>
    /// 键盘组合
    /// </summary>
    public partial class _4KeyboardConnectionUC : UserControl
    {
        /// <summary>
        /// 悬浮窗
        /// </summary>
        private SuspensionWindow suspensionWindow;

        /// <summary>
        /// 键盘组合VM
        /// </summary>
        public _4KeyboardConnectionVM VM { get; set; }

        /// <summary>
        /// 鼠标类型
        /// </summary>
        public GlobalEnumHelpBase.MouseTypeEnum MouseType { get; set; }
        /// <summary>
        /// 是否录制中
        /// </summary>
        public bool IsRecording { get; set; }
        /// <summary>
        /// 次数
        /// </summary>
        public int ClicksCount { get; private set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime ClicksTime { get; private set; }
        /// <summary>
        /// 当前连点的线程，结束后又重新开始时旧线程据此退出
        /// </summary>
        private Thread RunThread;
        /// <summary>
        /// 默认数据是否加载完成
        /// </summary>
        private bool Is_Loaded;

        /// <summary>
        /// 构造函数
        /// </summary>
        public _4KeyboardConnectionUC()
        {
            InitializeComponent();
            this.VM = new _4KeyboardConnectionVM();
            this.DataContext = VM;

            VM.KeyboardsObc.CollectionChanged += KeyboardsObc_CollectionChanged;
            System.Windows.Input.InputMethod.SetIsInputMethodEnabled(tbx2, false);
            tbx2.PreviewTextInput += Tbx2_PreviewTextInput;
            listView.ItemsSource = VM.KeyboardsObc;

            this.Loaded += _4KeyboardConnectionUC_Loaded;
        }

        private void KeyboardsObc_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            nullDataMessage.Dispatcher.Invoke(() =>
            {
                if (VM.KeyboardsObc?.Count > 0)
                {
                    nullDataMessage.Visibility = Visibility.Collapsed;
                }
                else
                {
                    nullDataMessage.Visibility = Visibility.Visible;
                }
            });
        }

        /// <summary>
        /// 如果输入非数字不予录入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tbx2_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                Regex regex = new Regex(@"^[0-9]+$");
                e.Handled = !regex.IsMatch(e.Text);
            }
            catch { }
        }

        /// <summary>
        /// 加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _4KeyboardConnectionUC_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Is_Loaded)
            {
                this.MouseType = GlobalEnumHelpBase.MouseTypeEnum.Off;
                Is_Loaded = true;
                cmb1.ItemsSource = AssemblyInfoHelpBase.ListRunTypeArray;
                cmb1.SelectedIndex = 0;
            }

            btnStartConnectDotsKeyboard.Content = $"开始连点({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[5]})";
            btnEndConnectDotsKeyboard.Content = $"结束连点({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[5]})";
        }

        /// <summary>
        /// 按键执行的方式选择变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmb1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var kpv = cmb1.SelectedItem as GlobalComboBox;
            if (kpv != null)
            {
                VM.MumberOfRDType = (GlobalEnumHelpBase.NumberOfRDTypeEnum)kpv.Id;
                VM.ClicksCount = uint.Parse(kpv?.Note ?? "10");
                if (kpv.Id == 0)
                {
                    sp2.Visibility = Visibility.Hidden;
                }
                else
                {
                    sp2.Visibility = Visibility.Visible;
                    tbk1.Text = kpv.Id == 1 ? "次" : "秒";
                    VM.Tbx1Value = kpv.Note;
                }
            }
        }

        /// <summary>
        /// 值变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbx2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                switch (VM?.MumberOfRDType)
                {
                    case GlobalEnumHelpBase.NumberOfRDTypeEnum.ManuallyStop:
                        break;
                    case GlobalEnumHelpBase.NumberOfRDTypeEnum.MumberStop:
                        {
                            if (uint.TryParse(tbx2.Text ?? "1", out uint clicksCount))
                            {
                                VM.ClicksCount = clicksCount;
                            }
                        }
                        break;
                    case GlobalEnumHelpBase.NumberOfRDTypeEnum.TimeStop:
                        {
                            if (uint.TryParse(tbx2.Text ?? "5", out uint clicksTime))
                            {
                                VM.ClicksTime = clicksTime;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// 添加按键项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!MainWindow.Pub_Initialize.IsVIP())
                {
                    MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                    return;
                }
                _4KeyboardConnectionItemUC keyboardConnectionItemUC = new _4KeyboardConnectionItemUC();
                keyboardConnectionItemUC.MouseEnter += ItemUC_MouseEnter;
                keyboardConnectionItemUC.DelChange += ItemUC_DelChange;
                VM.KeyboardsObc.Add(keyboardConnectionItemUC);
                RecalculateCodes();
            }
            catch { }
        }

        #region ListView操作
        private void ItemUC_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                this.listView?.SelectedItems?.Clear();
            }
            catch (Exception ex)
            {
                LogHelpBase.LogException(ex, "error_log");
            }
        }

        /// <summary>
        /// 重新计算编码
        /// </summary>
        public void RecalculateCodes()
        {
            for (int i = 0; i < VM.KeyboardsObc.Count; i++)
            {
                VM.KeyboardsObc[i].VM.Codes = i + 1;
            }
        }

        private void ItemUC_DelChange(_4KeyboardConnectionItemVM obj)
        {
            try
            {
                var itemUC = VM.KeyboardsObc.FirstOrDefault(w => w.VM == obj);
                if (itemUC != null)
                {
                    VM.KeyboardsObc.Remove(itemUC);
                    RecalculateCodes();
                }
            }
            catch { }
        }

        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (VM.KeyboardsObc.Count <= 0) return;
                MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Visible;
                WarningMessageWindow warningMessage = new WarningMessageWindow(GlobalEnumHelpBase.WarningMessageType.Prompt, "提示", "确定要清空列表吗？", "确定要清空列表吗？");
                try
                {
                    warningMessage.Owner = MainWindow.Pub_Initialize;
                }
                catch { }
                warningMessage.OnConfirmChange += WarningMessage_OnConfirmChange;
                warningMessage.ShowDialog();
                MainWindow.Pub_Initialize.MaskinVis.Visibility = Visibility.Collapsed;
            }
            catch { }
        }
        private void WarningMessage_OnConfirmChange()
        {
            VM.KeyboardsObc?.Clear();
        }

        //用于查找拖动释放时的位置
        private System.Windows.Controls.ListViewItem GetListViewItemUnderMouse(System.Windows.Controls.ListView listView, Point position)
        {
            DependencyObject element = listView.InputHitTest(position) as DependencyObject;

            while (element != null && !(element is System.Windows.Controls.ListViewItem))
            {
                element = VisualTreeHelper.GetParent(element);
            }
            return element as System.Windows.Controls.ListViewItem;
        }
        private void listView_Drop(object sender, DragEventArgs e)
        {
            try
            {
                var data = e.Data.GetData(typeof(_4KeyboardConnectionItemUC)) as _4KeyboardConnectionItemUC;
                ListView listView = (sender as ListView);
                if (data != null && listView != null)
                {
                    var collection = listView.ItemsSource as System.Collections.ObjectModel.ObservableCollection<_4KeyboardConnectionItemUC>;
                    if (collection != null)
                    {
                        // 确定释放的位置
                        Point position = e.GetPosition(listView);
                        var targetItem = GetListViewItemUnderMouse(listView, position);
                        int targetIndex;
                        if (targetItem != null) //位置允许情况下
                        {
                            // 目标位置确定
                            targetIndex = listView.ItemContainerGenerator.IndexFromContainer(targetItem);
                        }
                        else //放在末尾
                        {
                            targetIndex = collection.Count;
                        }

                        var sourceIndex = collection.IndexOf(data);

                        //同级别的情况下移动才会生效
                        if (sourceIndex >= 0 && targetIndex >= 0 && sourceIndex != targetIndex)
                        {
                            collection.RemoveAt(sourceIndex);
                            if (targetIndex > collection.Count) //移动到末尾的情况下
                            {
                                targetIndex = collection.Count;
                            }
                            collection.Insert(targetIndex, data);

                            //更换完位置以后重写计算编码
                            RecalculateCodes();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelpBase.LogException(ex, "error_log");
            }
        }

        private void listView_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    //需要移动的行
                    var selectedItem = (sender as ListView).SelectedItem;
                    if (selectedItem != null) DragDrop.DoDragDrop((ListView)sender, selectedItem, DragDropEffects.Move);
                }
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// 开始键盘连点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStartConnectDotsKeyboard_Click(object sender, RoutedEventArgs e)
        {
            StartConnectDotsKeyboard();
        }
        /// <summary>
        /// 是否录制状态
        /// </summary>
        /// <returns></returns>
        private bool SetIsRecording()
        {
            try
            {
                if (!IsRecording) return false;
                if (VM.MumberOfRDType == GlobalEnumHelpBase.NumberOfRDTypeEnum.MumberStop)
                {
                    return (++ClicksCount) < VM.ClicksCount;
                }
                else
                {
                    if (VM.MumberOfRDType == GlobalEnumHelpBase.NumberOfRDTypeEnum.TimeStop)
                    {
                        var ss = (DateTime.Now - ClicksTime).TotalSeconds;
                        Console.WriteLine(ss);
                        // 检查是否达到时间限制
                        return ss <= VM.ClicksTime;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 开始键盘连点
        /// </summary>
        public void StartConnectDotsKeyboard()
        {

            try
            {
                if (AssemblyInfoHelpBase.IsKeyBoardRecording) return;

                if (!MainWindow.Pub_Initialize.IsVIP())
                {
                    MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                    return;
                }

                if (VM.KeyboardsObc.Count <= 0) return;
                if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                {
                    MainWindow.Pub_Initialize.WindowState = WindowState.Minimized;
                }
                listView.IsEnabled = false;
                sp1.IsEnabled = false;
                this.btnStartConnectDotsKeyboard.IsEnabled = false;
                this.btnEndConnectDotsKeyboard.IsEnabled = true;
                IsRecording = true;
                ClicksCount = 0;
                ClicksTime = DateTime.Now;
                AssemblyInfoHelpBase.IsKeyBoardRecording = true;
                suspensionWindow?.Close();
                suspensionWindow = new SuspensionWindow(AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[5].Key, 5, "结束连点");
                suspensionWindow.Show();
                (RunThread = new Thread(() =>
                {
                    this.MouseType = GlobalEnumHelpBase.MouseTypeEnum.On;
                    while (IsRecording)
                    {
                        if (!AssemblyInfoHelpBase.IsKeyBoardRecording) break;
                        _startConnectDotsKeyboard();
                        if (Thread.CurrentThread != RunThread) return;
                        if (!IsRecording) break;
                        IsRecording = SetIsRecording();
                        if (!IsRecording) break;
                    }
                    AssemblyInfoHelpBase.IsKeyBoardRecording = false;
                    MouseType = GlobalEnumHelpBase.MouseTypeEnum.Off;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        btnStartConnectDotsKeyboard.IsEnabled = true;
                        btnEndConnectDotsKeyboard.IsEnabled = false;
                        sp1.IsEnabled = true;
                        listView.IsEnabled = true;
                        suspensionWindow?.Close();
                        suspensionWindow = null;
                        if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                        {
                            MainWindow.Pub_Initialize.WindowState = WindowState.Normal;
                            FileHelpBase.BringToFront(MainWindow.Pub_Initialize);
                        }
                    });
                })
                { IsBackground = true }).Start();
            }
            catch { }
        }
        /// <summary>
        /// 键盘连点
        /// </summary>
        private void _startConnectDotsKeyboard()
        {
            try
            {
                foreach (var item in this.VM.KeyboardsObc)
                {
                    try
                    {
                        if (!AssemblyInfoHelpBase.IsKeyBoardRecording || Thread.CurrentThread != RunThread) break;
                        if (item.VM != null)
                        {
                            _4KeyboardConnectionItemVM itemVM = item.VM;
                            var kcs = itemVM.KeysCodesArray;
                            if (kcs == null || kcs?.Count <= 0) continue;
                            foreach (var kc in kcs)
                            {
                                try
                                {
                                    if (!AssemblyInfoHelpBase.IsKeyBoardRecording || Thread.CurrentThread != RunThread) break;
                                    KeyBoardHelpBase.SendKeyCombination(kc.Modifiers, kc.Key, itemVM.LongPressMSCode);
                                }
                                catch
                                {

                                }
                            }

                            Thread.Sleep((int)itemVM.SpaceMSCode);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// 结束点击
        /// </summary>
        public void EndConnectDotsKeyboard()
        {
            suspensionWindow?.Close();
            suspensionWindow = null;
            listView.IsEnabled = true;
            this.MouseType = GlobalEnumHelpBase.MouseTypeEnum.Off;
            AssemblyInfoHelpBase.IsKeyBoardRecording = false;
            IsRecording = false;
            sp1.IsEnabled = true;
            if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
            {
                MainWindow.Pub_Initialize.WindowState = WindowState.Normal;
                FileHelpBase.BringToFront(MainWindow.Pub_Initialize);
            }

            if (!MainWindow.Pub_Initialize.IsVIP())
            {
                MainWindow.Pub_Initialize.NoVIPWindowShow("我再想想");
                return;
            }
        }

        private void btnEndConnectDotsKeyboard_Click(object sender, RoutedEventArgs e)
        {
            EndConnectDotsKeyboard();
        }
    }
}
