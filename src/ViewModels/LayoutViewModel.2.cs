namespace WelneZa.ViewModels {

    /// <summary>
    /// Pairs the shared menu bar with a content view model and owns both, disposing them with
    /// itself.
    /// </summary>
    public class LayoutViewModel : ViewModelBase {

        public MenuBarViewModel MenuBarViewModel { get; }

        public ViewModelBase ContentViewModel { get; }

        public LayoutViewModel(MenuBarViewModel menuBarViewModel, ViewModelBase contentViewModel) {
            MenuBarViewModel = menuBarViewModel;
            ContentViewModel = contentViewModel;
        }

        public override void Dispose() {
            MenuBarViewModel.Dispose();
            ContentViewModel.Dispose();
            base.Dispose();
        }
    }
}
