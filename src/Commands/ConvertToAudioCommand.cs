/*
 * Starts the article-to-audio service after making sure an output folder is set. It is enabled
 * only while an article is selected and re-raises CanExecuteChanged whenever SelectedArticle
 * changes.
 */
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.ViewModels;
using System.ComponentModel;

namespace WelneZa.Commands {
  public class ConvertToAudioCommand : CommandBase {
    private readonly ArticleBrowserViewModel _articleBrowserViewModel;
    private readonly SettingsStore _settingsStore;
    private readonly IDisplayForegroundService _audioService;

    public ConvertToAudioCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore, IDisplayForegroundService audioService) {
      _articleBrowserViewModel = articleBrowserViewModel;
      _settingsStore = settingsStore;
      _audioService = audioService;
      _articleBrowserViewModel.PropertyChanged += OnArticleBrowserPropertyChanged;
    }

    public override bool CanExecute(object parameter) {
      return _articleBrowserViewModel.SelectedArticle != null && base.CanExecute(parameter);
    }

    public override void Execute(object parameter) {
      if (string.IsNullOrEmpty(_settingsStore.AudioOutputFolder)) {
        new SetAudioOutputFolderCommand(_settingsStore).Execute(null);
      }
      // Checked again because the user may cancel the folder picker, leaving the folder empty; in
      // that case nothing is started.
      if (string.IsNullOrEmpty(_settingsStore.AudioOutputFolder)) {
        return;
      }

      // The service starts only when it is not already running, so repeated presses during a
      // conversion do nothing.
      if (!_audioService.IsExecuting) {
        _audioService.StartService();
      }
    }

    private void OnArticleBrowserPropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName == nameof(ArticleBrowserViewModel.SelectedArticle)) {
        OnCanExecuteChanged();
      }
    }
  }
}
