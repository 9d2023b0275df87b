using System.Windows;

namespace WelneZa
{
    /// <summary>
    /// The program's one window; its view model is MainViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
