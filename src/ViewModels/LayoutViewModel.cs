/*
 * Pairs a menu bar with one content view model for a single page and owns both: Dispose disposes
 * each before the base cleanup.
 */
using WelneZa.Stores;

namespace WelneZa.ViewModels
{
    public class LayoutViewModel : ViewModelBase
    {
        public MenuBarViewModel MenuBarViewModel { get; }
        public ViewModelBase ContentViewModel { get; }

        public LayoutViewModel(MenuBarViewModel menuBarViewModel, ViewModelBase contentViewModel)
        {
            MenuBarViewModel = menuBarViewModel;
            ContentViewModel = contentViewModel;
        }

        public override void Dispose()
        {
            MenuBarViewModel.Dispose();
            ContentViewModel.Dispose();
            base.Dispose();
        }
    }
}
