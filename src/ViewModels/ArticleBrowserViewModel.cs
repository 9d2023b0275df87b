/*
 * Presents the sections and articles of the kiosk's current issue, shows the selected article in a
 * web view and reads it aloud through an ArticleSpeechService. An issue change from KioskStore
 * drives a chain through the setters: CurrentIssue rebuilds the sections and selects the first
 * one, SelectedSection rebuilds the articles and selects the first one, and SelectedArticle resets
 * playback, reloads the content and resumes speaking if speech was running. Speech events feed the
 * word highlight index and the play/pause state, and the end of an article moves on to the next
 * article or resets. Settings, modal and theme events become property change notifications for the
 * view.
 */
using WelneZa.Commands;
using WelneZa.Commands.Article;
using WelneZa.Commands.Navigation;
using WelneZa.Commands.Speech;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
	/// <summary>
	/// ViewModel für die Artikelansicht
	/// </summary>
	public class ArticleBrowserViewModel : ViewModelBase
	{
		#region Constants
		// Name of Font-Awesome icon
		private static readonly string faIconPlay = "Play";
		private static readonly string faIconPause = "Pause";
		#endregion

		#region Members
		// Current Issue
		private Issue _currentIssue;

		// Sections of current Issue
		private readonly ObservableCollection<IssueSection> _sections;

		// Selected section
		private IssueSection _selectedSection;

		// Articles of selected section
		private readonly ObservableCollection<IssueSectionArticle> _articles;

		// Selected article
		private IssueSectionArticle _selectedArticle;

		// SectionComboBox has focus
		private bool _sectionIsFocused;

		// WebBrowser has focus
		private bool _webBrowserIsFocused;

		// WebBrowser heading has focus
		private bool _webBrowserHeadingIsFocused;

		// HTML from WebBrowser as raw body
		private string _webBrowserBody;

		// Index of spoken word in WebBrowser
		private int _webBrowserMarkProgress;

		// Reload WebBrowser when theme changed
		private bool _webBrowserReloadTheme;

		// Speech service for article
		private readonly ArticleSpeechService _articleSpeechService;

		// Root store for the current issue
		private readonly KioskStore _kioskStore;

		// Root store for all settings
		private readonly SettingsStore _settingsStore;

		// Root store for modal windows
		private readonly ModalNavigationStore _modalNavigationStore;

		// Service for theme handling
		private readonly ThemeService _themeService;
		#endregion

		#region Properties
		// Current Issue
		/// <summary>
		/// Current loaded Issue
		/// </summary>
		public Issue CurrentIssue
		{
			get => _currentIssue;
			set
			{
				// Assigning the same issue again is ignored, so sections and the selection are not
				// rebuilt and OnArticleChanged does not run.
				if(_currentIssue != value)
				{
					_currentIssue = value;
					OnPropertyChanged(nameof(CurrentIssue));
					// Runs after the notification. It refills Sections and, through
					// SelectedSection and SelectedArticle, loads the first article of the new
					// issue.
					UpdateSections();
				}
			}
		}

		// Sections
		/// <summary>
		/// Sections of current Issue
		/// </summary>
		public IEnumerable<IssueSection> Sections => _sections;

		/// <summary>
		/// Selected section
		/// </summary>
		public IssueSection SelectedSection
		{
			get => _selectedSection;
			set
			{
				// Only a different section triggers a rebuild. If the first section of a newly
				// loaded issue compares equal to the previous selection, the article list is left
				// as it was.
				if(_selectedSection != value)
				{
					_selectedSection = value;
					OnPropertyChanged(nameof(SelectedSection));

					// Wait for combobox closeup
					Application.Current.Dispatcher.Invoke(() =>
					{
						// Dispatcher.Invoke blocks until UpdateArticles has run on the UI thread,
						// so the article list and selection are updated before this setter
						// returns.
						UpdateArticles();
					});
				}
			}
		}

		// Articles
		/// <summary>
		/// Articles of selected section
		/// </summary>
		public IEnumerable<IssueSectionArticle> Articles => _articles;

		/// <summary>
		/// Selected article
		/// </summary>
		public IssueSectionArticle SelectedArticle
		{
			get => _selectedArticle;
			set
			{
				if(_selectedArticle != value)
				{
					_selectedArticle = value;
					// The store is updated before the change notifications and OnArticleChanged,
					// so anything reading KioskStore.CurrentArticle during them already sees the
					// new article. A null value from an empty section is passed on as well.
					_kioskStore.CurrentArticle = value;
					OnPropertyChanged(nameof(SelectedArticle));
					OnPropertyChanged(nameof(IssueIsNotNull));
					// Runs last, so the previous article is reset and the new content loaded only
					// after the selection is stored in both places.
					OnArticleChanged();
				}
			}
		}
		#endregion

		#region ViewModelProperties
		/// <summary>
		/// Answer, if "CurrentIssue" is not "null"
		/// </summary>
		public bool IssueIsNotNull => _currentIssue != null;

		/// <summary>
		/// Answer, if "SectionComboBox" has focus
		/// </summary>
		public bool SectionIsFocused
		{
			get => _sectionIsFocused;
			set
			{
				// Setting true while the field is already true first re-enters the setter with
				// false. Example: _sectionIsFocused is true and SectionIsFocused = true is
				// assigned. A change to false is raised, then a change to true, so a binding that
				// focuses on true sees a rising edge and can react again.
				if(value && value == _sectionIsFocused) SectionIsFocused = false;
				_sectionIsFocused = value;
				OnPropertyChanged(nameof(SectionIsFocused));
			}
		}

		/// <summary>
		/// Answer, if the WebBrowser has focus
		/// </summary>
		public bool WebBrowserIsFocused
		{
			get => _webBrowserIsFocused;
			set
			{
				// Same re-entry as SectionIsFocused: a repeated true is sent as false and then
				// true, so the focus request is raised again.
				if(value && value == _webBrowserIsFocused) WebBrowserIsFocused = false;
				_webBrowserIsFocused = value;
				OnPropertyChanged(nameof(WebBrowserIsFocused));
			}
		}

		/// <summary>
		/// Answer, if the WebBrowser header, respectively the title, has focus
		/// </summary>
		public bool WebBrowserHeadingIsFocused
		{
			get => _webBrowserHeadingIsFocused;
			set
			{
				// A repeated true is pulsed through false first, as in SectionIsFocused.
				if(value && value == _webBrowserHeadingIsFocused) WebBrowserHeadingIsFocused = false;
				_webBrowserHeadingIsFocused = value;
				OnPropertyChanged(nameof(WebBrowserHeadingIsFocused));
			}
		}

		/// <summary>
		/// The HTML content for the WebBrowser
		/// </summary>
		public string WebBrowserBody
		{
			get => _webBrowserBody;
			set
			{
				// Every assignment notifies, even when the string is unchanged. WebBrowserBodyRaw
				// is not notified here; it is recomputed from this field whenever it is read.
				_webBrowserBody = value;
				OnPropertyChanged(nameof(WebBrowserBody));
			}
		}

		/// <summary>
		/// The HTML content for the WebBrowser as raw body
		/// </summary>
		public string WebBrowserBodyRaw => RegexHelper.FilterHTMLTags(_webBrowserBody);

		/// <summary>
		/// Answer, when the modal property is "False"
		/// </summary>
		public bool WebBrowserIsVisible => !_modalNavigationStore.IsOpen;

		/// <summary>
		/// Index of spoken content inside the WebBrowser
		/// </summary>
		public int WebBrowserMarkProgress
		{
			get => _webBrowserMarkProgress;
			set
			{
				// Receives the position from the speech service's WordProgress events and is set
				// to 0 when speech marking is switched off. Every assignment notifies the view.
				_webBrowserMarkProgress = value;
				OnPropertyChanged(nameof(WebBrowserMarkProgress));
			}
		}

		/// <summary>
		/// Zoom level of the content inside the WebBrowser
		/// </summary>
		public double WebBrowserZoom
		{
			// Backed by SettingsStore instead of a field. The setter raises no notification
			// itself; the view is updated when the store raises ArticleZoomChanged and
			// OnArticleZoomChanged runs.
			get => _settingsStore.ArticleZoom;
			set
			{
				_settingsStore.ArticleZoom = value;
			}
		}

		/// <summary>
		/// Font of the content inside the WebBrowser
		/// </summary>
		public string WebBrowserFont
		{
			get => _settingsStore.ArticleFont;
			set => _settingsStore.ArticleFont = value;
		}

		/// <summary>
		/// Selected theme
		/// </summary>
		public int SelectedTheme => _settingsStore.SelectedTheme;

		/// <summary>
		/// Reload WebBrowser when theme changed
		/// </summary>
		public bool WebBrowserReloadTheme
		{
			get => _webBrowserReloadTheme;
			set
			{
				// Pulsed like the focus flags: a repeated true goes through false first, so
				// OnSystemThemeChanged can request a reload every time the system theme changes.
				if(value && value == _webBrowserReloadTheme) WebBrowserReloadTheme = false;
				_webBrowserReloadTheme = value;
				OnPropertyChanged(nameof(WebBrowserReloadTheme));
			}
		}
		#endregion

		#region ZoomInOutViewModel
		/// <summary>
		/// ViewModel for "ZoomInOutView"
		/// </summary>
		public ZoomInOutViewModel ZoomInOutViewModel { get; }
		#endregion

		#region SpeechProperties
		/// <summary>
		/// Icon name depending on whether "SynthState" is on state "Speaking"
		/// </summary>
		public string SpeechIconStateString
		{
			get
			{
				// Only the Speaking state maps to the pause icon. Paused and Ready both show the
				// play icon.
				if(!SynthIsSpeaking) return faIconPlay;
				else return faIconPause;
			}
		}

		/// <summary>
		/// Localized text for the current "SynthState"
		/// </summary>
		public string SpeechStateString => GetSpeechStateAsString();

		/// <summary>
		/// Answer, when "SynthState" is on state "Speaking"
		/// </summary>
		public bool SynthIsSpeaking => _articleSpeechService.SynthState == SynthesizerState.Speaking;

		/// <summary>
		/// Answer, when "SynthState" is not on state "Ready"
		/// </summary>
		public bool SynthIsActive => _articleSpeechService.SynthState != SynthesizerState.Ready;
		#endregion

		#region Commands
		/// <summary>
		/// Command for reset article, stop synthesizer and
		/// clean up UI
		/// </summary>
		public ICommand ResetArticleCommand { get; }

		/// <summary>
		/// Command for speaking the content of WebBrowser
		/// </summary>
		public ICommand SpeakArticleCommand { get; }

		/// <summary>
		/// Command for copying the content of article
		/// </summary>
		public ICommand CopyArticleCommand { get; }

		/// <summary>
		/// Command for set HTML to WebBrowser
		/// </summary>
		public ICommand SetWebBrowserContentCommand { get; }

		/// <summary>
		/// Command for handle key events of WebBrowser
		/// </summary>
		public ICommand WebBrowserKeyDownCommand { get; }

		/// <summary>
		/// Command for navigate to previous section
		/// </summary>
		public ICommand PreviousSectionCommand { get; }

		/// <summary>
		/// Command for navigate to previous article
		/// </summary>
		public ICommand PreviousArticleCommand { get; }

		/// <summary>
		/// Command for navigate to previous word
		/// </summary>
		public ICommand PreviousWordCommand { get; }

		/// <summary>
		/// Command for navigate to next article
		/// </summary>
		public ICommand NextArticleCommand { get; }

		/// <summary>
		/// Command for navigate to next section
		/// </summary>
		public ICommand NextSectionCommand { get; }

		/// <summary>
		/// Command for navigate to next word
		/// </summary>
		public ICommand NextWordCommand { get; }

		/// <summary>
		/// Command for navigate to next sentence
		/// </summary>
		public ICommand SkipSentenceCommand { get; }

		/// <summary>
		/// Command for navigate to previous sentence
		/// </summary>
		public ICommand RepeatSentenceCommand { get; }

		/// <summary>
		/// Command for pause speaking for important content
		/// </summary>
		public ICommand FreezeArticleCommand { get; }

		/// <summary>
		/// Command for navigate to next element inside the WebBrowser
		/// </summary>
		public ICommand TraverseNextCommand { get; }

		/// <summary>
		/// Command for navigate to previous element inside the WebBrowser
		/// </summary>
		public ICommand TraversePreviousCommand { get; }

		/// <summary>
		/// Command for navigate to initial zoomlevel in WebBrowser
		/// </summary>
		public ICommand LoadArticleZoomCommand { get; }

		/// <summary>
		/// Command for setting up the synthesizer of "ArticleSpeechService" from the settings
		/// </summary>
		public ICommand SetSynthesizerCommand { get; }

		/// <summary>
		/// Command for open shortcuts page
		/// </summary>
		public ICommand OpenShortcutsCommand { get; }

		/// <summary>
		/// Command for open info page
		/// </summary>
		public ICommand OpenAboutCommand { get; }

		/// <summary>
		/// Command for navigate back to the Kiosk view
		/// </summary>
		public ICommand MoveFromArticleToKioskCommand { get; }
		#endregion

		#region OtherProperties
		/// <summary>
		/// Synthesizer
		/// </summary>
		public ArticleSpeechService ArticleSpeechService => _articleSpeechService;

		/// <summary>
		/// Speak current article when loaded 
		/// </summary>
		public bool SpeakArticleWhenLoaded { get; set; }
		#endregion

		#region ControllerFunctions
		/// <summary>
		/// Constructor of "ArticleBrowserViewModel" class
		/// </summary>
		public ArticleBrowserViewModel(KioskStore kioskStore,
			SettingsStore settingsStore,
			ModalNavigationStore modalNavigationStore,
			ThemeService themeService,
			INavigationService shortcutsNavigationService,
			INavigationService infoNavigationService,
			INavigationService voiceSettingsNavigationService)
		{
			// Member
			_kioskStore = kioskStore;
			// All dependencies and both collections are set before ZoomInOutViewModel receives
			// this, so they are in place if it reads them during its own construction.
			_settingsStore = settingsStore;
			_modalNavigationStore = modalNavigationStore;
			_themeService = themeService;
			_sections = new ObservableCollection<IssueSection>();
			_articles = new ObservableCollection<IssueSectionArticle>();

			// ViewModel
			ZoomInOutViewModel = new ZoomInOutViewModel(this, _settingsStore);

			// Created here rather than injected, and before the commands that receive this
			// instance, so ArticleSpeechService is never null once construction finishes.
			_articleSpeechService = new ArticleSpeechService(settingsStore);

			// Synthesizer Handler
			_articleSpeechService.SynthStateChanged += OnSynthesizerStateChanged;
			// WordProgress drives WebBrowserMarkProgress, SynthStateChanged drives the play/pause
			// properties, and SpeakCompleted triggers the move to the next article.
			_articleSpeechService.WordProgress += OnSynthesizerWordProgress;
			_articleSpeechService.SpeakCompleted += OnSynthesizerCompleted;

			// Commands
			SpeakArticleCommand = new SpeakArticleCommand(this, settingsStore);
			ResetArticleCommand = new ResetArticleCommand(this);
			CopyArticleCommand = new CopyArticleCommand(this);
			WebBrowserKeyDownCommand = new WebBrowserKeyDownCommand(this);
			SetWebBrowserContentCommand = new SetWebBrowserContentCommand(this, settingsStore);
			PreviousSectionCommand = new PreviousSectionCommand(this);
			PreviousArticleCommand = new PreviousArticleCommand(this);
			PreviousWordCommand = new PreviousWordCommand(this, settingsStore);
			NextArticleCommand = new NextArticleCommand(this, settingsStore);
			NextSectionCommand = new NextSectionCommand(this);
			NextWordCommand = new NextWordCommand(this, settingsStore);
			SkipSentenceCommand = new SkipSentenceCommand(this, settingsStore);
			RepeatSentenceCommand = new RepeatSentenceCommand(this, settingsStore);
			FreezeArticleCommand = new FreezeArticleCommand(this, settingsStore);
			TraverseNextCommand = new TraverseNextCommand();
			TraversePreviousCommand = new TraversePreviousCommand();
			LoadArticleZoomCommand = new LoadArticleZoomCommand(this);
			SetSynthesizerCommand = new SetSynthesizerCommand(_articleSpeechService.Synthesizer, settingsStore, voiceSettingsNavigationService);
			// Both navigation commands wrap services passed in, so the caller constructing this
			// view model decides which pages open.
			OpenShortcutsCommand = new NavigateCommand(shortcutsNavigationService);
			OpenAboutCommand = new NavigateCommand(infoNavigationService);
			MoveFromArticleToKioskCommand = new MoveFromArticleToKioskCommand(_kioskStore);

			// Event Handler
			_kioskStore.CurrentIssueChanged += OnKioskCurrentIssueChanged;
			// CurrentIssue is not read from the store here. It stays null until
			// CurrentIssueChanged fires and OnKioskCurrentIssueChanged copies the issue in.
			_kioskStore.GetIssueExecuted += OnKioskGetIssueExecuted;
			_settingsStore.MarkSpeechOutputChanged += OnMarkSpeechOutputChanged;
			_settingsStore.ArticleZoomChanged += OnArticleZoomChanged;
			_settingsStore.ArticleFontChanged += OnArticleFontChanged;
			_settingsStore.ShowTitleAndDateOfArticleChanged += OnShowTitleAndDateOfArticleChanged;
			_settingsStore.SelectedThemeChanged += OnSelectedThemeChanged;
			_modalNavigationStore.CurrentViewModelChanged += OnModalViewModelChanged;
			_themeService.SystemThemeChanged += OnSystemThemeChanged;
			// SpeechAnnouncer is used statically, so its static event keeps this instance
			// reachable until Dispose removes the handler.
			SpeechAnnouncer.IsImportantSpeaking += OnIsImportantSpeaking;

			// Initial
			SetWebBrowserContentCommand.Execute(null);
		}

		/// <summary>
		/// Dispose this class
		/// </summary>
		public override void Dispose()
		{
			// Event Handler
			_articleSpeechService.SynthStateChanged -= OnSynthesizerStateChanged;
			// Dispose detaches from the stores, the theme service and the static SpeechAnnouncer,
			// so their events no longer reach this instance.
			_articleSpeechService.WordProgress -= OnSynthesizerWordProgress;
			_articleSpeechService.SpeakCompleted -= OnSynthesizerCompleted;
			_kioskStore.CurrentIssueChanged -= OnKioskCurrentIssueChanged;
			_kioskStore.GetIssueExecuted -= OnKioskGetIssueExecuted;
			_settingsStore.MarkSpeechOutputChanged -= OnMarkSpeechOutputChanged;
			_settingsStore.ArticleZoomChanged -= OnArticleZoomChanged;
			_settingsStore.ArticleFontChanged -= OnArticleFontChanged;
			_settingsStore.ShowTitleAndDateOfArticleChanged -= OnShowTitleAndDateOfArticleChanged;
			_settingsStore.SelectedThemeChanged -= OnSelectedThemeChanged;
			_modalNavigationStore.CurrentViewModelChanged -= OnModalViewModelChanged;
			_themeService.SystemThemeChanged -= OnSystemThemeChanged;
			SpeechAnnouncer.IsImportantSpeaking -= OnIsImportantSpeaking;
			// Reading stops with the view model, and its synthesizer is released.
			_articleSpeechService.Reset();
			_articleSpeechService.Synthesizer?.Dispose();

			// Base dispose
			base.Dispose();
		}
		#endregion

		#region EventFunctions
		/// <summary>
		/// Event for handle "SelectedThemeChanged" of "SettingsStore"
		/// </summary>
		private void OnSelectedThemeChanged()
		{
			// Only forwards the change; SelectedTheme reads SettingsStore on every access.
			OnPropertyChanged(nameof(SelectedTheme));
		}

		/// <summary>
		/// Event for reload the WebBrowser content
		/// when the system theme changed 
		/// </summary>
		private void OnSystemThemeChanged()
		{
			// Pulses WebBrowserReloadTheme, so the view is asked to reload even if a reload was
			// already requested.
			WebBrowserReloadTheme = true;
		}

		/// <summary>
		/// Event for handle "CurrentIssueChanged" of "KioskStore"
		/// </summary>
		private void OnKioskCurrentIssueChanged()
		{
			// Goes through the CurrentIssue setter, so an unchanged issue is ignored and a new one
			// rebuilds sections and articles.
			CurrentIssue = _kioskStore.CurrentIssue;
		}

		/// <summary>
		/// Event for handle "GetIssueExecuted" of "KioskStore"
		/// </summary>
		private void OnKioskGetIssueExecuted()
		{
			// Workaround for keyboard focus
			SectionIsFocused = true;

			// ResetArticleCommand runs first, so SpeakArticleCommand starts on a reset article
			// instead of continuing earlier playback.
			if(_settingsStore.AutoArticlePlay)
			{
				ResetArticleCommand.Execute(null);
				SpeakArticleCommand.Execute(null);
			}
		}

		/// <summary>
		/// Event "IsImportantSpeaking" was called from "SpeechAnnouncer",
		/// call "FreezeArticleCommand"
		/// </summary>
		private void OnIsImportantSpeaking(object sender, bool isSpeaking)
		{
			// The isSpeaking flag from the announcer is boxed and passed as the command parameter.
			// When CanExecute refuses, the event is dropped.
			if(FreezeArticleCommand.CanExecute(null)) FreezeArticleCommand.Execute(isSpeaking);
		}

		/// <summary>
		/// Event for speaking the current article
		/// </summary>
		private void OnArticleChanged()
		{
			// Save state of synthesizer
			SpeakArticleWhenLoaded = SynthIsSpeaking;

			// Reset article
			ResetArticleCommand.Execute(null);

			// Forward to Commmand
			SetWebBrowserContentCommand.Execute(null);

			// SpeakArticleWhenLoaded was read before ResetArticleCommand ran, so it records
			// whether the previous article was being spoken. Only in that case does the new
			// article start speaking automatically.
			if(SpeakArticleWhenLoaded)
			{
				SpeakArticleCommand.Execute(null);
			}
		}

		/// <summary>
		/// Event for handle "ArticleZoomChanged" of "SettingsStore"
		/// </summary>
		private void OnArticleZoomChanged()
		{
			// Raised from the store's event because the WebBrowserZoom setter notifies nothing
			// itself.
			OnPropertyChanged(nameof(WebBrowserZoom));
		}

		/// <summary>
		/// Event for handle "ArticleFontChanged" of "SettingsStore"
		/// </summary>
		private void OnArticleFontChanged()
		{
			OnPropertyChanged(nameof(WebBrowserFont));
		}

		/// <summary>
		/// Event for handle "CurrentViewModelChanged" of "ModalNavigationStore"
		/// </summary>
		private void OnModalViewModelChanged()
		{
			// WebBrowserIsVisible depends on ModalNavigationStore.IsOpen, so the view re-reads it
			// whenever the modal view model changes.
			OnPropertyChanged(nameof(WebBrowserIsVisible));
		}

		/// <summary>
		/// Event for handle  "MarkSpeechOutputChanged" of "SettingsStore"
		/// </summary>
		private void OnMarkSpeechOutputChanged()
		{
			// Turning marking off clears the highlight index to 0. Turning it on leaves the index
			// alone until the next word progress event sets it.
			if(!_settingsStore.MarkSpeechOutput)
			{
				WebBrowserMarkProgress = 0;
			}
		}

		/// <summary>
		/// Event for handle "ShowTitleAndDateOfArticleChanged" of "SettingsStore"
		/// </summary>
		private void OnShowTitleAndDateOfArticleChanged()
		{
			// Rebuilds the displayed content under the new title and date setting; the selected
			// section and article are not touched.
			SetWebBrowserContentCommand.Execute(null);
		}

		/// <summary>
		/// Event for handle "WordProgress" of "ArticleSpeechService"
		/// </summary>
		private void OnSynthesizerWordProgress(object sender, int pos)
		{
			// pos is stored exactly as the speech service reports it and becomes the highlight
			// index.
			WebBrowserMarkProgress = pos;
		}

		/// <summary>
		/// Event for handle "SynthStateChanged" of "ArticleSpeechService"
		/// </summary>
		private void OnSynthesizerStateChanged(object sender, SynthesizerState e)
		{
			// All four properties are derived from SynthState, so each state change refreshes them
			// together. For example, a change from Speaking to Paused switches the icon to Play
			// and the tooltip to the continue text.
			OnPropertyChanged(nameof(SynthIsSpeaking));
			OnPropertyChanged(nameof(SynthIsActive));

			OnPropertyChanged(nameof(SpeechIconStateString));
			OnPropertyChanged(nameof(SpeechStateString));
		}

		/// <summary>
		/// Event for handle "SpeakCompleted" of "ArticleSpeechService"
		/// </summary>
		private void OnSynthesizerCompleted()
		{
			// Auto next article
			if(NextArticleCommand.CanExecute(null))
			{
				NextArticleCommand.Execute(null);
			}
			// At the end of current issue the next article is not available, so reset the content
			else
			{
				ResetArticleCommand.Execute(null);
			}
		}
		#endregion

		#region OtherFunctions
		/// <summary>
		/// Convert "SynthState" to string for computing the "ToolTip" of
		/// the "PlayPauseButton"
		/// </summary>
		private string GetSpeechStateAsString()
		{
			// Maps the state to a localized key: Ready and any unlisted state use
			// ButtonSpeakArticle, Speaking uses ButtonSpeakArticlePause, and Paused uses
			// ButtonSpeakArticleContinue.
			switch(_articleSpeechService.SynthState)
			{
				case SynthesizerState.Ready:
					return LocalizedStrings.Instance["ButtonSpeakArticle"];
				case SynthesizerState.Speaking:
					return LocalizedStrings.Instance["ButtonSpeakArticlePause"];
				case SynthesizerState.Paused:
					return LocalizedStrings.Instance["ButtonSpeakArticleContinue"];
				default:
					return LocalizedStrings.Instance["ButtonSpeakArticle"];
			}
		}

		/// <summary>
		/// Update the sections when the issue has changed
		/// </summary>
		private void UpdateSections()
		{
			// With no issue, the articles and sections are emptied, so the welcome page shows.
			if(CurrentIssue == null) { _articles.Clear(); SelectedArticle = null; }

			// Fetch and save sections to a list
			_sections.Clear();
			// The collection is cleared and refilled in place rather than replaced, because
			// Sections exposes this same readonly ObservableCollection instance to the view.
			foreach(IssueSection issueSection in CurrentIssue?.Sections ?? new List<IssueSection>())
			{
				_sections.Add(issueSection);
			}

			// Select first section
			SelectedSection = _sections.FirstOrDefault();

			OnPropertyChanged(nameof(Sections));
		}

		/// <summary>
		/// Update the articles when the section has changed
		/// </summary>
		private void UpdateArticles()
		{
			// With no section selected, for example after loading an issue without sections, the
			// previous article list and selection remain.
			if(SelectedSection == null) return;

			// Save articles temporary
			_articles.Clear();
			// An empty section leaves the list empty, and FirstOrDefault then yields null.
			// SelectedArticle becomes null and the content is reloaded for no article.
			foreach (IssueSectionArticle issueSectionArticle in SelectedSection.Articles)
			{
				_articles.Add(issueSectionArticle);
			}

			// Select first article
			SelectedArticle = _articles.FirstOrDefault();

			OnPropertyChanged(nameof(Articles));
		}
		#endregion
	}
}
