using System.Windows.Controls;

namespace WelneZa.Views;

/// <summary>
///     Interaction logic for VoiceSettingsView.xaml
/// </summary>
public partial class VoiceSettingsView : UserControl
{
    public VoiceSettingsView()
    {
        // Builds the voice label and the rate and volume sliders from the XAML.
        InitializeComponent();
    }
}
