using MouseComboDevice360King.MvvM.VM;
using MouseComboDevice360King.StaticForm;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MouseComboDevice360King.MvvM.View
{
    /// <summary>
    /// 鼠标连点
    /// </summary>
    public partial class _1MouseClickUC : UserControl
    {
        /// <summary>
        /// 鼠标连点VM
        /// </summary>
        public _1MouseClickVM VM { get; set; }

        /// <summary>
        /// 悬浮窗
        /// </summary>
        private SuspensionWindow suspensionWindow;

        /// <summary>
        /// 本次连点的停止信号，null为未在连点
        /// </summary>
        private ManualResetEvent StopEvent;

        /// <summary>
        /// 默认数据是否加载完成
        /// </summary>
        private bool Is_Loaded;

        /// <summary>
        /// 构造函数
        /// </summary>
        public _1MouseClickUC()
        {
            InitializeComponent();
            this.VM = new _1MouseClickVM();
            // 禁用输入法
            InputMethod.SetIsInputMethodEnabled(tbx2, false);
            InputMethod.SetIsInputMethodEnabled(tbx3, false);
            tbx2.PreviewTextInput += Tbx_PreviewTextInput;
            tbx3.PreviewTextInput += Tbx_PreviewTextInput;
            this.Loaded += _1MouseClickUC_Loaded;
        }

        //限制只能输入数字
        private void Tbx_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                Regex regex = new Regex("^[0-9]+$");
                e.Handled = !regex.IsMatch(e.Text);
            }
            catch
            {

            }
        }

        private void _1MouseClickUC_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Is_Loaded)
            {
                Is_Loaded = true;
                cmb1.ItemsSource = AssemblyInfoHelpBase.ListMouseButtonArray;
                cmb1.SelectedIndex = 0;
                cmb2.ItemsSource = AssemblyInfoHelpBase.ListClickIntervalArray;
                cmb2.SelectedIndex = 0;
                cmb3.ItemsSource = AssemblyInfoHelpBase.ListStopTypeArray;
                cmb3.SelectedIndex = 0;
            }

            btnStartMouse.Content = $"开始连点({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[0]})";
            btnStopMouse.Content = $"结束连点({AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[0]})";
        }

        /// <summary>
        /// 点击间隔选择变更，自定间隔时显示输入框
        /// </summary>
        private void cmb2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GlobalComboBox temp = cmb2.SelectedItem as GlobalComboBox;
            if (temp != null)
            {
                sp2.Visibility = temp.Id == 2 ? Visibility.Visible : Visibility.Hidden;
                tbx2.Text = temp.Note;
            }
        }

        /// <summary>
        /// 停止方式选择变更
        /// </summary>
        private void cmb3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GlobalComboBox temp = cmb3.SelectedItem as GlobalComboBox;
            if (temp != null)
            {
                if (temp.Id == 0)
                {
                    sp3.Visibility = Visibility.Hidden;
                }
                else
                {
                    sp3.Visibility = Visibility.Visible;
                    tbk3.Text = temp.Id == 1 ? "次" : "秒";
                    tbx3.Text = temp.Note;
                }
            }
        }

        //开始/结束连点
        private void btnMouse_Click(object sender, RoutedEventArgs e)
        {
            StartOrStopClick();
        }

        /// <summary>
        /// 鼠标连点的开始/结束
        /// </summary>
        public void StartOrStopClick()
        {
            try
            {
                if (StopEvent != null)
                {
                    StopClick();
                    return;
                }

                if (!MainWindow.Pub_Initialize.IsVIP())
                {
                    try
                    {
                        var tempConfig = AssemblyInfoHelpBase.FreeTimesConfig.GetFreeTimesData();
                        if (tempConfig == null || tempConfig.ClickTheMouse >= 1)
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

                //列表的Id：左键0，右键1，中键2
                int buttonId = (cmb1.SelectedItem as GlobalComboBox).Id;
                var mouseButton = buttonId == 1 ? GlobalEnumHelpBase.MouseButtonTypeEnum.Right
                    : buttonId == 2 ? GlobalEnumHelpBase.MouseButtonTypeEnum.Middle : GlobalEnumHelpBase.MouseButtonTypeEnum.Left;
                GlobalComboBox interval = cmb2.SelectedItem as GlobalComboBox;
                int ms = (int)(interval.Id == 2 && uint.TryParse(tbx2.Text, out uint val1) ? val1 : uint.Parse(interval.Note));
                VM.MumberOfRDType = (GlobalEnumHelpBase.NumberOfRDTypeEnum)cmb3.SelectedIndex;
                VM.ClicksCount = VM.ClicksTime = uint.TryParse(tbx3.Text, out uint val2) ? val2 : uint.Parse((cmb3.SelectedItem as GlobalComboBox).Note);

                if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                {
                    MainWindow.Pub_Initialize.WindowState = WindowState.Minimized;
                }
                sp1.IsEnabled = false;
                btnStartMouse.IsEnabled = false;
                btnStopMouse.IsEnabled = true;
                suspensionWindow?.Close();
                suspensionWindow = new SuspensionWindow(AssemblyInfoHelpBase.HelpBase.Hotkeys.KeyArray[0].Key, 0, "结束连点");
                suspensionWindow.Show();

                var stopEvent = new ManualResetEvent(false);
                StopEvent = stopEvent;
                new Thread(() =>
                {
                    try
                    {
                        uint clicks = 0;
                        DateTime startTime = DateTime.Now;
                        do
                        {
                            MouseScriptHelpBase.MouseButton(mouseButton, true);
                            MouseScriptHelpBase.MouseButton(mouseButton, false);
                        }
                        while (VM.IsContinue(++clicks, (DateTime.Now - startTime).TotalSeconds) && !stopEvent.WaitOne(ms));
                    }
                    catch
                    {
                    }
                    //按次数/时长结束时由此停止，手动结束时StopEvent已不是本次的
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (StopEvent == stopEvent)
                        {
                            StopClick();
                        }
                    }));
                })
                { IsBackground = true }.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 结束连点
        /// </summary>
        private void StopClick()
        {
            try
            {
                StopEvent.Set();
                StopEvent = null;
                suspensionWindow?.Close();
                suspensionWindow = null;
                sp1.IsEnabled = true;
                btnStartMouse.IsEnabled = true;
                btnStopMouse.IsEnabled = false;
                if (AssemblyInfoHelpBase.HelpBase.Hotkeys.IsHiddenWindow >= 1)
                {
                    MainWindow.Pub_Initialize.WindowState = WindowState.Normal;
                    FileHelpBase.BringToFront(MainWindow.Pub_Initialize);
                }

                if (!MainWindow.Pub_Initialize.IsVIP())
                {
                    try
                    {
                        var tempConfig = AssemblyInfoHelpBase.FreeTimesConfig.GetDefaultData();
                        tempConfig.ClickTheMouse++;
                        AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesData(tempConfig);
                    }
                    catch (Exception ex)
                    {
                        AssemblyInfoHelpBase.FreeTimesConfig.SetFreeTimesDataError();
                        LogHelpBase.LogException(ex, "error_log");
                    }
                }
            }
            catch
            {
            }
        }
    }
}
