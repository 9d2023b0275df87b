using System;
using System.Windows;
using System.Windows.Threading;

namespace WelneZa.Controls;

/// <summary>
/// Moves keyboard focus to the element this is attached to.
/// </summary>
public class FocusBindable
{
    public static readonly DependencyProperty IsFocusedProperty =
        DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusBindable),
                                            new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

    public static bool GetIsFocused(DependencyObject dependencyObject)
    {
        return (bool) dependencyObject.GetValue(IsFocusedProperty);
    }

    public static void SetIsFocused(DependencyObject dependencyObject, bool value)
    {
        dependencyObject.SetValue(IsFocusedProperty, value);
    }

    private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var fe = (UIElement) d;
        // Only a change to true acts, so refocusing needs false first.
        if ((bool) e.NewValue && fe.Dispatcher != null)
        {
            // Background priority runs Focus after pending layout work.
            fe.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                      new Action(() => { fe.Focus(); }));
        }
    }
}
