using System.Windows.Controls;

namespace WelneZa.Views;

/// <summary>
///     Interaction logic for ReadSettingsView.xaml
/// </summary>
public partial class ReadSettingsView : UserControl
{
    public ReadSettingsView()
    {
        // Builds the layout from ReadSettingsView.xaml; the view has no other code.
        InitializeComponent();
    }
}
