/*
 * Drives the kiosk browser screen. It holds the lists of papers, favourite papers and loaded
 * issues, tracks the selection in each, and copies the paper and issue selections into the shared
 * KioskStore. The kiosk commands are given this view model, and the public Update, Add and Delete
 * methods below are the way the lists get refilled or reordered. Each of those methods ends by
 * setting a selection, and that setter also raises the matching empty flag. Store, settings, modal
 * and speech events become focus requests, reloads and announcement text. The tab index and chosen
 * favourite are saved to settings when the main window closes and restored on the next start.
 */
using WelneZa.Commands;
using WelneZa.Commands.Kiosk;
using WelneZa.Commands.Navigation;
using WelneZa.Models;
using WelneZa.Services;
using WelneZa.Services.Firebase;
using WelneZa.Stores;
using WelneZa.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
    public class KioskBrowserViewModel : ViewModelBase
    {
        /// <summary>
        /// Index of the visible tab. The constructor restores it from settings and
        /// OnMainWindowClosing saves it back.
        /// </summary>
        private int _selectedTabIndex;

        /// <summary>
        /// These collections are created once and afterwards only cleared and refilled, so views
        /// bound through the read-only IEnumerable properties keep receiving change notifications.
        /// </summary>
        private readonly ObservableCollection<PaperViewModel> _papers;
        private readonly ObservableCollection<PaperViewModel> _favorites;
        private readonly ObservableCollection<Issue> _issues;

        private PaperViewModel _selectedPaper;
        private PaperIssue _selectedPaperIssue;

        private PaperViewModel _selectedFavoritePaper;
        private PaperIssue _selectedFavoritePaperIssue;

        private Issue _selectedIssue;

        /// <summary>
        /// The focus flags below are raised by the event handlers here. Each setter forces a
        /// false-then-true change when true is set twice, so a repeated request is still reported
        /// as a change.
        /// </summary>
        private bool _tabItemOfferIsFocused;
        private bool _tabItemFavoritesIsFocused;
        private bool _tabItemSavedIsFocused;
        private bool _tabItemMessagesIsFocused;
        private bool _tabItemFaqIsFocused;

        private bool _comboBoxPaperIsFocused;
        private bool _comboBoxFavoritesIsFocued;
        private bool _textBoxNoFavoritesIsFocused;

        private bool _comboBoxLoadedIssueIsFocused;
        private bool _textBoxNoIssuesIsFocused;

        private bool _isLoading;
        private string _announcement;

        private readonly KioskStore _kioskStore;
        private readonly UserStore _userStore;
        private readonly SettingsStore _settingsStore;
        private readonly ModalNavigationStore _modalNavigationStore;

        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                _selectedTabIndex = value;
                OnPropertyChanged(nameof(SelectedTabIndex));
            }
        }

        public IEnumerable<PaperViewModel> Papers => _papers;
        public IEnumerable<PaperViewModel> Favorites => _favorites;
        public IEnumerable<Issue> Issues => _issues;

        /// <summary>
        /// Nothing raises these when the collections change. They are raised only from the
        /// SelectedFavoritePaper and SelectedIssue setters, and every list mutation here ends by
        /// setting a selection, which keeps the flags current.
        /// </summary>
        public bool FavoritesIsEmpty => _favorites.Count == 0;
        public bool IssuesIsEmpty => _issues.Count == 0;

        public PaperViewModel SelectedPaper
        {
            get => _selectedPaper;
            set
            {
                _selectedPaper = value;
                // Stores the plain Paper in the KioskStore so commands working from the store see
                // the current choice. A null selection stores null through the ?. operator.
                _kioskStore.CurrentPaper = _selectedPaper?.GetPaper();
                OnPropertyChanged(nameof(SelectedPaper));
            }
        }

        public PaperIssue SelectedPaperIssue
        {
            get => _selectedPaperIssue;
            set
            {
                _selectedPaperIssue = value;
                OnPropertyChanged(nameof(SelectedPaperIssue));
            }
        }

        public PaperViewModel SelectedFavoritePaper
        {
            get => _selectedFavoritePaper;
            set
            {
                _selectedFavoritePaper = value;
                _kioskStore.CurrentFavoritePaper = _selectedFavoritePaper?.GetPaper();
                OnPropertyChanged(nameof(SelectedFavoritePaper));
                // FavoritesIsEmpty is raised here because every change to the favourites list ends
                // in this setter, so the view re-reads the count after the list has changed.
                OnPropertyChanged(nameof(FavoritesIsEmpty));
            }
        }

        public PaperIssue SelectedFavoritePaperIssue
        {
            get => _selectedFavoritePaperIssue;
            set
            {
                _selectedFavoritePaperIssue = value;
                OnPropertyChanged(nameof(SelectedFavoritePaperIssue));
            }
        }

        public Issue SelectedIssue
        {
            get => _selectedIssue;
            set
            {
                _selectedIssue = value;
                // The selected issue becomes the store's current issue. A null selection clears
                // it.
                _kioskStore.CurrentIssue = value;
                OnPropertyChanged(nameof(SelectedIssue));
                // As with favourites, the issue list's empty flag is refreshed here because every
                // issue list change ends by setting this property.
                OnPropertyChanged(nameof(IssuesIsEmpty));
            }
        }

        // Focussed related properties

        public bool TabItemOfferIsFocused
        {
            get
            {
                return _tabItemOfferIsFocused;
            }
            set
            {
                // When true is set while already true, the recursive call first stores false and
                // raises a change. The lines below then store true and raise again, so the binding
                // sees false then true. The recursion ends because false never passes this test.
                if(value && value == _tabItemOfferIsFocused)
                    TabItemOfferIsFocused = false;
                _tabItemOfferIsFocused = value;
                OnPropertyChanged(nameof(TabItemOfferIsFocused));
            }
        }

        public bool TabItemFavoritesIsFocused
        {
            get
            {
                return _tabItemFavoritesIsFocused;
            }
            set
            {
                // Same false-then-true re-trigger as TabItemOfferIsFocused.
                if (value && value == _tabItemFavoritesIsFocused)
                    TabItemFavoritesIsFocused = false;
                _tabItemFavoritesIsFocused = value;
                OnPropertyChanged(nameof(TabItemFavoritesIsFocused));
            }
        }

        public bool TabItemSavedIsFocused
        {
            get
            {
                return _tabItemSavedIsFocused;
            }
            set
            {
                if (value && value == _tabItemSavedIsFocused)
                    TabItemSavedIsFocused = false;
                _tabItemSavedIsFocused = value;
                OnPropertyChanged(nameof(TabItemSavedIsFocused));
            }
        }

        public bool TabItemMessagesIsFocused
        {
            get
            {
                return _tabItemMessagesIsFocused;
            }
            set
            {
                if (value && value == _tabItemMessagesIsFocused)
                    TabItemMessagesIsFocused = false;
                _tabItemMessagesIsFocused = value;
                OnPropertyChanged(nameof(TabItemMessagesIsFocused));
            }
        }

        public bool TabItemFaqIsFocused
        {
            get
            {
                return _tabItemFaqIsFocused;
            }
            set
            {
                if (value && value == _tabItemFaqIsFocused)
                    TabItemFaqIsFocused = false;
                _tabItemFaqIsFocused = value;
                OnPropertyChanged(nameof(TabItemFaqIsFocused));
            }
        }

        public bool ComboBoxPaperIsFocused
        {
            get
            {
                return _comboBoxPaperIsFocused;
            }
            set
            {
                // Same re-trigger pattern, so returning from an article focuses the paper combo
                // box again even if it was already flagged.
                if(value && value == _comboBoxPaperIsFocused)
                    ComboBoxPaperIsFocused = false;
                _comboBoxPaperIsFocused = value;
                OnPropertyChanged(nameof(ComboBoxPaperIsFocused));
            }
        }

        public bool ComboBoxFavoritesIsFocued
        {
            get
            {
                return _comboBoxFavoritesIsFocued;
            }
            set
            {
                if (value && value == _comboBoxFavoritesIsFocued)
                    ComboBoxFavoritesIsFocued = false;
                _comboBoxFavoritesIsFocued = value;
                OnPropertyChanged(nameof(ComboBoxFavoritesIsFocued));
            }
        }

        public bool TextBoxNoFavoritesIsFocused
        {
            get
            {
                return _textBoxNoFavoritesIsFocused;
            }
            set
            {
                if (value && value == _textBoxNoFavoritesIsFocused)
                    TextBoxNoFavoritesIsFocused = false;
                _textBoxNoFavoritesIsFocused = value;
                OnPropertyChanged(nameof(TextBoxNoFavoritesIsFocused));
            }
        }

        public bool ComboBoxLoadedIssueIsFocused
        {
            get
            {
                return _comboBoxLoadedIssueIsFocused;
            }
            set
            {
                if(value && value == _comboBoxLoadedIssueIsFocused)
                    ComboBoxLoadedIssueIsFocused = false;
                _comboBoxLoadedIssueIsFocused = value;
                OnPropertyChanged(nameof(ComboBoxLoadedIssueIsFocused));
            }
        }

        public bool TextBoxNoIssuesIsFocused
        {
            get
            {
                return _textBoxNoIssuesIsFocused;
            }
            set
            {
                if (value && value == _textBoxNoIssuesIsFocused)
                    TextBoxNoIssuesIsFocused = false;
                _textBoxNoIssuesIsFocused = value;
                OnPropertyChanged(nameof(TextBoxNoIssuesIsFocused));
            }
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public string DockLeftOrTop
        {
            get
            {
                // Gives the dock side as a string: "Left" when the screen is not split vertically,
                // otherwise "Top". The value is computed on each read, so OnSplitScreenChanged
                // must re-raise it.
                if (!_settingsStore.SplitVertically)
                    return "Left";
                return "Top";
            }
        }

        public AnnouncementsListViewModel AnnouncementsListViewModel { get; }
        /// <summary>
        /// These three read through to AnnouncementsListViewModel and have no storage of their own.
        /// ShowNumberOfAnnouncements is false at zero: 0 new gives false, 3 gives true.
        /// </summary>
        public int NumberOfNewAnnouncements => AnnouncementsListViewModel.NumberOfNewAnnouncements;
        public bool ShowNumberOfAnnouncements => AnnouncementsListViewModel.NumberOfNewAnnouncements > 0;
        public string AnnouncementsTabItemTitle => AnnouncementsListViewModel.NumberOfNewAnnouncementsString;

        /// <summary>
        /// Text for screen-reader announcement, set from SpeechAnnouncer events. Setting the same
        /// text again still raises the change.
        /// </summary>
        public string Announcement
        {
            get
            {
                return _announcement;
            }
            set
            {
                _announcement = value;
                OnPropertyChanged(nameof(Announcement));
            }
        }

        public ICommand LoadKioskCommand { get; }
        public ICommand GetIssueCommand { get; }
        public ICommand GetPapersCommand { get; }
        public ICommand GetAllFavoriteIssuesCommand { get; }
        public ICommand DeleteIssueCommand { get; }
        public ICommand AddFavoritePaperCommand { get; }
        public ICommand RemoveFavoritePaperCommand { get; }
        public ICommand RemoveIfFavoritePaperCommand { get; }
        public ICommand TraverseNextCommand { get; }
        public ICommand TraversePreviousCommand { get; }
        public ICommand FocusOnKioskTabCommand { get; }

        public KioskBrowserViewModel(KioskStore kioskStore, UserStore userStore, SettingsStore settingsStore,
                                     ModalNavigationStore modalNavigationStore, IApiService apiService,
                                     IAnnouncementService announcementService)
        {
            _kioskStore = kioskStore;
            _userStore = userStore;
            _settingsStore = settingsStore;
            _modalNavigationStore = modalNavigationStore;

            // The child view model is created and owned here, so Dispose both unsubscribes from it
            // and disposes it.
            AnnouncementsListViewModel = new AnnouncementsListViewModel(userStore, kioskStore, announcementService);
            AnnouncementsListViewModel.PropertyChanged += OnAnnouncementsViewModelPropertyChanged;

            LoadKioskCommand = new LoadKioskCommand(this, kioskStore, userStore);
            GetIssueCommand = new GetIssueCommand(this, kioskStore, settingsStore, apiService);
            GetPapersCommand = new GetPapersCommand(this, kioskStore, userStore, apiService);
            GetAllFavoriteIssuesCommand = new GetAllFavoriteIssuesCommand(this, kioskStore, apiService);
            DeleteIssueCommand = new DeleteIssueCommand(this, kioskStore, settingsStore);
            AddFavoritePaperCommand = new AddFavoritePaperCommand(this, kioskStore, settingsStore);
            RemoveFavoritePaperCommand = new DeleteFavoritePaperCommand(this, kioskStore, settingsStore);
            RemoveIfFavoritePaperCommand = new DeleteIfFavoritePaperCommand(this, kioskStore, settingsStore);

            TraverseNextCommand = new TraverseNextCommand();
            TraversePreviousCommand = new TraversePreviousCommand();
            FocusOnKioskTabCommand = new FocusOnKioskTabCommand(this, settingsStore);

            _papers = new ObservableCollection<PaperViewModel>();
            _favorites = new ObservableCollection<PaperViewModel>();
            _issues = new ObservableCollection<Issue>();

            // Each subscription to the stores and the SpeechAnnouncer singleton is removed in
            // Dispose. Without that, the longer-lived publishers would keep this view model
            // reachable and keep calling its handlers.
            _userStore.CurrentUserChanged += OnCurrentUserChanged;
            _settingsStore.SplitScreenChanged += OnSplitScreenChanged;
            _modalNavigationStore.CurrentViewModelChanged += OnModalViewModelChanged;
            _kioskStore.MoveFromArticleToKioskExecuted += OnMoveFromArticleToKioskExecuted;
            _kioskStore.MarkedAllAnnouncementsAsReadExecuted += OnMarkedAllAnnouncementsAsReadExecuted;
            _kioskStore.GetPapersExecuted += OnGetPapersExecuted;
            SpeechAnnouncer.Instance.AccessibleAnnouncement += OnAccessibleAnnouncement;

            // Restores the tab saved by OnMainWindowClosing. This runs last, after the collections
            // exist and the handlers are attached.
            FocusOnKioskTabCommand.Execute(_settingsStore.KioskTabPosition);
        }

        /// <summary>
        /// Removes every handler added in the constructor and disposes the owned announcements view
        /// model before the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            _userStore.CurrentUserChanged -= OnCurrentUserChanged;
            _settingsStore.SplitScreenChanged -= OnSplitScreenChanged;
            _modalNavigationStore.CurrentViewModelChanged -= OnModalViewModelChanged;
            _kioskStore.MoveFromArticleToKioskExecuted -= OnMoveFromArticleToKioskExecuted;
            _kioskStore.MarkedAllAnnouncementsAsReadExecuted -= OnMarkedAllAnnouncementsAsReadExecuted;
            _kioskStore.GetPapersExecuted -= OnGetPapersExecuted;
            
            AnnouncementsListViewModel.PropertyChanged -= OnAnnouncementsViewModelPropertyChanged;
            AnnouncementsListViewModel.Dispose();

            SpeechAnnouncer.Instance.AccessibleAnnouncement -= OnAccessibleAnnouncement;

            base.Dispose();
        }

        private void OnCurrentUserChanged()
        {
            // Runs synchronously on the UI thread, so the paper reload and any collection changes
            // it causes happen on the thread the bindings use. CanExecute is checked first, so a
            // command that is not ready is skipped.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (GetPapersCommand.CanExecute(null))
                    GetPapersCommand.Execute(null);
            }));
        }

        private void OnGetPapersExecuted()
        {
            // Fetches favourite issues after papers arrive, but only when the startup setting asks
            // for it.
            if (_settingsStore.GetFavoritePapersOnStartup)
            {
                if(GetAllFavoriteIssuesCommand.CanExecute(null))
                    GetAllFavoriteIssuesCommand.Execute(null);
            }
        }

        private void OnSplitScreenChanged()
        {
            OnPropertyChanged(nameof(DockLeftOrTop));
        }

        private void OnModalViewModelChanged()
        {
            // Runs on every modal change. Only a close returns focus to the offer tab, so opening
            // a modal does not move focus.
            if (!_modalNavigationStore.IsOpen)
                TabItemOfferIsFocused = true;
        }

        private void OnMoveFromArticleToKioskExecuted()
        {
            // When returning from an article, flags the offer tab first and then the paper combo
            // box.
            TabItemOfferIsFocused = true;
            ComboBoxPaperIsFocused = true;
        }

        private void OnAccessibleAnnouncement(object sender, string e)
        {
            Announcement = e;
        }

        private void OnAnnouncementsViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the count or its string are passed on. Both feed the same three
            // derived properties, so all three are raised for either.
            if (e.PropertyName == nameof(AnnouncementsListViewModel.NumberOfNewAnnouncements) ||
               (e.PropertyName == nameof(AnnouncementsListViewModel.NumberOfNewAnnouncementsString)))
            {
                OnPropertyChanged(nameof(NumberOfNewAnnouncements));
                OnPropertyChanged(nameof(ShowNumberOfAnnouncements));
                OnPropertyChanged(nameof(AnnouncementsTabItemTitle));
            }
        }

        private void OnMarkedAllAnnouncementsAsReadExecuted()
        {
            // After all announcements are marked read, focus moves to the messages tab.
            TabItemMessagesIsFocused = true;
        }

        /// <summary>
        /// Rebuilds the paper list from scratch and flags each entry the store reports as a
        /// favourite. It then selects the first paper, which also writes it to the store. Empty
        /// input leaves the list empty and the selection null.
        /// </summary>
        public void UpdatePapers(IEnumerable<Paper> papers)
        {
            _papers.Clear();

            foreach (var p in papers)
            {
                PaperViewModel paper = new PaperViewModel(p);
                _papers.Add(paper);

                if (_kioskStore.IsFavoritePaper(p))
                    paper.IsFavorite = true;
            }

            SelectedPaper = _papers.FirstOrDefault();
        }

        /// <summary>
        /// Fills favourites in reverse input order, matching AddFavoritePaper, which puts new
        /// entries at index 0: input A, B, C shows C, B, A. The selection is restored by the Code
        /// saved in settings, falling back to the first entry, or null when the list is empty.
        /// </summary>
        public void UpdateFavorites(IEnumerable<Paper> favorites)
        {
            _favorites.Clear();

            foreach (var f in favorites.Reverse())
                _favorites.Add(new PaperViewModel(f));

            PaperViewModel foundItem = _favorites.FirstOrDefault(paper => paper.Code == _settingsStore.SelectedFavoritePaper);

            if (foundItem != null)
            {
                SelectedFavoritePaper = foundItem;
            }
            else
            {
                SelectedFavoritePaper = _favorites.FirstOrDefault();
            }
        }

        /// <summary>
        /// Copies fresh issue dates onto the existing favourite entries, matched by Paper equality,
        /// without rebuilding the list, so the current selection stays. Favourites missing from the
        /// input keep their old dates.
        /// </summary>
        public void UpdateFavoritesIssueDates(IEnumerable<Paper> papers)
        {
            foreach (var favoritePaper in _favorites)
            {
                Paper foundPaper = papers.FirstOrDefault(paper => paper.Equals(favoritePaper.GetPaper()));

                if(foundPaper != null)
                    favoritePaper.IssueDates = foundPaper.IssueDates;
            }
        }

        /// <summary>
        /// Does nothing unless the entry is already flagged as favourite. Remove then Insert moves
        /// an existing entry to the top instead of duplicating it, and an entry not yet in the list
        /// is simply inserted.
        /// </summary>
        public void AddFavoritePaper(PaperViewModel favoritePaper)
        {
            if (favoritePaper.IsFavorite)
            {
                _favorites.Remove(favoritePaper);
                _favorites.Insert(0, favoritePaper);
                SelectedFavoritePaper = favoritePaper;
            }
        }

        /// <summary>
        /// The favourites list may hold a different object for the same paper, so the entry in the
        /// full list is found through PaperViewModel equality before its flag is cleared. The new
        /// first favourite, or null, is then selected.
        /// </summary>
        public void DeleteFavoritePaper(PaperViewModel favoritePaper)
        {
            _favorites.Remove(favoritePaper);

            PaperViewModel foundItem = _papers.FirstOrDefault(paper => paper.Equals(favoritePaper));
            if (foundItem != null)
                foundItem.IsFavorite = false;

            SelectedFavoritePaper = _favorites.FirstOrDefault();
        }

        /// <summary>
        /// Clears all favourites and every favourite flag. Setting the selection to null also
        /// raises FavoritesIsEmpty.
        /// </summary>
        public void DeleteAllFavoritePapers()
        {
            _favorites.Clear();

            foreach (var paper in _papers)
                paper.IsFavorite = false;

            SelectedFavoritePaper = null;
        }

        /// <summary>
        /// Reverses the input like UpdateFavorites, so the last issue given is shown first and
        /// selected.
        /// </summary>
        public void UpdateIssues(IEnumerable<Issue> issues)
        {
            _issues.Clear();

            foreach (var i in issues.Reverse())
                _issues.Add(i);

            SelectedIssue = _issues.FirstOrDefault();
        }

        /// <summary>
        /// Moves or inserts the issue at the top and selects it, which also makes it the store's
        /// current issue.
        /// </summary>
        public void AddIssue(Issue issue)
        {
            _issues.Remove(issue);
            _issues.Insert(0, issue);

            SelectedIssue = issue;
        }

        /// <summary>
        /// After removal the first remaining issue is selected, or null when none are left.
        /// </summary>
        public void DeleteIssue(Issue issue)
        {
            _issues.Remove(issue);
            SelectedIssue = _issues.FirstOrDefault();
        }

        public void DeleteAllIssues()
        {
            _issues.Clear();
            SelectedIssue = null;
        }

        /// <summary>
        /// Saves the tab index and the selected favourite's Code so the next start can restore
        /// both. With no favourite selected, the saved Code is null.
        /// </summary>
        public void OnMainWindowClosing(object sender, CancelEventArgs e)
        {
            _settingsStore.KioskTabPosition = _selectedTabIndex;
            _settingsStore.SelectedFavoritePaper = _selectedFavoritePaper?.Code;
        }
    }
}
