/*
 * Defines a content control for a dimmed overlay. The static constructor ties it to a default
 * style keyed to its own type, and gives every instance a black background at 30% opacity unless
 * one is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WelneZa.Controls
{
    public class ModalDialog : ContentControl
    {
        /// <summary>
        /// Defaults to false and has no change callback; the class itself never reads it, so any
        /// showing or hiding is driven by the style that binds to it.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(
                "IsOpen",
                typeof(bool),
                typeof(ModalDialog),
                new PropertyMetadata(false));

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        static ModalDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ModalDialog),
                new FrameworkPropertyMetadata(typeof(ModalDialog)));

            BackgroundProperty.OverrideMetadata(
                typeof(ModalDialog),
                new FrameworkPropertyMetadata(CreateDefaultBackground()));
        }

        private static object CreateDefaultBackground() =>
            new SolidColorBrush(Colors.Black) { Opacity = 0.3 };
    }
}
