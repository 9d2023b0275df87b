/*
 * Code-behind for the kiosk browser control. Once loaded, it takes its view model from the
 * DataContext and forwards the owning window's Closing event to that view model's
 * OnMainWindowClosing handler.
 */
using WelneZa.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace WelneZa.Components {
  public partial class KioskBrowser : UserControl {
    private KioskBrowserViewModel _viewModel;

    public KioskBrowser() {
      InitializeComponent();
      Loaded += KioskBrowserLoaded;
    }

    private void KioskBrowserLoaded(object sender, RoutedEventArgs e) {
      _viewModel = DataContext as KioskBrowserViewModel;
      Window.GetWindow(this).Closing -= MainWindowClosing;
      Window.GetWindow(this).Closing += MainWindowClosing;
    }

    private void MainWindowClosing(object sender, System.ComponentModel.CancelEventArgs e) {
      _viewModel.OnMainWindowClosing(sender, e);
    }
  }
}
