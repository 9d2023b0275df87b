/*
 * Firestore list reply; Documents stays null when the reply has no documents key.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WelneZa.Models.Firebase
{
    public class FirestoreResponse
    {
        public List<AnnouncementDocument> Documents { get; set; }
    }
}
