using System.Windows.Controls;

namespace WelneZa.Views;

/// <summary>
///     Interaction logic for ShortcutsView.xaml
/// </summary>
public partial class ShortcutsView : UserControl
{
    public ShortcutsView()
    {
        // Builds the shortcut labels declared in ShortcutsView.xaml before anything reads them.
        InitializeComponent();
    }
}
