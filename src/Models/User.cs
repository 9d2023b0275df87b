/*
 * Holds the single stored account: name, password and Firebase refresh token, keyed by ObjectId.
 */
using LiteDB;

namespace WelneZa.Models
{
    public class User
    {
        public ObjectId UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FirebaseRefreshToken { get; set; }
    }
}
