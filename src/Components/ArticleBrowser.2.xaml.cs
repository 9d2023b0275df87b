using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelneZa.Components
{
    public partial class ArticleBrowser : UserControl
    {
        public ArticleBrowser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Font and zoom are reapplied after every load, since each navigation renders a fresh
        /// page.
        /// </summary>
        void WebBrowserArticle_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // DataContext is used late-bound, so a view model lacking these commands fails at
            // runtime, not at build.
            if (DataContext != null)
            {
                ((dynamic)DataContext).LoadArticleFontCommand.Execute(null);
                ((dynamic)DataContext).LoadArticleZoomCommand.Execute(null);
            }
        }

        /// <summary>
        /// Runs before the browser sees the key, so setting Handled here stops the page from acting
        /// on it.
        /// </summary>
        void WebBrowserArticle_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+N, P, F, L and O are swallowed only when Ctrl is the sole modifier; Ctrl+Shift
            // combinations pass through.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.N
                || Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.P
                || Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F
                || Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.L
                || Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.O)
            {
                e.Handled = true;
            }

            if (DataContext != null)
            {
                if (e.Key == Key.F12)
                {
                    ((dynamic)DataContext).OpenShortcutsCommand.Execute(null);
                }
                if (e.Key == Key.F7)
                {
                    ((dynamic)DataContext).SpeakArticleCommand.Execute(null);
                }
                // Alt-modified keys arrive in SystemKey, so this matches Alt+Right and Alt+Left.
                if (e.SystemKey == Key.Right)
                {
                    ((dynamic)DataContext).NextArticleCommand.Execute(null);
                }
                if (e.SystemKey == Key.Left)
                {
                    ((dynamic)DataContext).PreviousArticleCommand.Execute(null);
                }
            }

            // Every function key is swallowed after any command ran, keeping browser defaults from
            // firing.
            if (e.Key >= Key.F1 && e.Key <= Key.F24)
            {
                e.Handled = true;
            }
        }
    }
}
