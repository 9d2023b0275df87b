/*
 * Removes the paper selected in the favourites list, first from the store and then from the view
 * model's list. It announces the removal by speech when announcements are enabled. It can run only
 * while a favourite is selected and re-raises CanExecuteChanged when that selection changes.
 */
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System.ComponentModel;

namespace WelneZa.Commands {
  public class DeleteFavoritePaperCommand : CommandBase {
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;
    private readonly KioskStore _kioskStore;
    private readonly SettingsStore _settingsStore;

    public DeleteFavoritePaperCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore, SettingsStore settingsStore) {
      _kioskBrowserViewModel = kioskBrowserViewModel;
      _kioskStore = kioskStore;
      _settingsStore = settingsStore;
      _kioskBrowserViewModel.PropertyChanged += OnKioskBrowserPropertyChanged;
    }

    public override bool CanExecute(object parameter) {
      return _kioskBrowserViewModel.SelectedFavoritePaper != null &&
        base.CanExecute(parameter);
    }

    public override void Execute(object parameter) {
      // Captured before removal, so the announcement below still refers to the removed paper.
      PaperViewModel paperViewModel = _kioskBrowserViewModel.SelectedFavoritePaper;
      // The store receives the Paper from GetPaper, while the list removal takes the view model
      // itself; both come from the same captured entry.
      _kioskStore.DeleteFavoritePaper(paperViewModel.GetPaper());
      _kioskBrowserViewModel.DeleteFavoritePaper(paperViewModel);

      if (_settingsStore.SpeechAnnouncements) {
        SpeechAnnouncement announcement = new() {
          Text = string.Format(LocalizedStrings.Instance["MessageRemovedFavoritePaper"], paperViewModel)
        };
        SpeechAnnouncer.Instance.AnnounceTextAccessible(announcement);
      }
    }

    private void OnKioskBrowserPropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName == nameof(KioskBrowserViewModel.SelectedFavoritePaper)) {
        OnCanExecuteChanged();
      }
    }
  }
}
