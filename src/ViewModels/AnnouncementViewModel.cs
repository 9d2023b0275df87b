/*
 * One announcement in the messages list, with whether the reader has marked it read.
 */
using WelneZa.Models;
using System;

namespace WelneZa.ViewModels
{
    public class AnnouncementViewModel : ViewModelBase
    {
        private readonly Announcement _announcement;
        /// <summary>
        /// Starts false for every new instance; the constructor does not read it from the
        /// announcement, so whoever builds the list has to set it.
        /// </summary>
        private bool _isRead;

        public AnnouncementViewModel(Announcement announcement)
        {
            _announcement = announcement;
        }

        /// <summary>
        /// These four read through to the wrapped announcement on each get and never raise a change
        /// notification of their own.
        /// </summary>
        public string Name => _announcement.Name;
        public string Subject => _announcement.Subject;
        public string Body => _announcement.Body;
        public DateTime Date => _announcement.Date;

        public bool IsRead
        {
            get => _isRead;
            set
            {
                // The change is raised on every set, also when the value stays the same.
                _isRead = value;
                OnPropertyChanged(nameof(IsRead));
            }
        }

        public Announcement GetAnnouncement()
        {
            return _announcement;
        }
    }
}
