using System.Windows.Controls;

namespace WelneZa.Components
{
    public partial class ProgressDialog : UserControl
    {
        /// <summary>
        /// Loads the markup, including the percentage text block.
        /// </summary>
        public ProgressDialog()
        {
            InitializeComponent();
        }
    }
}
