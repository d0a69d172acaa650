/*
 * Shows a coupon window that counts down five minutes on a one-second timer, showing the remaining
 * time in run5, and closes itself when the time runs out. Loading the window starts the timer, and
 * each use button raises DouponChange with a minute count before setting DialogResult.
 */
using System;
using System.Windows;
using System.Timers;

namespace MouseComboDevice360King.StaticForm
{
    /// <summary>
    /// LedCouponWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LedCouponWindow : Window
    {
        /// <summary>
        /// Remaining time, lowered by one second per tick.
        /// </summary>
        TimeSpan timeSpan = new TimeSpan(0, 5, 0);

        public Timer timer { get; set; }

        public LedCouponWindow()
        {
            InitializeComponent();

            this.Loaded += LedCouponWindow_Loaded;
            timer = new Timer(1000);
            timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed off the UI thread, so the display update goes through
        /// the Dispatcher; the first tick shows 00:04:59.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (timeSpan.TotalSeconds > 0)
            {
                timeSpan = timeSpan.Subtract(TimeSpan.FromSeconds(1));
                run5.Dispatcher.BeginInvoke(new Action(delegate
                {
                    run5.Text = timeSpan.ToString();
                }));
            }
            else
            {
                // At zero the timer is stopped and disposed, and closing is marshalled to the UI
                // thread.
                timer.Stop();
                timer.Dispose();

                this.Dispatcher.BeginInvoke(new Action(this.Close));
            }
        }

        private void LedCouponWindow_Closed(object sender, EventArgs e)
        {
            timer.Stop();
        }

        private void LedCouponWindow_Loaded(object sender, RoutedEventArgs e)
        {
            timer.Start();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // 使用5分钟优惠券
        public event Action<double> DouponChange;
        private void btnUse1_Click(object sender, RoutedEventArgs e)
        {
            if (DouponChange != null)
            {
                DouponChange(5);
            }

            // Setting DialogResult closes a window opened with ShowDialog.
            this.DialogResult = true;
        }

        // 使用10分钟优惠券
        private void btnUse2_Click(object sender, RoutedEventArgs e)
        {
            if (DouponChange != null)
            {
                DouponChange(10);
            }

            this.DialogResult = true;
        }
    }
}
