/*
 * Reads a Firebase token reply keyed in snake_case, unlike the camelCase sign-up reply; the expiry
 * stays as text.
 */
using System.Text.Json.Serialization;

namespace WelneZa.Models.Firebase
{
    public class FirebaseTokenResponse
    {
        [JsonPropertyName("id_token")]
        public string IdToken { get; set; }
        [JsonPropertyName("refresh_token")]
        public string RefreshToken { get; set; }
        [JsonPropertyName("expires_in")]
        public string ExpiresIn { get; set; }

        [JsonPropertyName("user_id")]
        public string UserId { get; set; }
    }
}
