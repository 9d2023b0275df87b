using WelneZa.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelneZa.Stores
{
    /// <summary>
    /// Keeps in memory the favourites and downloaded issues stored by the kiosk. Each add or delete
    /// changes both the list and the kiosk, so the two stay in step.
    /// </summary>
    public class KioskStore : StoreBase
    {
        private readonly WelneZa.Models.Kiosk _kiosk;
        private readonly List<WelneZa.Models.Paper> _currentPapers;
        private readonly List<WelneZa.Models.Paper> _favorites;
        private readonly List<WelneZa.Models.Issue> _issues;
        private WelneZa.Models.Paper _currentPaper;
        private WelneZa.Models.Paper _currentFavoritePaper;
        private WelneZa.Models.Issue _currentIssue;
        private WelneZa.Models.IssueSectionArticle _currentArticle;
        /// <summary>
        /// The setters raise their change event on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public WelneZa.Models.Paper CurrentPaper 
        { 
            get => _currentPaper;
            set { _currentPaper = value; CurrentPaperChanged?.Invoke(); }
        }
        public WelneZa.Models.Paper CurrentFavoritePaper 
        { 
            get => _currentFavoritePaper;
            set { _currentFavoritePaper = value; CurrentFavoritePaperChanged?.Invoke(); }
        }
        public WelneZa.Models.Issue CurrentIssue 
        { 
            get => _currentIssue;
            set { _currentIssue = value; CurrentIssueChanged?.Invoke(); }
        }
        public WelneZa.Models.IssueSectionArticle CurrentArticle 
        { 
            get => _currentArticle;
            set { _currentArticle = value; CurrentArticleChanged?.Invoke(); }
        }
        public IEnumerable<WelneZa.Models.Paper> CurrentPapers => _currentPapers;
        public IEnumerable<WelneZa.Models.Paper> Favorites => _favorites;
        public IEnumerable<WelneZa.Models.Issue> Issues => _issues;

        public event Action CurrentPaperChanged;
        public event Action CurrentFavoritePaperChanged;
        public event Action CurrentIssueChanged;
        public event Action CurrentArticleChanged;
        public event Action GetIssueExecuted;
        public event Action MoveFromArticleToKioskExecuted;

        public KioskStore(WelneZa.Models.Kiosk kiosk)
        {
            _kiosk = kiosk;
            _currentPapers = new List<WelneZa.Models.Paper>();
            _favorites = new List<WelneZa.Models.Paper>();
            _issues = new List<WelneZa.Models.Issue>();
        }
        /// <summary>
        /// Both sets are read from the kiosk before any list is cleared, and each read replaces
        /// whatever is held in memory.
        /// </summary>
        protected override void Initialize()
        {
            IEnumerable<WelneZa.Models.Paper> favorites = _kiosk.GetFavoritePapers();
            IEnumerable<WelneZa.Models.Issue> issues = _kiosk.GetIssues();

            _favorites.Clear();
            _favorites.AddRange(favorites);
            _issues.Clear();
            _issues.AddRange(issues);
        }
        /// <summary>
        /// Only this list is replaced. Nothing is saved to the kiosk and no event is raised.
        /// </summary>
        public void UpdatePapers(IEnumerable<WelneZa.Models.Paper> papers)
        {
            _currentPapers.Clear();
            _currentPapers.AddRange(papers);
        }
        public void OnMoveFromArticleToKioskExecuted()
        {
            MoveFromArticleToKioskExecuted?.Invoke();
        }
        public void OnGetIssueExecuted()
        {
            GetIssueExecuted?.Invoke();
        }

        /// <summary>
        /// The cap on stored issues. Adding an eleventh issue evicts the first one in the list,
        /// which is the one added earliest.
        /// </summary>
        public readonly int MaxIssues = 10;
        public WelneZa.Models.Issue GetIssue(string paperCode, DateTime issueDate)
        {
            // Matches on paper code and the exact DateTime, time of day included. Returns null
            // when nothing matches.
            return _issues.FirstOrDefault(i => i.PaperCode == paperCode && i.Date == issueDate);
        }
        /// <summary>
        /// An issue with the same paper code and date is removed first, so the new one goes to the
        /// end as the newest. Only one issue is evicted per call.
        /// </summary>
        public void AddIssue(WelneZa.Models.Issue issue)
        {
            Issue existingIssue = GetIssue(issue.PaperCode, issue.Date);
            if (existingIssue != null)
            {
                DeleteIssue(existingIssue);
            }

            _issues.Add(issue);
            _kiosk.AddIssue(issue);

            if (_issues.Count > MaxIssues)
            {
                DeleteIssue(_issues.First());
            }
        }
        /// <summary>
        /// Does nothing when no matching issue exists; it never adds one. The existing IssueId is
        /// copied so the kiosk updates the same record. The issue also moves to the end, so it will
        /// be evicted last.
        /// </summary>
        public void UpdateIssue(Issue issue)
        {
            Issue existingIssue = GetIssue(issue.PaperCode, issue.Date);
            if (existingIssue != null)
            {
                issue.IssueId = existingIssue.IssueId;
                _issues.Remove(existingIssue);
                _issues.Add(issue);
                _kiosk.UpdateIssue(issue);
            }
        }
        public void DeleteIssue(WelneZa.Models.Issue issue)
        {
            _issues.Remove(issue);
            _kiosk.DeleteIssue(issue);
        }
        /// <summary>
        /// Each issue is deleted from the kiosk before the list is cleared. Clearing inside ForEach
        /// would change the list while it is being enumerated and throw.
        /// </summary>
        public void DeleteAllIssues()
        {
            _issues.ForEach(issue => {
                _kiosk.DeleteIssue(issue);
            });
            _issues.Clear();
        }
        /// <summary>
        /// Duplicates are detected with Equals and skipped, so the kiosk is never written to twice
        /// for one paper.
        /// </summary>
        public void AddFavoritePaper(WelneZa.Models.Paper paper)
        {
            if (!IsFavoritePaper(paper))
            {
                _favorites.Add(paper);
                _kiosk.AddFavoritePaper(paper);
            }
        }
        public bool IsFavoritePaper(WelneZa.Models.Paper paper)
        {
            return _favorites.Any(f => f.Equals(paper));
        }
        public void DeleteFavoritePaper(WelneZa.Models.Paper paper)
        {
            _favorites.Remove(paper);
            _kiosk.DeleteFavoritePaper(paper);
        }
        public void DeleteAllFavoritePapers()
        {
            _favorites.ForEach(paper => {
                _kiosk.DeleteFavoritePaper(paper);
            });
            _favorites.Clear();
        }
    }
}
