/*
 * Keeps in-memory lists of browsed papers, favourite papers, downloaded issues and read
 * announcements, plus the paper, favourite, issue and article currently selected. Load fills the
 * favourites, issues and read announcements from the kiosk storage. Browsed papers arrive only
 * through UpdatePapers and are never stored. Each add or delete changes both the list and the
 * storage in the same call. The public Invoke methods only raise events, so one view can signal
 * others through this shared store.
 */
using WelneZa.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace WelneZa.Stores
{
    public class KioskStore : StoreBase
    {
        private readonly Models.Kiosk _kiosk;

        private readonly List<Paper> _currentPapers;
        private readonly List<Paper> _favorites;
        private readonly List<Issue> _issues;
        private readonly List<Announcement> _readAnnouncements;

        private Paper _currentPaper;
        private Paper _currentFavoritePaper;
        private Issue _currentIssue;
        private IssueSectionArticle _currentArticle;

        public event Action CurrentPaperChanged;
        public event Action CurrentFavoritePaperChanged;
        public event Action CurrentIssueChanged;
        public event Action CurrentArticleChanged;
        public event Action GetIssueExecuted;
        public event Action GetPapersExecuted;
        public event Action MarkedAllAnnouncementsAsReadExecuted;
        public event Action MoveFromArticleToKioskExecuted;

        public KioskStore(Models.Kiosk kiosk)
        {
            _kiosk = kiosk;

            _currentPapers = new List<Paper>();
            _favorites = new List<Paper>();
            _issues = new List<Issue>();
            _readAnnouncements = new List<Announcement>();
        }

        /// <summary>
        /// Setting any of the four current-selection properties raises its event, even when the
        /// value is unchanged or null; nothing is stored.
        /// </summary>
        public Paper CurrentPaper
        {
            get => _currentPaper;
            set
            {
                _currentPaper = value;
                CurrentPaperChanged?.Invoke();
            }
        }
        public readonly int MaxIssues = 100000;

        public Paper CurrentFavoritePaper
        {
            get => _currentFavoritePaper;
            set
            {
                _currentFavoritePaper = value;
                CurrentFavoritePaperChanged?.Invoke();
            }
        }

        public Issue CurrentIssue
        {
            get => _currentIssue;
            set
            {
                _currentIssue = value;
                CurrentIssueChanged?.Invoke();
            }
        }

        public IssueSectionArticle CurrentArticle
        {
            get => _currentArticle;
            set
            {
                _currentArticle = value;
                CurrentArticleChanged?.Invoke();
            }
        }

        /// <summary>
        /// These return the live lists typed as IEnumerable, not copies, so enumerating one while a
        /// store method changes it throws InvalidOperationException.
        /// </summary>
        public IEnumerable<Paper> CurrentPapers => _currentPapers;
        public IEnumerable<Paper> Favorites => _favorites;
        public IEnumerable<Issue> Issues => _issues;
        public IEnumerable<Announcement> ReadAnnouncements => _readAnnouncements;

        /// <summary>
        /// Runs once through Load and replaces the three stored collections with what storage
        /// returns; no selection or Executed event is raised.
        /// </summary>
        protected override void Initialize()
        {
            IEnumerable<Paper> favorites = _kiosk.GetFavoritePapers();
            IEnumerable<Issue> issues = _kiosk.GetIssues();
            IEnumerable<Announcement> readAnnouncements = _kiosk.GetAnnouncements();

            _favorites.Clear();
            _favorites.AddRange(favorites);

            _issues.Clear();
            _issues.AddRange(issues);

            _readAnnouncements.Clear();
            _readAnnouncements.AddRange(readAnnouncements);
        }

        /// <summary>
        /// Replaces the browsed papers in memory only. GetPapersExecuted fires only when
        /// InvokeGetPapersExecuted is called.
        /// </summary>
        public void UpdatePapers(IEnumerable<Paper> papers)
        {
            _currentPapers.Clear();
            _currentPapers.AddRange(papers);
        }

        #region Execute
        /// <summary>
        /// These methods change no state; with no handler attached they do nothing.
        /// </summary>
        public void InvokeMoveFromArticleToKioskExecuted()
        {
            MoveFromArticleToKioskExecuted?.Invoke();
        }
        public void InvokeGetIssueExecuted()
        {
            GetIssueExecuted?.Invoke();
        }
        public void InvokeGetPapersExecuted()
        {
            GetPapersExecuted?.Invoke();
        }
        public void InvokeMarkedAllAnnouncementsAsReadExecuted()
        {
            MarkedAllAnnouncementsAsReadExecuted?.Invoke();
        }
        #endregion

        /// <summary>
        /// Matches on paper code and exact DateTime equality, so the time of day counts: midnight
        /// and 06:00 on the same day are different issues. Returns null when nothing matches.
        /// </summary>
        public Issue GetIssue(string paperCode, DateTime issueDate)
        {
            return Issues.FirstOrDefault(i => i.PaperCode == paperCode && i.Date == issueDate);
        }

        /// <summary>
        /// An issue with the same paper code and date is first deleted from both the list and
        /// storage, so at most one remains per key. New issues go to the end of the list, so
        /// trimming removes the front one: with MaxIssues at 100000, adding the 100001st issue
        /// deletes the one at index 0.
        /// </summary>
        public void AddIssue(Issue issue)
        {
            Issue localIssue = GetIssue(issue.PaperCode, issue.Date);
            if (localIssue != null)
            {
                DeleteIssue(localIssue);
            }

            _issues.Add(issue);
            _kiosk.AddIssue(issue);

            if (_issues.Count > MaxIssues)
            {
                DeleteIssue(_issues.First());
            }
        }

        /// <summary>
        /// Acts only when a matching issue exists; otherwise nothing is stored. The incoming object
        /// takes the stored IssueId before the storage update and moves to the end of the list.
        /// </summary>
        public void UpdateIssue(Issue issue)
        {
            Issue localIssue = GetIssue(issue.PaperCode, issue.Date);
            if (localIssue != null)
            {
                issue.IssueId = localIssue.IssueId;

                _issues.Remove(localIssue);
                _issues.Add(issue);
                _kiosk.UpdateIssue(issue);
            }
        }

        public void DeleteIssue(Issue issue)
        {
            _issues.Remove(issue);
            _kiosk.DeleteIssue(issue);
        }

        /// <summary>
        /// Storage deletes run inside ForEach and the list is cleared once afterwards, because
        /// removing items inside List.ForEach would throw.
        /// </summary>
        public void DeleteAllIssues()
        {
            _issues.ForEach(issue =>
            {
                _kiosk.DeleteIssue(issue);
            });
            _issues.Clear();
        }

        /// <summary>
        /// Duplicates are judged by Paper.Equals, so this method never stores the same paper twice.
        /// </summary>
        public void AddFavoritePaper(Paper paper)
        {
            if (!IsFavoritePaper(paper))
            {
                _favorites.Add(paper);
                _kiosk.AddFavoritePaper(paper);
            }
        }

        public bool IsFavoritePaper(Paper paper)
        {
            return _favorites.Any(f => f.Equals(paper));
        }

        /// <summary>
        /// List.Remove also uses Equals; the storage delete runs even when the paper was not in the
        /// list.
        /// </summary>
        public void DeleteFavoritePaper(Paper paper)
        {
            _favorites.Remove(paper);
            _kiosk.DeleteFavoritePaper(paper);
        }

        public void DeleteAllFavoritePapers()
        {
            _favorites.ForEach(paper => { _kiosk.DeleteFavoritePaper(paper); });
            _favorites.Clear();
        }

        /// <summary>
        /// Appends to the in-memory list and stores each announcement, with no duplicate check;
        /// MarkedAllAnnouncementsAsReadExecuted is not raised here.
        /// </summary>
        public void MarkAllAnnouncementAsRead(IEnumerable<Announcement> announcements)
        {
            _readAnnouncements.AddRange(announcements);
            foreach (Announcement announcement in announcements)
            {
                _kiosk.AddAnnouncement(announcement);
            }
        }
    }
}
