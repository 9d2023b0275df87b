/*
 * Wraps DataAccess with the app's local operations on saved issues, favourite papers, the
 * signed-in user and announcements, passing each call straight through; deletes go by the entity's
 * ObjectId, so the object passed must carry the id it was stored under.
 */
using WelneZa.Util;
using LiteDB;
using System.Collections.Generic;
using System.Linq;

namespace WelneZa.Models
{
    public class Kiosk
    {
        private readonly DataAccess _dataAccess;

        public Kiosk(DataAccess dataAccess)
        {
            _dataAccess = dataAccess;
        }

        public IEnumerable<Issue> GetIssues()
        {
            return _dataAccess.GetAll<Issue>();
        }

        public void AddIssue(Issue issue)
        {
            _dataAccess.Insert(ref issue);
        }

        public bool UpdateIssue(Issue issue)
        {
            return _dataAccess.Update(ref issue);
        }

        public void DeleteIssue(Issue issue)
        {
            _dataAccess.Delete<Issue>(issue.IssueId);
        }

        public IEnumerable<Paper> GetFavoritePapers()
        {
            return _dataAccess.GetAll<Paper>();
        }

        public void AddFavoritePaper(Paper paper)
        {
            _dataAccess.Insert(ref paper);
        }

        public void DeleteFavoritePaper(Paper paper)
        {
            _dataAccess.Delete<Paper>(paper.PaperId);
        }

        /// <summary>
        /// Upsert replaces a stored record with the same UserId; GetUser then returns the first
        /// stored user, or null when none is stored.
        /// </summary>
        public void SetUser(User user)
        {
            _dataAccess.Upsert(ref user);
        }

        public User GetUser()
        {
            return _dataAccess.GetAll<User>().FirstOrDefault();
        }

        public void DeleteUser(User user)
        {
            _dataAccess.Delete<User>(user.UserId);
        }

        /// <summary>
        /// Adding an announcement whose id is already stored replaces that record instead of adding
        /// a second copy.
        /// </summary>
        public void AddAnnouncement(Announcement announcement)
        {
            _dataAccess.Upsert(ref announcement);
        }

        public IEnumerable<Announcement> GetAnnouncements()
        {
            return _dataAccess.GetAll<Announcement>();
        }
    }
}
