namespace WelneZa.Models.Firebase
{
	public static class FirestoreMappingExtensions
	{
		/// <summary>
		/// Returns null when the document has no fields; callers filter those out.
		/// </summary>
		public static Announcement ToAnnouncement(this AnnouncementDocument document)
		{
			if (document.Fields == null)
				return null;

			return new Announcement(
				document.Name,
				document.Fields.SubjectDE?.Value,
				document.Fields.SubjectFR?.Value,
				document.Fields.SubjectIT?.Value,
				document.Fields.BodyDE?.Value,
				document.Fields.BodyFR?.Value,
				document.Fields.BodyIT?.Value,
				document.Fields.Date?.Value ?? DateTime.Now);
		}
	}
}
