using System.Windows;
using System.Windows.Input;

namespace WelneZa.Controls
{
	/// <summary>
	/// Runs the bound command on KeyDown and passes the key event args as the command parameter.
	/// </summary>
	public class KeyDownBindable
	{
		public static void SetCommand(DependencyObject d, ICommand value)
		{
			d.SetValue(CommandProperty, value);
		}

		public static readonly DependencyProperty CommandProperty =
			DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(KeyDownBindable), new PropertyMetadata(null, OnChanged));

		static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UIElement uiElement)
			{
				// A handler is added on every change of Command and none is removed; each captures
				// the value from that change.
				uiElement.KeyDown += (s, args) =>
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
