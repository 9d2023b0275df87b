/*
 * Reads a Firebase sign-up reply keyed in camelCase; localId becomes UserId and the expiry stays
 * as text.
 */
using System.Text.Json.Serialization;

namespace WelneZa.Models.Firebase
{
    public class FirebaseSignupResponse
    {
        [JsonPropertyName("idToken")]
        public string IdToken { get; set; }
        [JsonPropertyName("refreshToken")]
        public string RefreshToken { get; set; }
        [JsonPropertyName("localId")]
        public string UserId { get; set; }
        [JsonPropertyName("expiresIn")]
        public string ExpiresIn { get; set; }
    }
}
