/*
 * Attached property that moves keyboard focus to an element when a binding sets it to true.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace WelneZa.Controls
{
    public class FocusBindable
    {
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusBindable), new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        public static bool GetIsFocused(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// Only a change to true acts; focus is queued at Background priority so it runs after
        /// pending layout and rendering. Setting true again without false in between raises no
        /// change and does nothing, and a non-UIElement throws on the cast.
        /// </summary>
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uiElement = (UIElement)d;
            if ((bool)e.NewValue)
            {
                if (uiElement.Dispatcher != null)
                {
                    uiElement.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        uiElement.Focus();
                    }));
                }
            }
        }
    }
}
