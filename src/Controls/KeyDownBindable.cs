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
        /// Each change subscribes a new handler that uses the value from that change; a value that
        /// is not a command, such as null, makes that handler do nothing.
        /// </summary>
        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement ele)
            {
                ele.KeyDown += (s, args) =>
                {
                    if (e.NewValue is ICommand command && command.CanExecute(args))
                    {
                        command.Execute(args);
                    }
                };
            }
        }
    }
}
