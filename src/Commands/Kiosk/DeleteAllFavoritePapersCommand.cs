/*
 * Clears every favourite paper after a Yes/No confirmation. The command is enabled only while the
 * kiosk view model has favourites, and changes to FavoritesIsEmpty re-raise CanExecuteChanged.
 */
using System.ComponentModel;
using System.Windows;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Kiosk
{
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
            return !_kioskBrowserViewModel.FavoritesIsEmpty && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            // A No answer leaves the favourites untouched.
            if (MessageBox.Show(LocalizedStrings.Instance["ConfirmClearAllFavorites"], LocalizedStrings.Instance["MessageBoxTitleConfirm"], MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Both the store and the view model are cleared, so the store's list and the
                // displayed list stay in step.
                _kioskStore.DeleteAllFavoritePapers();
                _kioskBrowserViewModel.DeleteAllFavoritePapers();
            }
        }

        private void OnKioskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(KioskBrowserViewModel.FavoritesIsEmpty))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
