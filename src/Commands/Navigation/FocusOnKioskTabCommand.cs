/*
 * Moves keyboard focus to one kiosk tab and a control inside it by setting focus flags on the
 * kiosk browser view model. When the settings store's EnableKioskTabPosition is off, every call
 * lands on the offer tab and its paper combo box, whatever the parameter.
 */
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Navigation
{
    public class FocusOnKioskTabCommand : CommandBase
    {
        private readonly KioskBrowserViewModel _kioskBrowserViewModel;
        private readonly SettingsStore _settingsStore;

        public FocusOnKioskTabCommand(KioskBrowserViewModel kioskBrowserViewModel, SettingsStore settingsStore)
        {
            _kioskBrowserViewModel = kioskBrowserViewModel;
            _settingsStore = settingsStore;
        }

        public override void Execute(object parameter)
        {
            if (_settingsStore.EnableKioskTabPosition)
            {
                // The parameter must be a boxed int. A value outside 0 to 4 matches no case and
                // leaves focus unchanged.
                switch ((int)parameter)
                {
                    case 0:
                        _kioskBrowserViewModel.TabItemOfferIsFocused = true;
                        _kioskBrowserViewModel.ComboBoxPaperIsFocused = true;
                        break;
                    case 1:
                        _kioskBrowserViewModel.TabItemFavoritesIsFocused = true;
                        // Tabs 1 and 2 focus their combo box when they have entries, and otherwise
                        // the text box saying the list is empty. For example, parameter 2 with no
                        // loaded issues sets TextBoxNoIssuesIsFocused.
                        if (_kioskBrowserViewModel.FavoritesIsEmpty)
                            _kioskBrowserViewModel.TextBoxNoFavoritesIsFocused = true;
                        else 
                            _kioskBrowserViewModel.ComboBoxFavoritesIsFocued = true;
                        break;
                    case 2:
                        _kioskBrowserViewModel.TabItemSavedIsFocused = true;
                        if (_kioskBrowserViewModel.IssuesIsEmpty)
                            _kioskBrowserViewModel.TextBoxNoIssuesIsFocused = true;
                        else
                            _kioskBrowserViewModel.ComboBoxLoadedIssueIsFocused = true;
                        break;
                    case 3:
                        _kioskBrowserViewModel.TabItemMessagesIsFocused = true;
                        break;
                    case 4:
                        _kioskBrowserViewModel.TabItemFaqIsFocused = true;
                        break;
                }
            }
            else
            {
                _kioskBrowserViewModel.TabItemOfferIsFocused = true;
                _kioskBrowserViewModel.ComboBoxPaperIsFocused = true;
            }
        }
    }
}
