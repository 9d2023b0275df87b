using WelneZa.Models;
using System;

namespace WelneZa.Stores
{
    public class UserStore : StoreBase
    {
        private User _currentUser;
        private readonly Kiosk _kiosk;

        public event Action CurrentUserChanged;

        public User CurrentUser
        {
            get { return _currentUser; }
            private set
            {
                _currentUser = value;
                CurrentUserChanged?.Invoke();
            }
        }

        public bool UserIsLoggedIn
        {
            get
            {
                return _currentUser != null;
            }
        }

        public UserStore(Kiosk kiosk)
        {
            _kiosk = kiosk;
        }
        protected override void Initialize()
        {
            // A null result leaves the store logged out.
            User user = _kiosk.GetUser();
            // Only use CurrentUser since setting user in DB is not necessary
            CurrentUser = user;
        }

        public void SetUser(User user)
        {
            // The in-memory user and CurrentUserChanged come before the write to the kiosk.
            CurrentUser = user;
            _kiosk.SetUser(user);
        }

        public void Logout()
        {
            // The stored user is deleted only if one is set; CurrentUser is cleared and the event
            // raised either way.
            if (_currentUser != null)
            {
                _kiosk.DeleteUser(_currentUser);
            }

            CurrentUser = null;
        }
    }
}
