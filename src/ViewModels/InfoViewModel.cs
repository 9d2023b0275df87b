/*
 * Backs the app information page: it holds the version text and the commands that open links and
 * close the modal. LoadViewModel creates the instance and immediately runs the version command, so
 * the version is set right after construction.
 */
using WelneZa.Commands;
using WelneZa.Services;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
	/// <summary>
	/// "ViewModel" with the app information
	/// </summary>
	public class InfoViewModel : ViewModelBase
	{
		// Version text in right corner
		private string _versionText;

		/// <summary>
		/// The version string for the info text
		/// </summary>
		public string VersionText
		{
			get => _versionText;
			set
			{
				// Notifies on every assignment, so SetVersionCommand can fill in the text after
				// the view is bound.
				_versionText = value;
				OnPropertyChanged(nameof(VersionText));
			}
		}

		// Commands
		/// <summary>
		/// Open URIs inside the WebBrowser
		/// </summary>
		public ICommand OpenUriCommand { get; }

		/// <summary>
		/// Command for set version in corner
		/// </summary>
		public ICommand SetVersionCommand { get; }

		/// <summary>
		/// Command for close the modal view
		/// </summary>
		public ICommand CloseModalCommand { get; }

		/// <summary>
		/// Constructor of "InfoViewModel" class
		/// </summary>
		public InfoViewModel(INavigationService closeModalNavigationService)
		{
			OpenUriCommand = new OpenUriCommand();
			SetVersionCommand = new SetKioskVersionCommand(this);
			CloseModalCommand = new NavigateCommand(closeModalNavigationService);
		}

		/// <summary>
		/// Function for creating a new instance, settings
		/// initial values and executing commands
		/// </summary>
		public static InfoViewModel LoadViewModel(INavigationService closeModalNavigationService)
		{
			// The version command runs only after the constructor returns, when all three commands
			// exist.
			InfoViewModel infoViewModel = new InfoViewModel(closeModalNavigationService);

			// Load version
			infoViewModel.SetVersionCommand.Execute(null);

			return infoViewModel;
		}
	}
}
