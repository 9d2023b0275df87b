namespace WelneZa.Models.Firebase
{
	/// <summary>
	/// Shape of one Firestore REST document; each field arrives wrapped in a typed value object.
	/// </summary>
	public class AnnouncementDocument
	{
		public string Name { get; set; }

		public AnnouncementDocumentFields Fields { get; set; }

		public DateTime CreateTime { get; set; }
		public DateTime UpdateTime { get; set; }
	}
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
