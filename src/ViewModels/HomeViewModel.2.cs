using WelneZa.Commands;

namespace WelneZa.ViewModels;

/// <summary>
/// View model for the main screen holding the kiosk and article browsers
/// </summary>
public class HomeViewModel : ViewModelBase
{
    public KioskBrowserViewModel KioskBrowserViewModel { get; }

    public ArticleBrowserViewModel ArticleBrowserViewModel { get; }

    /// <summary>
    /// Loads the kiosk list and sets up the synthesizer from saved settings before the view is
    /// shown.
    /// </summary>
    public static HomeViewModel LoadViewModel(KioskBrowserViewModel kioskBrowserViewModel, ArticleBrowserViewModel articleBrowserViewModel)
    {
        HomeViewModel viewModel = new(kioskBrowserViewModel, articleBrowserViewModel);

        viewModel.KioskBrowserViewModel.LoadKioskCommand.Execute(null);
        viewModel.ArticleBrowserViewModel.SetSynthesizerCommand.Execute(null);
       
        return viewModel;
    }

    public HomeViewModel(KioskBrowserViewModel kioskBrowserViewModel, ArticleBrowserViewModel articleBrowserViewModel)
    {
        KioskBrowserViewModel = kioskBrowserViewModel;
        ArticleBrowserViewModel = articleBrowserViewModel;
    }

    /// <summary>
    /// Disposes both child view models, so neither may be shared with another owner.
    /// </summary>
    public override void Dispose()
    {
        KioskBrowserViewModel.Dispose();
        ArticleBrowserViewModel.Dispose();
        base.Dispose();
    }
}
