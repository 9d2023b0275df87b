using System.Windows.Controls;

namespace WelneZa.Components
{
    public partial class MenuBar : UserControl
    {
        /// <summary>
        /// Loads the markup; this control has no code-behind logic.
        /// </summary>
        public MenuBar()
        {
            InitializeComponent();
        }
    }
}
