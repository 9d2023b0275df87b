using WelneZa.ViewModels;
using System.Windows.Input;

namespace WelneZa.Commands.Article
{
    /// <summary>
    /// Handles key down events for the web browser in the article viewer.
    /// Function keys and the Ctrl+N, Ctrl+P, Ctrl+F, Ctrl+L, Ctrl+O and Ctrl+R
    /// keystrokes are marked as handled so they do not reach the built-in
    /// WebView2 behaviors, which could compromise the catalog kiosk environment.
    /// </summary>
    public class WebBrowserKeyDownCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;

        public WebBrowserKeyDownCommand(ArticleBrowserViewModel articleBrowserViewModel)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
        }
        public override void Execute(object? parameter)
        {
            if (parameter is not KeyEventArgs e)
            {
                return;
            }

            // The dispatch chain and the Handled check below are independent, so F1, F7 and F12
            // both run their action and are swallowed.
            if (e.Key == Key.F1)
            {
                // Handle F1 key press
                _articleBrowserViewModel.OpenAboutCommand.Execute(null);
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F7)
            {
                // Handle Ctrl+F7 key press
                if (_articleBrowserViewModel.ResetArticleCommand.CanExecute(null))
                {
                    _articleBrowserViewModel.ResetArticleCommand.Execute(null);
                }
            }
            else if (e.Key == Key.F7)
            {
                // Handle F7 key press
                if (_articleBrowserViewModel.SpeakArticleCommand.CanExecute(null))
                {
                    _articleBrowserViewModel.SpeakArticleCommand.Execute(null);
                }
            }
            else if (e.Key == Key.F12)
            {
                // Handle F12 key press
                _articleBrowserViewModel.OpenShortcutsCommand.Execute(null);
            }
            else if (e.SystemKey == Key.Right)
            {
                // Handle Alt+Right key press
                if (_articleBrowserViewModel.NextArticleCommand.CanExecute(null))
                {
                    _articleBrowserViewModel.NextArticleCommand.Execute(null);
                }
            }
            else if (e.SystemKey == Key.Left)
            {
                // Handle Alt+Left key press
                if (_articleBrowserViewModel.PreviousArticleCommand.CanExecute(null))
                {
                    _articleBrowserViewModel.PreviousArticleCommand.Execute(null);
                }
            }
            // Modifiers must equal Control exactly, so Ctrl+Shift+N or Ctrl+Alt+P still pass
            // through. The F1 to F24 range blocks every function key, including ones without a
            // handler above, while other keys such as Alt+Left are left unhandled.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.N ||
                Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.P ||
                Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F ||
                Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.L ||
                Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.O ||
                Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.R ||
                e.Key >= Key.F1 && e.Key <= Key.F24)
            {
                // Set Handled to true to prevent the event from propagating further
                e.Handled = true;
            }
        }
    }
}
