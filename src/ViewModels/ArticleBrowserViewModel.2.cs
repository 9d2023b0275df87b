using WelneZa.Commands;
using WelneZa.Commands.Navigation;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.Util;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace WelneZa.ViewModels;

/// <summary>
///     View model for the article browser
/// </summary>
public class ArticleBrowserViewModel : ViewModelBase
{
    private const string faIconPlay = "Play";
    private const string faIconPause = "Pause";
    private readonly SpeechSynthesizer _synthesizer;
    private readonly KioskStore _kioskStore;
    private readonly SettingsStore _settingsStore;
    private readonly ModalNavigationStore _modalNavigationStore;

    private Issue _currentIssue;
    private readonly ObservableCollection<IssueSection> _sections;
    private IssueSection _selectedSection;
    private readonly ObservableCollection<IssueSectionArticle> _articles;
    private IssueSectionArticle _selectedArticle;
    private bool _sectionIsFocused;
    private bool _webBrowserIsFocused;
    private string _webBrowserSelectedElement;
    private string _webBrowserBody;
    private int _webBrowserMarkProgress;
    /// <summary>
    /// Set when the article changes while speech is running. OnSpeakCompleted then restarts speech
    /// for the new article instead of stopping.
    /// </summary>
    private bool SynthIsContinuing;

    public Issue CurrentIssue
    {
        get { return _currentIssue; }
        set
        {
            if (_currentIssue != value)
            {
                _currentIssue = value;
                OnPropertyChanged(nameof(CurrentIssue));
                // This cascades: the first section is selected, then its first article, which
                // resets speech and reloads the content.
                UpdateSections();
            }
        }
    }

    public IEnumerable<IssueSection> Sections => _sections;

    public IssueSection SelectedSection
    {
        get { return _selectedSection; }
        set
        {
            if (_selectedSection != value)
            {
                _selectedSection = value;
                OnPropertyChanged(nameof(SelectedSection));
                UpdateArticles();
            }
        }
    }

    public IEnumerable<IssueSectionArticle> Articles => _articles;

    public IssueSectionArticle SelectedArticle
    {
        get { return _selectedArticle; }
        set
        {
            if (_selectedArticle != value)
            {
                _selectedArticle = value;
                // The kiosk store mirrors the selection.
                _kioskStore.CurrentArticle = value;
                OnPropertyChanged(nameof(SelectedArticle));
                OnPropertyChanged(nameof(IssueIsNotNull));
                // Runs last, after the store and the bindings hold the new article.
                OnArticleChanged();
            }
        }
    }

    public ZoomInOutViewModel ZoomInOutViewModel { get; }

    public bool IssueIsNotNull => _currentIssue != null;

    public bool SectionIsFocused
    {
        get => _sectionIsFocused;
        set
        {
            // Setting true while already true first raises false and then true, so the view sees a
            // change and moves focus again.
            if (value && value == _sectionIsFocused)
            {
                SectionIsFocused = false;
            }

            _sectionIsFocused = value;
            OnPropertyChanged(nameof(SectionIsFocused));
        }
    }

    public bool WebBrowserIsFocused
    {
        get => _webBrowserIsFocused;
        set
        {
            // Same false-then-true pulse as SectionIsFocused, so repeated requests refocus the
            // browser.
            if (value && value == _webBrowserIsFocused)
            {
                WebBrowserIsFocused = false;
            }

            _webBrowserIsFocused = value;
            OnPropertyChanged(nameof(WebBrowserIsFocused));
        }
    }

    public string WebBrowserSelectedElement
    {
        get { return _webBrowserSelectedElement; }
        set
        {
            // Choosing the same element again raises null first, so the view acts on it a second
            // time.
            if (value != null && value == _webBrowserSelectedElement)
            {
                WebBrowserSelectedElement = null;
            }

            _webBrowserSelectedElement = value;
            OnPropertyChanged(nameof(WebBrowserSelectedElement));
        }
    }

    public string WebBrowserBody
    {
        get { return _webBrowserBody; }
        set
        {
            _webBrowserBody = value;
            OnPropertyChanged(nameof(WebBrowserBody));
        }
    }
    /// <summary>
    /// The body with HTML tags stripped, worked out again on every read.
    /// </summary>
    public string WebBrowserBodyRaw => RegexHelper.FilterHTMLTags(_webBrowserBody);

    /// <summary>
    /// The browser is hidden while any modal is open.
    /// </summary>
    public bool WebBrowserIsVisible => !_modalNavigationStore.IsOpen;

    public int WebBrowserMarkProgress
    {
        get { return _webBrowserMarkProgress; }
        set
        {
            _webBrowserMarkProgress = value;
            OnPropertyChanged(nameof(WebBrowserMarkProgress));
        }
    }

    public double WebBrowserZoom
    {
        get { return _settingsStore.ArticleZoom; }
        set { _settingsStore.ArticleZoom = value; }
    }

    public string WebBrowserFont
    {
        get { return _settingsStore.ArticleFont; }
        set { _settingsStore.ArticleFont = value; }
    }

