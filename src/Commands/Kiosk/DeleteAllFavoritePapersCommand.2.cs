using System.ComponentModel;
using System.Windows;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Kiosk;

/// <summary>
/// Removes all favourite papers after a Yes/No confirmation, from both the store and the view.
/// </summary>
public class DeleteAllFavoritePapersCommand : CommandBase
{
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;
    private readonly KioskStore _kioskStore;

    public DeleteAllFavoritePapersCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore)
    {
        _kioskBrowserViewModel = kioskBrowserViewModel;
        _kioskStore = kioskStore;

        _kioskBrowserViewModel.PropertyChanged += OnKioskPropertyChanged;
    }

    public override bool CanExecute(object parameter)
    {
        // Disabled while there are no favourites.
        return !_kioskBrowserViewModel.FavoritesIsEmpty && base.CanExecute(parameter);
    }

    public override void Execute(object parameter)
    {
        if (MessageBox.Show(LocalizedStrings.Instance["ConfirmClearAllFavorites"],
            LocalizedStrings.Instance["MessageBoxTitleConfirm"],
            MessageBoxButton.YesNo) == MessageBoxResult.Yes)
        {
            _kioskStore.DeleteAllFavoritePapers();
            _kioskBrowserViewModel.DeleteAllFavoritePapers();
        }
    }

    private void OnKioskPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Refreshes the enabled state when the favourites list becomes empty or non-empty.
        if (e.PropertyName == nameof(KioskBrowserViewModel.FavoritesIsEmpty))
        {
            OnCanExecuteChanged();
        }
    }
}
