/*
 * Attached property IsPlacement that keeps a Popup positioned while its host window moves or
 * resizes. When the property becomes true on an element inside a Window, handlers on the window's
 * LocationChanged and SizeChanged events call Popup's non-public UpdatePosition on that element
 * through reflection. Without this, the popup does not follow the window by itself. Failures are
 * written to the log tracked by BundleActivator, so BundleActivator.Start must have run first.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using UIShell.OSGi;
using MineTec.LogPlugin.IServer;
using System.Reflection;

namespace MineTec.ShellPlugin.Helper
{
    public class PopupLocationHelper : DependencyObject
    {
        /// <summary>
        /// The default is false, so setting false on an element that never had the property set
        /// does not raise the callback.
        /// </summary>
        public static readonly DependencyProperty IsPlacementProperty =
                        DependencyProperty.RegisterAttached("IsPlacement", typeof(bool), typeof(PopupLocationHelper),
                        new PropertyMetadata(false, OnIsPlacementChanged));

        public static bool GetIsPlacement(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsPlacementProperty);
        }

        public static void SetIsPlacement(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPlacementProperty, value);
        }

        /// <summary>
        /// This runs only when the value changes. If the element is not yet inside a Window (the
        /// property set in markup), it runs again once the element is loaded. A false value hooks
        /// nothing.
        /// </summary>
        static void OnIsPlacementChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = obj as UIElement;
            if (element != null)
            {
                Window win = null;
                try
                {
                    win = Window.GetWindow(element);
                    FrameworkElement fe = element as FrameworkElement;
                    if (win == null && fe != null)
                    {
                        RoutedEventHandler loaded = null;
                        // The handler removes itself before re-running the callback, so it fires
                        // once. The original event args are reused, so NewValue is still the value
                        // from the first change.
                        loaded = (sender, args) => { fe.Loaded -= loaded; OnIsPlacementChanged(obj, e); };
                        fe.Loaded += loaded;
                    }
                    if (win != null && e.NewValue != null)
                    {
                        bool isplacement = false;
                        // NewValue is parsed from its string form; a boxed true gives "True", and
                        // anything that fails to parse leaves isplacement false.
                        bool.TryParse(e.NewValue.ToString(), out isplacement);
                        if (isplacement)
                        {
                            //监听位置改变
                            win.LocationChanged += (sender, args) =>
                            {
                                //重新设置Popu位置
                                MethodInfo mi = typeof(Popup).GetMethod("UpdatePosition", BindingFlags.Instance | BindingFlags.NonPublic);
                                if (mi != null)
                                {
                                    // Invoke uses element as the instance, so the attached element
                                    // must be a Popup. These handlers run later, outside the
                                    // surrounding try.
                                    mi.Invoke(element, null);

                                }
                                else BundleActivator.ILog.DefaultOrFirstService.SaveAs(typeof(PopupLocationHelper), "OnIsPlacementChanged-LocationChanged未找到需要反映射的方法错误！！！！行：50", null);
                            };

                            //监听尺寸改变
                            win.SizeChanged += (sender, args) =>
                            {
                                //重新设置Popu位置
                                MethodInfo mi = typeof(Popup).GetMethod("UpdatePosition", BindingFlags.Instance | BindingFlags.NonPublic);
                                if (mi != null)
                                {
                                    mi.Invoke(element, null);
                                }
                                else BundleActivator.ILog.DefaultOrFirstService.SaveAs(typeof(PopupLocationHelper), "OnIsPlacementChanged-SizeChange，未找到需要反映射的方法。错误 ！！！ 行：58", null);
                            };
                        }
                    }
                }
                catch (Exception ee)
                {
                    // Any exception while finding the window or hooking the events is logged with
                    // its message and not rethrown.
                    BundleActivator.ILog.DefaultOrFirstService.SaveAs(typeof(PopupLocationHelper), "行：61，控件出错！错误信息：" + ee.Message, null);
                }
            }
        }
    }
}
