/*
 * Unwraps a Firestore string field from its stringValue key.
 */
using System.Text.Json.Serialization;

namespace WelneZa.Models.Firebase
{
    public class FirestoreString
    {
        [JsonPropertyName("stringValue")]
        public string Value { get; set; }
    }
}
