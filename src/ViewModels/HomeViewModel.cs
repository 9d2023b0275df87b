/*
 * Combines the kiosk browser and the article browser view models into one screen view model.
 * LoadViewModel builds the instance and then starts loading issues. Disposing it also disposes
 * both children, so it owns them once constructed.
 */
namespace WelneZa.ViewModels
{
	/// <summary>
	/// ViewModel for "HomeView"
	/// </summary>
	public class HomeViewModel : ViewModelBase
	{
		/// <summary>
		/// ViewModel for "KioskBrowserView"
		/// with the metadata of Issues, Sections and Articles
		/// </summary>
		public KioskBrowserViewModel KioskBrowserViewModel { get; }

		/// <summary>
		/// ViewModel for "ArticleBrowserView"
		/// with the content of Issues
		/// </summary>
		public ArticleBrowserViewModel ArticleBrowserViewModel { get; }

		/// <summary>
		/// Constructor of "HomeViewModel" class
		/// </summary>
		public HomeViewModel(KioskBrowserViewModel kioskBrowserViewModel,
			ArticleBrowserViewModel articleBrowserViewModel)
		{
			KioskBrowserViewModel = kioskBrowserViewModel;
			ArticleBrowserViewModel = articleBrowserViewModel;
		}

		/// <summary>
		/// Function for creating a new instance, settings
		/// initial values and executing commands
		/// </summary>
		public static HomeViewModel LoadViewModel(
			KioskBrowserViewModel kioskBrowserViewModel,
			ArticleBrowserViewModel articleBrowserViewModel)
		{
			// The load command runs only after construction, so both child view models are already
			// assigned when issues start arriving.
			HomeViewModel homeViewModel = new HomeViewModel(
				kioskBrowserViewModel, articleBrowserViewModel);

			// Load issues
			homeViewModel.KioskBrowserViewModel.LoadKioskCommand.Execute(null);
			// Set up the synthesizer from the saved settings; with no voice, the reader is asked for one
			homeViewModel.ArticleBrowserViewModel.SetSynthesizerCommand.Execute(null);

			return homeViewModel;
		}

		/// <summary>
		/// Dispose "HomeViewModel", "KioskBrowserViewModel" and
		/// "ArticleBrowserViewModel"
		/// </summary>
		public override void Dispose()
		{
			KioskBrowserViewModel.Dispose();
			ArticleBrowserViewModel.Dispose();
			base.Dispose();
		}
	}
}
