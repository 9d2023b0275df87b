using System.Windows.Controls;

namespace WelneZa.Views;

/// <summary>
///     The kiosk and the article browser side by side or stacked
/// </summary>
public partial class HomeView : UserControl
{
    public HomeView()
    {
        InitializeComponent();
    }
}
