using Microsoft.Win32;
using MouseComboDevice360King.MvvM.View;
using Newtonsoft.Json;
using System;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace MouseComboDevice360King
{
    public class AnimationHelpBase
    {
        public static void ShowAutoHideTextBlock(TextBlock textBlock, double secondsVisible = 3)
        {
            if (textBlock == null) return;

            // 先显示文本
            textBlock.Visibility = Visibility.Visible;

            // 淡入动画（0.3秒）
            var fadeIn = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(300)));
            textBlock.BeginAnimation(TextBlock.OpacityProperty, fadeIn);

            // 定时淡出
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(secondsVisible);
            // 记下最新的定时器，之前调用留下的定时器不再隐藏文本
            textBlock.Tag = timer;
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                if (textBlock.Tag != timer) return;
                var fadeOut = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromMilliseconds(300)));

                // 淡出完成后隐藏
                fadeOut.Completed += (s2, e2) =>
                {
                    if (textBlock.Tag == timer) textBlock.Visibility = Visibility.Collapsed;
                };

                textBlock.BeginAnimation(TextBlock.OpacityProperty, fadeOut);
            };
            timer.Start();
        }
    }
}
