/*
 * Copies the password typed into the login control's PasswordBox onto its DataContext, since
 * PasswordBox.Password cannot be data-bound.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelneZa.Views;

/// <summary>
///     Interaction logic for LoginView.xaml
/// </summary>
public partial class LoginView : UserControl
{
    public LoginView()
    {
        InitializeComponent();
    }

    private void OnPasswordChanged(object sender, RoutedEventArgs e)
    {
        // Set via dynamic, so the DataContext must expose a writable Password property or this
        // throws at runtime.
        if (DataContext != null) {
            ((dynamic)DataContext).Password = ((PasswordBox)sender).Password;
        }
    }
}
