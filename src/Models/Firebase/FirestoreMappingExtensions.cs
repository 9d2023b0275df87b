/*
 * Turns a Firestore announcement document into an Announcement by unwrapping each typed value.
 */
using System;

namespace WelneZa.Models.Firebase
{
    public static class FirestoreMappingExtensions
    {
        public static Announcement ToAnnouncement(this AnnouncementDocument document)
        {
            // With no fields object it returns the type's default; a missing text field passes
            // null, and a missing date falls back to the current local time.
            if (document.Fields == null)
            {
                return default;
            }

            return new Announcement(
                document.Name,
                document.Fields.SubjectDE?.Value,
                document.Fields.SubjectFR?.Value,
                document.Fields.SubjectIT?.Value,
                document.Fields.BodyDE?.Value,
                document.Fields.BodyFR?.Value,
                document.Fields.BodyIT?.Value,
                document.Fields.Date?.Value ?? DateTime.Now
            );
        }
    }
}
