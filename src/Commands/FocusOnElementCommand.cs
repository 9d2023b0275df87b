/*
 * Turns a string parameter into focus requests by setting IsFocused flags on the kiosk and article
 * view models. For a control inside a tab, the tab's flag is set first and then the control's own
 * flag. On the favourites and saved tabs, an empty list sends focus to the placeholder text box
 * rather than the combo box. An unrecognized string sets nothing.
 */
using WelneZa.ViewModels;

namespace WelneZa.Commands
{
    public class FocusOnElementCommand : CommandBase
    {
        private readonly KioskBrowserViewModel _kioskBrowserViewModel;
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;

        public FocusOnElementCommand(KioskBrowserViewModel kioskBrowserViewModel, ArticleBrowserViewModel articleBrowserViewModel)
        {
            _kioskBrowserViewModel = kioskBrowserViewModel;
            _articleBrowserViewModel = articleBrowserViewModel;
        }

        public override void Execute(object parameter)
        {
            string gotoControl = (string)parameter;

            // "TabItemOfferIsFocused" and "ComboBoxPaperIsFocused" set the same two flags, so both
            // end on the paper combo box in the offer tab.
            if (gotoControl == "TabItemOfferIsFocused")
            {
                _kioskBrowserViewModel.TabItemOfferIsFocused = true;
                _kioskBrowserViewModel.ComboBoxPaperIsFocused = true;
            }
            else if (gotoControl == "TabItemFavoritesIsFocused")
            {
                _kioskBrowserViewModel.TabItemFavoritesIsFocused = true;

                if (_kioskBrowserViewModel.FavoritesIsEmpty)
                {
                    _kioskBrowserViewModel.TextBoxNoFavoritesIsFocused = true;
                }
                else
                {
                    _kioskBrowserViewModel.ComboBoxFavoritesIsFocued = true;
                }
            }
            else if (gotoControl == "TabItemSavedIsFocused")
            {
                _kioskBrowserViewModel.TabItemSavedIsFocused = true;

                if (_kioskBrowserViewModel.IssuesIsEmpty)
                {
                    _kioskBrowserViewModel.TextBoxNoIssuesIsFocused = true;
                }
                else
                {
                    _kioskBrowserViewModel.ComboBoxLoadedIssueIsFocused = true;
                }
            }
            else if (gotoControl == "TabItemMessagesIsFocused")
            {
                // The messages and FAQ tabs only get the tab itself focused; no control inside
                // them is targeted.
                _kioskBrowserViewModel.TabItemMessagesIsFocused = true;
            }
            else if (gotoControl == "TabItemFaqIsFocused")
            {
                _kioskBrowserViewModel.TabItemFaqIsFocused = true;
            }
            else if (gotoControl == "ComboBoxPaperIsFocused")
            {
                _kioskBrowserViewModel.TabItemOfferIsFocused = true;
                _kioskBrowserViewModel.ComboBoxPaperIsFocused = true;
            }
            else if (gotoControl == "ComboBoxLoadedIssueIsFocused")
            {
                _kioskBrowserViewModel.TabItemSavedIsFocused = true;
                _kioskBrowserViewModel.ComboBoxLoadedIssueIsFocused = true;
            }
            else if (gotoControl == "WebBrowserIsFocused")
            {
                // This is the only case that uses the article view model.
                _articleBrowserViewModel.WebBrowserIsFocused = true;
            }
        }
    }
}
