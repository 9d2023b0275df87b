/*
 * Adds the selected paper to favourites. It persists a new Paper built from the selected view
 * model, marks the selected paper as favourite, adds a separate view model to the favourites list,
 * and announces the change by speech when that is enabled. It is enabled only for a selected paper
 * not yet marked favourite, re-checked when either selection changes.
 */
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System.ComponentModel;

namespace WelneZa.Commands {
  public class AddFavoritePaperCommand : CommandBase {
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;
    private readonly KioskStore _kioskStore;
    private readonly SettingsStore _settingsStore;

    public AddFavoritePaperCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore, SettingsStore settingsStore) {
      _kioskBrowserViewModel = kioskBrowserViewModel;
      _kioskStore = kioskStore;
      _settingsStore = settingsStore;
      _kioskBrowserViewModel.PropertyChanged += OnKioskPropertyChanged;
    }

    public override bool CanExecute(object parameter) {
      return _kioskBrowserViewModel.SelectedPaper != null &&
        !_kioskBrowserViewModel.SelectedPaper.IsFavorite &&
        base.CanExecute(parameter);
    }

    public override void Execute(object parameter) {
      PaperViewModel paperViewModel = _kioskBrowserViewModel.SelectedPaper;
      Paper paper = new() {
        Code = paperViewModel.Code,
        Name = paperViewModel.Name,
        Type = paperViewModel.Type,
        Lang = paperViewModel.Lang,
        IsFavorite = true
      };
      // The stored Paper carries only code, name, type, language and the favourite flag; the issue
      // dates are attached after this store call.
      _kioskStore.AddFavoritePaper(paper);

      paperViewModel.IsFavorite = true;
      paper.IssueDates = paperViewModel.IssueDates;
      // The favourites entry is a new view model rather than the selected instance, so
      // DeleteIfFavoritePaperCommand has to find it by equality.
      _kioskBrowserViewModel.AddFavoritePaper(new PaperViewModel(paper));

      if (_settingsStore.SpeechAnnouncements) {
        SpeechAnnouncement announcement = new() {
          Text = string.Format(LocalizedStrings.Instance["MessageAddedFavoritePaper"], paper)
        };
        SpeechAnnouncer.Instance.AnnounceTextAccessible(announcement);
      }
    }

    private void OnKioskPropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName == nameof(KioskBrowserViewModel.SelectedPaper) ||
          e.PropertyName == nameof(KioskBrowserViewModel.SelectedFavoritePaper)) {
        OnCanExecuteChanged();
      }
    }
  }
}