    public SolidColorBrush ArticleBackgroundBrush
    {
        get
        {
            if (!_settingsStore.LightBackground) {
                // The 'as' cast gives null if the resource is missing or is not a SolidColorBrush.
                return Application.Current.Resources["BrushBackgroundDark"] as SolidColorBrush;
            } else {
                return Application.Current.Resources["BrushBackground"] as SolidColorBrush;
            }
        }
    }

    public double ArticleBorderShadowOpacity
    {
        get
        {
            // A dark background gets a fully opaque shadow. A light one gets 0.15, so the shadow
            // stays faint.
            if (!_settingsStore.LightBackground) {
                return 1.0;
            } else {
                return 0.15;
            }
        }
    }

    public string SpeechIconStateString
    {
        get
        {
            return SynthIsSpeaking ? faIconPause : faIconPlay;
        }
    }

    public string SpeechStateString
    {
        get
        {
            return GetSpeechStateAsString();
        }
    }

    public bool SynthIsSpeaking => _synthesizer.State == SynthesizerState.Speaking;

    /// <summary>
    /// Paused counts as active, so speech can be resumed or reset while paused.
    /// </summary>
    public bool SynthIsActive => _synthesizer.State == SynthesizerState.Paused
        || _synthesizer.State == SynthesizerState.Speaking;

    public ICommand ResetSpeechCommand { get; }

    public ICommand SpeakArticleCommand { get; }

    public ICommand SpeakNextArticleCommand { get; }

    public ICommand CopyArticleCommand { get; }

    public ICommand SetWebBrowserContentCommand { get; }

    public ICommand PreviousSectionCommand { get; }

    public ICommand PreviousArticleCommand { get; }

    public ICommand NextArticleCommand { get; }

    public ICommand NextSectionCommand { get; }

    public ICommand TraverseNextCommand { get; }

    public ICommand TraversePreviousCommand { get; }

    public ICommand LoadArticleFontCommand { get; }

    public ICommand LoadArticleZoomCommand { get; }

    public ICommand SetSynthesizerCommand { get; }

    public ICommand OpenShortcutsCommand { get; }

    public ICommand MoveFromArticleToKioskCommand { get; }

    public SpeechSynthesizer Synthesizer => _synthesizer;

    public ArticleBrowserViewModel(KioskStore kioskStore, SettingsStore settingsStore, ModalNavigationStore modalNavigationStore,
        INavigationService voiceSettingsNavigationService, INavigationService shortcutsNavigationService)
    {
        _kioskStore = kioskStore;
        _settingsStore = settingsStore;
        _modalNavigationStore = modalNavigationStore;

        _sections = new ObservableCollection<IssueSection>();
        _articles = new ObservableCollection<IssueSectionArticle>();
        // The zoom view model gets this instance so it can act on the article view.
        ZoomInOutViewModel = new ZoomInOutViewModel(this, _settingsStore);

        _synthesizer = new SpeechSynthesizer();
        // Progress drives the text mark, state changes refresh the play and pause controls, and
        // completion decides what plays next.
        _synthesizer.SpeakProgress += OnSpeakProgress;
        _synthesizer.StateChanged += OnSpeakStateChanged;
        _synthesizer.SpeakCompleted += OnSpeakCompleted;

        SpeakArticleCommand = new SpeakArticleCommand(this, settingsStore);
        ResetSpeechCommand = new ResetArticleCommand(this);
        SpeakNextArticleCommand = new SpeakNextArticleCommand(this);
        CopyArticleCommand = new CopyArticleCommand(this);
        SetWebBrowserContentCommand = new SetWebBrowserContentCommand(this);
        PreviousSectionCommand = new PreviousSectionCommand(this);
        PreviousArticleCommand = new PreviousArticleCommand(this);
        NextArticleCommand = new NextArticleCommand(this);
        NextSectionCommand = new NextSectionCommand(this);
        TraverseNextCommand = new TraverseNextCommand();
        TraversePreviousCommand = new TraversePreviousCommand();
        LoadArticleFontCommand = new LoadArticleFontCommand(this);
        LoadArticleZoomCommand = new LoadArticleZoomCommand(this);
        OpenShortcutsCommand = new NavigateCommand(shortcutsNavigationService);
        MoveFromArticleToKioskCommand = new MoveFromArticleToKioskCommand(kioskStore);
        SetSynthesizerCommand = new SetSynthesizerCommand(_synthesizer, settingsStore, voiceSettingsNavigationService);

        _kioskStore.CurrentIssueChanged += OnKioskCurrentIssueChanged;
        _kioskStore.GetIssueExecuted += OnKioskGetIssueExecuted;
        _settingsStore.ArticleBackgroundChanged += OnArticleBackgroundChanged;
        _settingsStore.MarkSpeechOutputChanged += OnMarkSpeechOutputChanged;
        _settingsStore.ArticleFontChanged += OnArticleFontChanged;
        _settingsStore.VoiceChanged += OnVoiceChanged;
        // Every store subscription here must be removed in Dispose, or the stores keep this
        // instance alive.
        _modalNavigationStore.CurrentViewModelChanged += OnModalViewModelChanged;
    }

