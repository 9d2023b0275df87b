/*
 * Attached property that runs an ICommand on KeyDown, passing the KeyEventArgs as the parameter.
 */
using System.Windows;
using System.Windows.Input;

namespace WelneZa.Controls
{
    public class KeyDownBindable
    {
        public static readonly DependencyProperty CommandProperty =
        DependencyProperty.RegisterAttached(
            "Command", typeof(ICommand), typeof(KeyDownBindable),
            new PropertyMetadata(null, OnChanged));

        public static void SetCommand(DependencyObject d, ICommand value)
        {
            d.SetValue(CommandProperty, value);
        }

        /// <summary>
        /// The element keeps one handler, which runs the command bound now; a value that is not a
        /// command, such as null, makes it do nothing.
        /// </summary>
        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement ele)
            {
                ele.KeyDown -= OnKeyDown;
                ele.KeyDown += OnKeyDown;
            }
        }

        private static void OnKeyDown(object s, KeyEventArgs args)
        {
            if (((UIElement)s).GetValue(CommandProperty) is ICommand command && command.CanExecute(args))
            {
                command.Execute(args);
            }
        }
    }
}
