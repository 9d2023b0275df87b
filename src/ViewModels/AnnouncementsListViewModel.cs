/*
 * Holds the signed-in user's announcements as AnnouncementViewModel items, together with the count
 * of unread ones. When the current user changes, it fetches announcements through
 * GetAnnouncementsCommand, or clears the list on logout. SetAnnouncements replaces the list from
 * server data. MarkReadAnnouncements then flags each item against a read set, updates the counter
 * and title text, and speaks a notice when unread items exist. The three visibility flags derive
 * from login state and list size.
 */
using WelneZa.Commands.Kiosk;
using WelneZa.Models;
using WelneZa.Services.Firebase;
using WelneZa.Stores;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System;
using System.Collections.Generic;
using WelneZa.Resources;
using WelneZa.Util;

namespace WelneZa.ViewModels
{
    public class AnnouncementsListViewModel : ViewModelBase
    {

        private int _numberOfNewAnnouncements = 0;

        /// <summary>
        /// The setter also raises IsNewAnnouncementsNotEmpty, because that flag is computed from
        /// the same field.
        /// </summary>
        public int NumberOfNewAnnouncements
        {
            get { return _numberOfNewAnnouncements; }
            private set
            {
                _numberOfNewAnnouncements = value;
                OnPropertyChanged(nameof(NumberOfNewAnnouncements));
                OnPropertyChanged(nameof(IsNewAnnouncementsNotEmpty));
            }
        }

        /// <summary>
        /// Starts as the bare title; MarkReadAnnouncements later appends the unread count and a
        /// full stop.
        /// </summary>
        private string _numberOfNewAnnouncementsString = LocalizedStrings.Instance["TextBlockMessagesTitle"];

        public string NumberOfNewAnnouncementsString
        {
            get { return _numberOfNewAnnouncementsString; }
            set
            {
                _numberOfNewAnnouncementsString = value;
                OnPropertyChanged(nameof(NumberOfNewAnnouncementsString));
            }
        }

        private readonly ObservableCollection<AnnouncementViewModel> _announcements;

        public IEnumerable<AnnouncementViewModel> Announcements => _announcements;

        private readonly UserStore _userStore;

        /// <summary>
        /// When logged out, only IsUserUnauthorized is true. When logged in, exactly one of the
        /// empty and not-empty flags is true. So exactly one of these three flags holds at any
        /// time.
        /// </summary>
        public bool IsUserUnauthorized => !_userStore.UserIsLoggedIn;
        public bool IsAnnouncementsEmpty => _announcements.Count == 0 && _userStore.UserIsLoggedIn;
        public bool IsAnnouncementsNotEmpty => _announcements.Count > 0 && _userStore.UserIsLoggedIn;
        public bool IsNewAnnouncementsNotEmpty => _numberOfNewAnnouncements > 0;

        public ICommand GetAnnouncementsCommand { get; }
        public ICommand MarkAnnouncementsAsReadCommand { get; }

        public AnnouncementsListViewModel(UserStore userStore, KioskStore kioskStore, IAnnouncementService announcementService)
        {
            _userStore = userStore;
            _userStore.CurrentUserChanged += OnCurrentUserChanged;
            GetAnnouncementsCommand = new GetAnnouncementsCommand(this, announcementService, kioskStore);
            MarkAnnouncementsAsReadCommand = new MarkAnnouncementsAsReadCommand(this, kioskStore);
            _announcements = new ObservableCollection<AnnouncementViewModel>();
        }
        public override void Dispose()
        {
            _userStore.CurrentUserChanged -= OnCurrentUserChanged;
            base.Dispose();
        }

        /// <summary>
        /// Changes to the collection go through Dispatcher.Invoke because the view binds the
        /// ObservableCollection, and WPF requires such collection changes on the UI thread. The
        /// three flags are raised afterwards so they reflect the new login state.
        /// </summary>
        private void OnCurrentUserChanged()
        {
            if (_userStore.CurrentUser != null)
                System.Windows.Application.Current.Dispatcher.Invoke(() => GetAnnouncementsCommand.Execute(null));
            else
                System.Windows.Application.Current.Dispatcher.Invoke(() => { _announcements.Clear(); MarkReadAnnouncements(Array.Empty<Announcement>()); });

            OnPropertyChanged(nameof(IsUserUnauthorized));
            OnPropertyChanged(nameof(IsAnnouncementsEmpty));
            OnPropertyChanged(nameof(IsAnnouncementsNotEmpty));
        }

        public void SetAnnouncements(IEnumerable<Announcement> serverAnnouncements)
        {
            // Clearing first makes a repeated call replace the list rather than append to it. The
            // items are rebuilt from the server announcements, so read flags set earlier stay on
            // the discarded items, and NumberOfNewAnnouncements is not recomputed here.
            _announcements.Clear();
            foreach (Announcement announcement in serverAnnouncements)
            {
                _announcements.Add(new AnnouncementViewModel(announcement));
            }
            OnPropertyChanged(nameof(IsAnnouncementsEmpty));
            OnPropertyChanged(nameof(IsAnnouncementsNotEmpty));
        }

        public void MarkReadAnnouncements(IEnumerable<Announcement> readAnnouncements)
        {
            // Items are matched to the read set by Name only. Example: items A, B and C with the
            // read set {A} gives A.IsRead true, B and C false, and a count of 2.
            HashSet<string?> readAnnouncementNames = new HashSet<string?>(readAnnouncements.Select(a => a.Name));
            int numberOfNewAnnouncements = 0;
            foreach (AnnouncementViewModel announcement in _announcements)
            {
                bool isRead = readAnnouncementNames.Contains(announcement.Name);
                if (!isRead)
                    numberOfNewAnnouncements++;
                announcement.IsRead = isRead;
            }

            NumberOfNewAnnouncements = numberOfNewAnnouncements;
            
            // The singular text carries no number. Any other count, zero included, fills the
            // plural format, so 2 gives the title, a comma, the plural text with 2, and a full
            // stop.
            string announcementString =
                numberOfNewAnnouncements == 1
                    ? LocalizedStrings.Instance["AnnouncementsNewSingular"]
                    : string.Format(LocalizedStrings.Instance["AnnouncementsNewPlural"], numberOfNewAnnouncements);
            NumberOfNewAnnouncementsString = LocalizedStrings.Instance["TextBlockMessagesTitle"] + ", " + announcementString + ".";

            // Speech plays only when something is unread; a count of zero still updates the title
            // text.
            if (numberOfNewAnnouncements > 0)
            {
                SpeechAnnouncer.Instance.AnnounceTextAccessible(new SpeechAnnouncement()
                {
                    Text = announcementString,
                    Sound = Sound.NewAnnouncement,
                    IsVeryImportant = true
                });
            }
        }
    }
}