    public override void Dispose()
    {
        // Unhooks from the injected stores. The order matches no other rule.
        _kioskStore.CurrentIssueChanged -= OnKioskCurrentIssueChanged;
        _kioskStore.GetIssueExecuted -= OnKioskGetIssueExecuted;
        _settingsStore.MarkSpeechOutputChanged -= OnMarkSpeechOutputChanged;
        _settingsStore.ArticleBackgroundChanged -= OnArticleBackgroundChanged;
        _settingsStore.ArticleFontChanged -= OnArticleFontChanged;
        _settingsStore.VoiceChanged -= OnVoiceChanged;
        _modalNavigationStore.CurrentViewModelChanged -= OnModalViewModelChanged;
        base.Dispose();
    }

    private void OnKioskCurrentIssueChanged()
    {
            CurrentIssue = _kioskStore.CurrentIssue;
    }

    private void OnKioskGetIssueExecuted()
    {
        // Focus goes to the sections when an issue is opened; auto-play then starts reading at
        // once.
        SectionIsFocused = true;

        if (_settingsStore.AutoArticlePlay) {
            SpeakArticleCommand.Execute(null);
        }
    }

    private void OnArticleChanged()
    {
        // Checked before the reset, which changes the synthesizer state.
        if (SynthIsSpeaking) {
            SynthIsContinuing = true;
        }

        ResetSpeechCommand.Execute(null);
        SetWebBrowserContentCommand.Execute(null);
    }

    private void OnArticleFontChanged()
    {
        // Zoom is raised too, so the view applies both after a font change.
        OnPropertyChanged(nameof(WebBrowserFont));            
        OnPropertyChanged(nameof(WebBrowserZoom));
    }

    private void OnModalViewModelChanged()
    {
        OnPropertyChanged(nameof(WebBrowserIsVisible));
    }

    private void OnArticleBackgroundChanged()
    {
        OnPropertyChanged(nameof(ArticleBackgroundBrush));
        OnPropertyChanged(nameof(ArticleBorderShadowOpacity));
    }

    private void OnMarkSpeechOutputChanged()
    {
        // Switching marking off clears the mark at once. Switching it on waits for the next
        // progress event.
        if (!_settingsStore.MarkSpeechOutput) {
            WebBrowserMarkProgress = 0;
        }
    }

    private void OnVoiceChanged()
    {
        // Speech is reset before the synthesizer is set up again, so the new voice starts from a
        // clean state.
        ResetSpeechCommand.Execute(null);
        SetSynthesizerCommand.Execute(null);
    }

    private void OnSpeakProgress(object sender, SpeakProgressEventArgs e)
    {
        // The character offset the synthesizer reports for the word being spoken.
        WebBrowserMarkProgress = e.CharacterPosition;
    }

    private void OnSpeakStateChanged(object sender, StateChangedEventArgs e)
    {
        OnPropertyChanged(nameof(SynthIsSpeaking));
        OnPropertyChanged(nameof(SynthIsActive));
        OnPropertyChanged(nameof(SpeechIconStateString));
        OnPropertyChanged(nameof(SpeechStateString));
    }

    private void OnSpeakCompleted(object sender, SpeakCompletedEventArgs e)
    {
        // A cancel flagged by an article change restarts speech on the new article. A plain cancel
        // clears the mark. Normal completion goes on to the next article.
        if (e.Cancelled && SynthIsContinuing) {
            SpeakArticleCommand.Execute(null);
            SynthIsContinuing = false;
        } else if (e.Cancelled) {
            WebBrowserMarkProgress = 0;
        } else {
            SpeakNextArticleCommand.Execute(null);
        }   
    }

    private string GetSpeechStateAsString()
    {
        switch (_synthesizer.State)
        {
            case SynthesizerState.Ready:
                return LocalizedStrings.Instance["ButtonSpeakArticle"];
            case SynthesizerState.Speaking:
                return LocalizedStrings.Instance["ButtonSpeakArticlePause"];
            case SynthesizerState.Paused:
                return LocalizedStrings.Instance["ButtonSpeakArticleContinue"];
            // Ready and any state not listed show the plain speak label.
            default:
                return LocalizedStrings.Instance["ButtonSpeakArticle"];
        }
    }

    private void UpdateSections()
    {
        // A null issue keeps the previous sections and selection.
        if (CurrentIssue == null) {
            return;
        }

        _sections.Clear();
        foreach (var section in CurrentIssue.Sections) {
            _sections.Add(section);
        }         

        // An issue with no sections gives a null selection. UpdateArticles then returns early and
        // the old articles stay.
        SelectedSection = Sections.FirstOrDefault();
        OnPropertyChanged(nameof(Sections));
    }

    private void UpdateArticles()
    {
        // A null section keeps the previous article list.
        if (SelectedSection == null) {
            return;
        }

        _articles.Clear();
        foreach (var article in SelectedSection.Articles) {
            _articles.Add(article);
        }

        // An empty section sets the selected article to null, which still resets speech.
        SelectedArticle = Articles.FirstOrDefault();
        OnPropertyChanged(nameof(Articles));
    }
}
