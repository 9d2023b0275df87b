using System.ComponentModel;
using System.Windows;
using WelneZa.Resources;
using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Copies the article's raw body to the clipboard. It is enabled only while the rendered body is
/// non-empty.
/// </summary>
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
        return !string.IsNullOrEmpty(_articleBrowserViewModel.WebBrowserBody) && base.CanExecute(parameter);
    }

    public override void Execute(object parameter)
    {
        // Copies the raw body rather than the rendered WebBrowserBody, even though CanExecute
        // tests the rendered one.
        Clipboard.SetText(_articleBrowserViewModel.WebBrowserBodyRaw);

        MessageBox.Show(LocalizedStrings.Instance["SuccessCopyArticle"],
            LocalizedStrings.Instance["MessageBoxTitleSuccess"]);
    }

    private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only a change to WebBrowserBody can flip CanExecute, so other property changes are
        // ignored.
        if (e.PropertyName == nameof(ArticleBrowserViewModel.WebBrowserBody))
        {
            OnCanExecuteChanged();
        }
    }
}
