using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Moves keyboard focus to the element named by the string parameter.
/// </summary>
public class FocusOnElementCommand : CommandBase
{
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;
    private readonly ArticleBrowserViewModel _articleBrowserViewModel;

    public FocusOnElementCommand(KioskBrowserViewModel kioskBrowserViewModel,
        ArticleBrowserViewModel articleBrowserViewModel)
    {
        _kioskBrowserViewModel = kioskBrowserViewModel;
        _articleBrowserViewModel = articleBrowserViewModel;
    }

    public override void Execute(object parameter)
    {
        string item = (string)parameter;

        // The parameter is compared against view-model property names, so renaming a property
        // changes the value callers must pass.
        if (item == nameof(KioskBrowserViewModel.TabItemOfferIsFocused))
        {
            // The tab is selected first and then its main control is focused, so focus lands
            // inside the visible tab.
            _kioskBrowserViewModel.TabItemOfferIsFocused = true;
            _kioskBrowserViewModel.ComboBoxPaperIsFocused = true;
        }
        else if (item == nameof(KioskBrowserViewModel.TabItemFavoritesIsFocused))
        {
            _kioskBrowserViewModel.TabItemFavoritesIsFocused = true;

            // An empty tab has no combo box to focus, so focus goes to the "no favourites" text
            // instead.
            if (_kioskBrowserViewModel.FavoritesIsEmpty)
            {
                _kioskBrowserViewModel.TextBoxNoFavoritesIsFocused = true;
            }
            else
            {
                _kioskBrowserViewModel.ComboBoxFavoritesIsFocued = true;
            }
        }
        else if (item == nameof(KioskBrowserViewModel.TabItemSavedIsFocused))
        {
            _kioskBrowserViewModel.TabItemSavedIsFocused = true;

            // The same rule applies to saved issues: with none saved, focus goes to the
            // placeholder text.
            if (_kioskBrowserViewModel.IssuesIsEmpty)
            {
                _kioskBrowserViewModel.TextBoxNoIssuesIsFocused = true;
            }
            else
            {
                _kioskBrowserViewModel.ComboBoxLoadedIssueIsFocused = true;
            }
        }
        else if (item == nameof(KioskBrowserViewModel.TabItemFaqIsFocused))
        {
            _kioskBrowserViewModel.TabItemFaqIsFocused = true;
        }
        else if (item == nameof(KioskBrowserViewModel.ComboBoxPaperIsFocused))
        {
            // Focusing a combo box also selects its tab, otherwise the control may be hidden.
            _kioskBrowserViewModel.TabItemOfferIsFocused = true;
            _kioskBrowserViewModel.ComboBoxPaperIsFocused = true;
        }
        else if (item == nameof(KioskBrowserViewModel.ComboBoxLoadedIssueIsFocused))
        {
            _kioskBrowserViewModel.TabItemSavedIsFocused = true;
            _kioskBrowserViewModel.ComboBoxLoadedIssueIsFocused = true;
        }
        else if (item == nameof(ArticleBrowserViewModel.WebBrowserIsFocused))
        {
            // An unknown name matches no branch and does nothing.
            _articleBrowserViewModel.WebBrowserIsFocused = true;
        }
    }
}
