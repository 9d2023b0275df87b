using System.Windows.Controls;

namespace WelneZa.Views;

/// <summary>
///     Interaction logic for InfoView.xaml
/// </summary>
public partial class InfoView : UserControl
{
    public InfoView()
    {
        // Builds the labels declared in InfoView.xaml; it must run before they are used.
        InitializeComponent();
    }
}
