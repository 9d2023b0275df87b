using System.Windows.Controls;

namespace WelneZa.Components
{
    public partial class ZoomInOut : UserControl
    {
        /// <summary>
        /// Loads the markup; this control has no code-behind logic.
        /// </summary>
        public ZoomInOut()
        {
            InitializeComponent();
        }
    }
}
