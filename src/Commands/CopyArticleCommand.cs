/*
 * Copies the current article's raw body to the clipboard and confirms with a message box. The
 * command is available while WebBrowserBody is non-empty, and this is refreshed whenever that
 * property changes.
 */
using WelneZa.Resources;
using WelneZa.ViewModels;
using System.ComponentModel;
using System.Net;
using System.Windows;

namespace WelneZa.Commands
{
    public class CopyArticleCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;

        public CopyArticleCommand(ArticleBrowserViewModel articleBrowserViewModel)
        {
            _articleBrowserViewModel = articleBrowserViewModel;

            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            // The check reads WebBrowserBody, while Execute copies WebBrowserBodyRaw. Only a
            // change notice for WebBrowserBody refreshes the enabled state.
            return !string.IsNullOrEmpty(_articleBrowserViewModel.WebBrowserBody) && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            Clipboard.SetText(WebUtility.HtmlDecode(_articleBrowserViewModel.WebBrowserBodyRaw));
            MessageBox.Show(LocalizedStrings.Instance["SuccessCopyArticle"], LocalizedStrings.Instance["MessageBoxTitleSuccess"]);
        }

        private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(ArticleBrowserViewModel.WebBrowserBody)))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
