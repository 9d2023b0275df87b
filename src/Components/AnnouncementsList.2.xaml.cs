using System.Windows;
using System.Windows.Controls;

namespace WelneZa.Components
{
    /// <summary>
    /// Interaction logic for AnnouncementsList.xaml
    /// </summary>
    public partial class AnnouncementsList : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML.
        /// </summary>
        public AnnouncementsList()
        {
            InitializeComponent();
        }
    }
}
