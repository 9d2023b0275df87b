using WelneZa.Commands;
using WelneZa.Commands.Kiosk;
using WelneZa.Commands.Navigation;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace WelneZa.ViewModels {

    /// <summary>
    /// Backs the kiosk pane: the paper offer, favourite papers and saved issues, and the focus
    /// flags the view binds to for keyboard navigation.
    /// </summary>
    public class KioskBrowserViewModel : ViewModelBase {

        #region Fields

        private int _selectedTabIndex;

        private readonly ObservableCollection<PaperViewModel> _papers;
        private readonly ObservableCollection<PaperViewModel> _favorites;
        private readonly ObservableCollection<Issue> _issues;

        private PaperViewModel _selectedPaper;
        private PaperIssue _selectedPaperIssue;

        private PaperViewModel _selectedFavoritePaper;
        private PaperIssue _selectedFavoritePaperIssue;

        private Issue _selectedIssue;

        private bool _tabItemOfferIsFocused;
        private bool _tabItemFavoritesIsFocused;
        private bool _tabItemSavedIsFocused;
        private bool _tabItemFaqIsFocused;

        private bool _comboBoxPaperIsFocused;
        private bool _comboBoxFavoritesIsFocued;
        private bool _textBoxNoFavoritesIsFocused;

        private bool _comboBoxLoadedIssueIsFocused;
        private bool _textBoxNoIssuesIsFocused;

        private bool _isLoading;

        private readonly KioskStore _kioskStore;
        private readonly UserStore _userStore;
        private readonly SettingsStore _settingsStore;
        private readonly ModalNavigationStore _modalNavigationStore;

        #endregion Fields

        #region Properties

        public int SelectedTabIndex {
            get => _selectedTabIndex;
            set {
                _selectedTabIndex = value;
                OnPropertyChanged(nameof(SelectedTabIndex));
            }
        }

        public IEnumerable<PaperViewModel> Papers => _papers;

        public IEnumerable<PaperViewModel> Favorites => _favorites;

        public IEnumerable<Issue> Issues => _issues;

        public bool FavoritesIsEmpty => _favorites.Count == 0;

        public bool IssuesIsEmpty => _issues.Count == 0;

        public PaperViewModel SelectedPaper {
            get => _selectedPaper;
            set {
                _selectedPaper = value;
                // Keeps the store in step with the selection so the menu bar's add-to-favourites
                // text and state follow it. A null selection clears the store's current paper.
                _kioskStore.CurrentPaper = _selectedPaper?.GetPaper();
                OnPropertyChanged(nameof(SelectedPaper));
            }
        }

        public PaperIssue SelectedPaperIssue {
            get => _selectedPaperIssue;
            set {
                _selectedPaperIssue = value;
                OnPropertyChanged(nameof(SelectedPaperIssue));
            }
        }

        public PaperViewModel SelectedFavoritePaper {
            get => _selectedFavoritePaper;
            set {
                _selectedFavoritePaper = value;
                // Also raises FavoritesIsEmpty, because every add, remove or clear of favourites
                // ends by assigning this property. That is the only place the empty flag is
                // refreshed.
                _kioskStore.CurrentFavoritePaper = _selectedFavoritePaper?.GetPaper();
                OnPropertyChanged(nameof(SelectedFavoritePaper));
                OnPropertyChanged(nameof(FavoritesIsEmpty));
            }
        }

        public PaperIssue SelectedFavoritePaperIssue {
            get => _selectedFavoritePaperIssue;
            set {
                _selectedFavoritePaperIssue = value;
                OnPropertyChanged(nameof(SelectedFavoritePaperIssue));
            }
        }

        public Issue SelectedIssue {
            get => _selectedIssue;
            set {
                _selectedIssue = value;
                // Raises IssuesIsEmpty for the same reason as SelectedFavoritePaper: each change
                // to the issue list ends by setting this property.
                _kioskStore.CurrentIssue = value;
                OnPropertyChanged(nameof(SelectedIssue));
                OnPropertyChanged(nameof(IssuesIsEmpty));
            }
        }

        /// <summary>
        /// The other focus flags below follow the same reset-then-set pattern. See
        /// TabItemOfferIsFocused.
        /// </summary>
        public bool TabItemOfferIsFocused {
            get => _tabItemOfferIsFocused;
            set {
                // Setting true while already true first drops the flag to false. That raises a
                // change for false and then for true, so the view sees a real transition and moves
                // focus again. Without the reset, a second request to focus the same element would
                // have no effect.
                if (value && value == _tabItemOfferIsFocused) {
                    // Goes through the property rather than the field so a PropertyChanged for
                    // false is raised. The nested call passes false, so it cannot recurse further.
                    TabItemOfferIsFocused = false;
                }
                _tabItemOfferIsFocused = value;
                OnPropertyChanged(nameof(TabItemOfferIsFocused));
            }
        }

        public bool TabItemFavoritesIsFocused {
            get => _tabItemFavoritesIsFocused;
            set {
                if (value && value == _tabItemFavoritesIsFocused) {
                    TabItemFavoritesIsFocused = false;
                }
                _tabItemFavoritesIsFocused = value;
                OnPropertyChanged(nameof(TabItemFavoritesIsFocused));
            }
        }

        public bool TabItemSavedIsFocused {
            get => _tabItemSavedIsFocused;
            set {
                if (value && value == _tabItemSavedIsFocused) {
                    TabItemSavedIsFocused = false;
                }
                _tabItemSavedIsFocused = value;
                OnPropertyChanged(nameof(TabItemSavedIsFocused));
            }
        }

        public bool TabItemFaqIsFocused {
            get => _tabItemFaqIsFocused;
            set {
                if (value && value == _tabItemFaqIsFocused) {
                    TabItemFaqIsFocused = false;
                }
                _tabItemFaqIsFocused = value;
                OnPropertyChanged(nameof(TabItemFaqIsFocused));
            }
        }

        public bool ComboBoxPaperIsFocused {
            get => _comboBoxPaperIsFocused;
            set {
                if (value && value == _comboBoxPaperIsFocused) {
                    ComboBoxPaperIsFocused = false;
                }
                _comboBoxPaperIsFocused = value;
                OnPropertyChanged(nameof(ComboBoxPaperIsFocused));
            }
        }

        public bool ComboBoxFavoritesIsFocued {
            get => _comboBoxFavoritesIsFocued;
            set {
                if (value && value == _comboBoxFavoritesIsFocued) {
                    ComboBoxFavoritesIsFocued = false;
                }
                _comboBoxFavoritesIsFocued = value;
                OnPropertyChanged(nameof(ComboBoxFavoritesIsFocued));
            }
        }

        public bool TextBoxNoFavoritesIsFocused {
            get => _textBoxNoFavoritesIsFocused;
            set {
                if (value && value == _textBoxNoFavoritesIsFocused) {
                    TextBoxNoFavoritesIsFocused = false;
                }
                _textBoxNoFavoritesIsFocused = value;
                OnPropertyChanged(nameof(TextBoxNoFavoritesIsFocused));
            }
        }

        public bool ComboBoxLoadedIssueIsFocused {
            get => _comboBoxLoadedIssueIsFocused;
            set {
                if (value && value == _comboBoxLoadedIssueIsFocused) {
                    ComboBoxLoadedIssueIsFocused = false;
                }
                _comboBoxLoadedIssueIsFocused = value;
                OnPropertyChanged(nameof(ComboBoxLoadedIssueIsFocused));
            }
        }

        public bool TextBoxNoIssuesIsFocused {
            get => _textBoxNoIssuesIsFocused;
            set {
                if (value && value == _textBoxNoIssuesIsFocused) {
                    TextBoxNoIssuesIsFocused = false;
                }
                _textBoxNoIssuesIsFocused = value;
                OnPropertyChanged(nameof(TextBoxNoIssuesIsFocused));
            }
        }

        public bool IsLoading {
            get => _isLoading;
            set {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        /// <summary>
        /// The dock side is inverted relative to the setting: a vertical split docks the kiosk pane
        /// at the top, otherwise at the left.
        /// </summary>
        public string DockLeftOrTop => _settingsStore.SplitVertically ? "Top" : "Left";

        #endregion Properties

        #region Commands

        public ICommand LoadKioskCommand { get; }
        public ICommand GetIssueCommand { get; }
        public ICommand GetPapersCommand { get; }

        public ICommand DeleteIssueCommand { get; }

        public ICommand AddFavoritePaperCommand { get; }
        public ICommand RemoveFavoritePaperCommand { get; }
        public ICommand RemoveIfFavoritePaperCommand { get; }

        public ICommand TraverseNextCommand { get; }
        public ICommand TraversePreviousCommand { get; }
        public ICommand FocusOnKioskTabCommand { get; }

        #endregion Commands

        public KioskBrowserViewModel(KioskStore kioskStore, UserStore userStore, SettingsStore settingsStore, ModalNavigationStore modalNavigationStore, IApiService apiService) {

            _kioskStore = kioskStore;
            _userStore = userStore;
            _settingsStore = settingsStore;
            _modalNavigationStore = modalNavigationStore;

            LoadKioskCommand = new LoadKioskCommand(this, kioskStore, userStore);
            GetIssueCommand = new GetIssueCommand(this, kioskStore, apiService);
            GetPapersCommand = new GetPapersCommand(this, kioskStore, userStore, apiService);
            DeleteIssueCommand = new DeleteIssueCommand(this, kioskStore);
            AddFavoritePaperCommand = new AddFavoritePaperCommand(this, kioskStore);
            RemoveFavoritePaperCommand = new DeleteFavoritePaperCommand(this, kioskStore);
            RemoveIfFavoritePaperCommand = new DeleteIfFavoritePaperCommand(this, kioskStore);
            TraverseNextCommand = new TraverseNextCommand();
            TraversePreviousCommand = new TraversePreviousCommand();
            FocusOnKioskTabCommand = new FocusOnKioskTabCommand(this, settingsStore);

            _papers = new ObservableCollection<PaperViewModel>();
            _favorites = new ObservableCollection<PaperViewModel>();
            _issues = new ObservableCollection<Issue>();

            _userStore.CurrentUserChanged += OnCurrentUserChanged;
            _settingsStore.SplitScreenChanged += OnSplitScreenChanged;
            _modalNavigationStore.CurrentViewModelChanged += OnModalViewModelChanged;
            _kioskStore.MoveFromArticleToKioskExecuted += OnMoveFromArticleToKioskExecuted;

            // Restores the tab saved by OnMainWindowClosing. It runs after the commands exist,
            // because it is itself one of them.
            FocusOnKioskTabCommand.Execute(_settingsStore.KioskTabPosition);
        }

        public override void Dispose() {

            _userStore.CurrentUserChanged -= OnCurrentUserChanged;
            _settingsStore.SplitScreenChanged -= OnSplitScreenChanged;
            _modalNavigationStore.CurrentViewModelChanged -= OnModalViewModelChanged;
            _kioskStore.MoveFromArticleToKioskExecuted -= OnMoveFromArticleToKioskExecuted;

            base.Dispose();
        }

        private void OnCurrentUserChanged() {
            // The user-changed event can be raised off the UI thread, for example after a login
            // call. Reloading papers touches the bound ObservableCollections, so it must run on
            // the dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke(() => {
                GetPapersCommand.Execute(null);
            });
        }

        private void OnSplitScreenChanged() {
            OnPropertyChanged(nameof(DockLeftOrTop));
        }

        /// <summary>
        /// When a modal closes, focus goes back to the offer tab so keyboard users are not left on
        /// a dismissed dialog.
        /// </summary>
        private void OnModalViewModelChanged() {
            if (!_modalNavigationStore.IsOpen) {
                TabItemOfferIsFocused = true;
            }
        }

        private void OnMoveFromArticleToKioskExecuted() {
            // The tab is focused before the combo box so the combo box is visible when it takes
            // focus.
            TabItemOfferIsFocused = true;
            ComboBoxPaperIsFocused = true;
        }

        /// <summary>
        /// Rebuilds the offer list and flags papers already in favourites. On an empty input the
        /// selection becomes null, which also clears the store's current paper.
        /// </summary>
        public void UpdatePapers(IEnumerable<Paper> papers) {
            _papers.Clear();
            foreach (var paper in papers) {
                var paperViewModel = new PaperViewModel(paper);
                _papers.Add(paperViewModel);
                if (_kioskStore.IsFavoritePaper(paper)) {
                    paperViewModel.IsFavorite = true;
                }
            }
            SelectedPaper = _papers.FirstOrDefault();
        }

        public void UpdateFavorites(IEnumerable<Paper> favorites) {
            _favorites.Clear();
            // Favourites arrive oldest first and are shown newest first. This matches
            // AddFavoritePaper inserting at index 0.
            foreach (var paper in favorites.Reverse()) {
                _favorites.Add(new PaperViewModel(paper));
            }
            SelectedFavoritePaper = _favorites.FirstOrDefault();
        }

        /// <summary>
        /// Only copies issue dates onto existing favourites. Papers with no matching favourite are
        /// ignored, and favourites with no match keep their old dates.
        /// </summary>
        public void UpdateFavoritesIssueDates(IEnumerable<Paper> papers) {
            foreach (var favoritePaper in _favorites) {
                var matchingPaper = papers.FirstOrDefault(paper => paper.Equals(favoritePaper.GetPaper()));
                if (matchingPaper != null) {
                    favoritePaper.IssueDates = matchingPaper.IssueDates;
                }
            }
        }

        /// <summary>
        /// Acts only if the command has already marked the paper as favourite. The
        /// remove-then-insert moves an existing entry to the top instead of duplicating it.
        /// </summary>
        public void AddFavoritePaper(PaperViewModel favoritePaper) {
            if (favoritePaper.IsFavorite) {
                _favorites.Remove(favoritePaper);
                _favorites.Insert(0, favoritePaper);
                SelectedFavoritePaper = favoritePaper;
            }
        }

        public void DeleteFavoritePaper(PaperViewModel favoritePaper) {
            _favorites.Remove(favoritePaper);
            // Matching uses PaperViewModel equality, so the offer entry loses its favourite mark
            // even when it is a different instance from the one removed.
            var matchingPaper = _papers.FirstOrDefault(paper => paper.Equals(favoritePaper));
            if (matchingPaper != null) {
                matchingPaper.IsFavorite = false;
            }
            SelectedFavoritePaper = _favorites.FirstOrDefault();
        }

        public void DeleteAllFavoritePapers() {
            _favorites.Clear();
            foreach (var paper in _papers) {
                paper.IsFavorite = false;
            }
            SelectedFavoritePaper = null;
        }

        public void UpdateIssues(IEnumerable<Issue> issues) {
            _issues.Clear();
            // Reversed for the same newest-first order that AddIssue keeps by inserting at index
            // 0.
            foreach (var issue in issues.Reverse()) {
                _issues.Add(issue);
            }
            SelectedIssue = _issues.FirstOrDefault();
        }

        public void AddIssue(Issue issue) {
            // Removing before inserting keeps a re-fetched issue from appearing twice. It is moved
            // to the top instead.
            _issues.Remove(issue);
            _issues.Insert(0, issue);
            SelectedIssue = issue;
        }

        public void DeleteIssue(Issue issue) {
            _issues.Remove(issue);
            SelectedIssue = _issues.FirstOrDefault();
        }

        public void DeleteAllIssues() {
            _issues.Clear();
            SelectedIssue = null;
        }

        /// <summary>
        /// Persists only the tab index. Selections are rebuilt from the stores on the next start.
        /// </summary>
        public void OnMainWindowClosing(object sender, System.ComponentModel.CancelEventArgs e) {
            _settingsStore.KioskTabPosition = _selectedTabIndex;
        }
    }
}
