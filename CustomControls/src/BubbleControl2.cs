/*
 * Shows a text bubble that hides itself three seconds after the most recent call to
 * ShowBubbleText. The timer's tick stops the timer and collapses the control. Each show stops and
 * restarts the timer, so new text arriving within three seconds keeps the bubble visible until
 * three seconds after the newest text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CustomControls
{
    /// <summary>
    /// 气泡提示控件：显示一段提示文字，数秒后自动隐藏
    /// </summary>
    public class BubbleControl2 : ContentControl
    {
        /// <summary>
        /// 隐藏计时器
        /// </summary>
        private readonly DispatcherTimer mHideTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };

        static BubbleControl2()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BubbleControl2), new FrameworkPropertyMetadata(typeof(BubbleControl2)));
        }

        public BubbleControl2()
        {
            Visibility = Visibility.Collapsed;
            // Clicks pass through the bubble to whatever lies beneath it.
            IsHitTestVisible = false;
            mHideTimer.Tick += (s, e) =>
            {
                mHideTimer.Stop();
                Visibility = Visibility.Collapsed;
            };
        }

        /// <summary>
        /// 显示气泡文字
        /// </summary>
        /// <param name="text">提示文字</param>
        public void ShowBubbleText(string text)
        {
            Content = text;
            Visibility = Visibility.Visible;
            mHideTimer.Stop();
            mHideTimer.Start();
        }
    }
}
