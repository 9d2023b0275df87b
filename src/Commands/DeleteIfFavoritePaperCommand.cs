/*
 * Removes a favourite starting from SelectedPaper rather than from the favourites selection. It
 * finds the matching favourites entry, deletes it from the store and the list, and announces the
 * removal when speech announcements are on. It is enabled only while the selected paper is marked
 * favourite, re-checked when either selection changes.
 */
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System.ComponentModel;
using System.Linq;

namespace WelneZa.Commands {
  public class DeleteIfFavoritePaperCommand : CommandBase {
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;
    private readonly KioskStore _kioskStore;
    private readonly SettingsStore _settingsStore;

    public DeleteIfFavoritePaperCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore, SettingsStore settingsStore) {
      _kioskBrowserViewModel = kioskBrowserViewModel;
      _kioskStore = kioskStore;
      _settingsStore = settingsStore;
      _kioskBrowserViewModel.PropertyChanged += OnKioskBrowserPropertyChanged;
    }

    public override bool CanExecute(object parameter) {
      return _kioskBrowserViewModel.SelectedPaper != null &&
        _kioskBrowserViewModel.SelectedPaper.IsFavorite &&
        base.CanExecute(parameter);
    }

    public override void Execute(object parameter) {
      PaperViewModel paperViewModel = _kioskBrowserViewModel.SelectedPaper;

      // The favourites list holds its own view model instances, since AddFavoritePaperCommand adds
      // a new one, so the entry is found with Equals rather than by reference. This relies on
      // Favorites holding an entry equal to the selected paper.
      PaperViewModel favoritedPaper = _kioskBrowserViewModel.Favorites.FirstOrDefault(paper => paper.Equals(paperViewModel));
      _kioskStore.DeleteFavoritePaper(favoritedPaper.GetPaper());
      _kioskBrowserViewModel.DeleteFavoritePaper(favoritedPaper);

      if (_settingsStore.SpeechAnnouncements) {
        SpeechAnnouncement announcement = new() {
          Text = string.Format(LocalizedStrings.Instance["MessageRemovedFavoritePaper"], favoritedPaper)
        };
        SpeechAnnouncer.Instance.AnnounceTextAccessible(announcement);
      }
    }

    private void OnKioskBrowserPropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName == nameof(KioskBrowserViewModel.SelectedPaper) ||
          e.PropertyName == nameof(KioskBrowserViewModel.SelectedFavoritePaper)) {
        OnCanExecuteChanged();
      }
    }
  }
}
