/*
 * Unwraps a Firestore timestamp field, parsing the timestampValue text into a DateTime.
 */
using System;
using System.Text.Json.Serialization;

namespace WelneZa.Models.Firebase
{
    public class FirestoreTimestamp
    {
        [JsonPropertyName("timestampValue")]
        public DateTime Value { get; set; }
    }
}
