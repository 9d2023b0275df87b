/*
 * WPF user control code-behind whose constructor only builds the XAML-declared content.
 */
using System.Windows.Controls;

namespace WelneZa.Components
{
    public partial class Layout : UserControl
    {
        public Layout()
        {
            // Named XAML children stay null until this call creates them.
            InitializeComponent();
        }
    }
}
