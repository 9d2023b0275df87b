/*
 * Mirrors one Firestore REST document for an announcement: its resource name, creation and update
 * times, and a fields object in which every value arrives wrapped in a typed object.
 */
using System;
using System.Text.Json.Serialization;

namespace WelneZa.Models.Firebase
{
    public class AnnouncementDocument
    {
        public string Name { get; set; }
        public AnnouncementDocumentFields Fields { get; set; }

        public DateTime CreateTime { get; set; }
        public DateTime UpdateTime { get; set; }
    }
    /// <summary>
    /// One subject and one body per language plus a date; any field missing from the JSON stays
    /// null.
    /// </summary>
    public class AnnouncementDocumentFields
    {
        public FirestoreString SubjectDE { get; set; }
        public FirestoreString SubjectFR { get; set; }
        public FirestoreString SubjectIT { get; set; }
        public FirestoreString BodyDE { get; set; }
        public FirestoreString BodyFR { get; set; }
        public FirestoreString BodyIT { get; set; }
        public FirestoreTimestamp Date { get; set; }
    }
}
