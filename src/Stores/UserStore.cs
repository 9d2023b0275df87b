/*
 * Holds the signed-in user in memory and copies every change to the kiosk storage. Loading reads
 * the stored user, and CurrentUserChanged fires on every assignment, even of null.
 */
using WelneZa.Models;
using System;

namespace WelneZa.Stores
{
    public class UserStore : StoreBase
    {
        private User _currentUser;
        private readonly Models.Kiosk _kiosk;

        public UserStore(Models.Kiosk kiosk)
        {
            _kiosk = kiosk;
        }

        public User CurrentUser
        {
            get => _currentUser;
            private set
            {
                _currentUser = value;
                CurrentUserChanged?.Invoke();
            }
        }
        public bool UserIsLoggedIn => _currentUser != null;

        public event Action CurrentUserChanged;

        protected override void Initialize()
        {
            User user = _kiosk.GetUser();
            CurrentUser = user;
        }

        /// <summary>
        /// The event fires before the storage write, so handlers run before the user has been
        /// saved.
        /// </summary>
        public void SetUser(User user)
        {
            CurrentUser = user;
            _kiosk.SetUser(user);
        }

        /// <summary>
        /// Changes the token on the cached user object itself and then stores it; does nothing when
        /// nobody is signed in.
        /// </summary>
        public void SetUserRefreshToken(string refreshToken)
        {
            if (_currentUser != null)
            {
                _currentUser.FirebaseRefreshToken = refreshToken;
                _kiosk.SetUser(_currentUser);
            }
        }

        /// <summary>
        /// Deletes the stored user if there is one, then always raises CurrentUserChanged with
        /// CurrentUser set to null.
        /// </summary>
        public void Logout()
        {
            if (_currentUser != null)
            {
                _kiosk.DeleteUser(_currentUser);
            }
            CurrentUser = null;
        }
    }

}
