/*
 * Lowers the stored article zoom by 0.1 per execution. It is enabled only while the view model's
 * zoom is above 0.5 and a body is shown, and it re-raises CanExecuteChanged when WebBrowserBody
 * changes.
 */
using WelneZa.Stores;
using WelneZa.ViewModels;
using System.ComponentModel;

namespace WelneZa.Commands {
  internal class FontSizeDownCommand : CommandBase {
    private readonly ArticleBrowserViewModel _articleBrowserViewModel;
    private readonly SettingsStore _settingsStore;
    private const double fontSizeMin = 0.5;
    private const double fontSizeStep = 0.1;

    public FontSizeDownCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore) {
      _articleBrowserViewModel = articleBrowserViewModel;
      _settingsStore = settingsStore;
      _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
    }

    /// <summary>
    /// Reads WebBrowserZoom on the view model, while Execute changes ArticleZoom in the settings
    /// store. At 0.6 one more step is allowed; at 0.5 it is refused.
    /// </summary>
    public override bool CanExecute(object parameter) {
      return _articleBrowserViewModel.WebBrowserZoom > fontSizeMin &&
        !string.IsNullOrEmpty(_articleBrowserViewModel.WebBrowserBody) &&
        base.CanExecute(parameter);
    }

    public override void Execute(object parameter) {
      _settingsStore.ArticleZoom = Math.Round(_settingsStore.ArticleZoom - fontSizeStep, 1);
    }

    private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName == nameof(ArticleBrowserViewModel.WebBrowserBody)) {
        OnCanExecuteChanged();
      }
    }
  }
}
