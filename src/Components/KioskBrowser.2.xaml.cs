namespace WelneZa.Components
{
    using Extensions;
    using Localization;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using ViewModels;

    /// <summary>
    /// Interaction logic for KioskBrowser.xaml
    /// </summary>
    [SuppressMessage("Style", "IDE0042:Deconstruct variable declaration", Justification = "<Pending>")]
    public partial class KioskBrowser : UserControl
    {
        private KioskBrowserViewModel _viewModel;
        public KioskBrowser()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(KioskBrowserLoaded);
        }

        private void KioskBrowserLoaded(object sender, RoutedEventArgs e)
        {
            // DataContext is only available after load, so the view model is read here; if it is
            // not a KioskBrowserViewModel this stays null and the closing handler will fail.
            _viewModel = DataContext as KioskBrowserViewModel;
            // Subscribes on every Loaded, so reloading the control adds another Closing handler.
            Window.GetWindow(this).Closing += new CancelEventHandler(MainWindowClosing);
        }

        private void MainWindowClosing(object sender, CancelEventArgs e)
        {
            // Passes the CancelEventArgs through, so the view model can cancel the window close.
            _viewModel.OnMainWindowClosing(sender, e);
        }
    }
}
