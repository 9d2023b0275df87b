using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Navigation;

/// <summary>
/// Focuses a kiosk tab by its integer index when the setting allows it; otherwise it always focuses
/// the offer tab.
/// </summary>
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
        if (_settingsStore.SetKioskTabPosition)
        {
            // The parameter must be a boxed int; other types throw. Indices outside 0 to 3 do
            // nothing.
            switch ((int)parameter)
            {
                case 0: _kioskBrowserViewModel.TabItemOfferIsFocused = true;
                    _kioskBrowserViewModel.ComboBoxPaperIsFocused = true; break;
                case 1: _kioskBrowserViewModel.TabItemFavoritesIsFocused = true;

                    // An empty tab has no combo box, so the placeholder text is focused instead.
                    if (_kioskBrowserViewModel.FavoritesIsEmpty)
                    {
                        _kioskBrowserViewModel.TextBoxNoFavoritesIsFocused = true;
                    }
                    else
                    {
                        _kioskBrowserViewModel.ComboBoxFavoritesIsFocued = true;
                    }

                    break;
                case 2: _kioskBrowserViewModel.TabItemSavedIsFocused = true;

                    if (_kioskBrowserViewModel.IssuesIsEmpty)
                    {
                        _kioskBrowserViewModel.TextBoxNoIssuesIsFocused = true;
                    }
                    else
                    {
                        _kioskBrowserViewModel.ComboBoxLoadedIssueIsFocused = true;
                    }

                    break;
                case 3: _kioskBrowserViewModel.TabItemFaqIsFocused = true; break;
                default: break;
            }
        }
        else
        {
            _kioskBrowserViewModel.TabItemOfferIsFocused = true;
            _kioskBrowserViewModel.ComboBoxPaperIsFocused = true;
        }
    }
}
