namespace WelneZa.Models.Firebase
{
	/// <summary>
	/// Top-level list response; Documents stays null when the collection is empty.
	/// </summary>
	public class FirestoreResponse
	{
		public List<AnnouncementDocument> Documents { get; set; }
	}
}
