/*
 * Saves the read-settings dialog by copying six options from its view model into the settings
 * store and then closing the modal through the navigation service.
 */
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands {
  public class SaveReadSettingsCommand : CommandBase {
    private readonly ReadSettingsViewModel _readSettingsViewModel;
    private readonly SettingsStore _settingsStore;
    private readonly INavigationService _closeModalNavigationService;

    public SaveReadSettingsCommand(ReadSettingsViewModel readSettingsViewModel, SettingsStore settingsStore, INavigationService closeModalNavigationService) {
      _readSettingsViewModel = readSettingsViewModel;
      _settingsStore = settingsStore;
      _closeModalNavigationService = closeModalNavigationService;
    }

    public override void Execute(object parameter) {
      // Names differ between the two sides; for example, SwitchLanguage feeds
      // SwitchVoiceLanguageAutomatically and SetKioskTabPosition feeds EnableKioskTabPosition. A
      // new option therefore needs both a view model property and a line here.
      _settingsStore.SwitchVoiceLanguageAutomatically = _readSettingsViewModel.SwitchLanguage;
      _settingsStore.MarkSpeechOutput = _readSettingsViewModel.MarkSpeech;
      _settingsStore.AutoArticlePlay = _readSettingsViewModel.PlayArticleAutomatically;
      _settingsStore.ShowTitleAndDateOfArticle = _readSettingsViewModel.ShowTitleAndDateOfArticle;
      _settingsStore.EnableKioskTabPosition = _readSettingsViewModel.SetKioskTabPosition;
      _settingsStore.GetFavoritePapersOnStartup = _readSettingsViewModel.GetFavoritePapers;
      // Navigation comes last, after every value has been written to the store.
      _closeModalNavigationService.Navigate();
    }
  }
}
