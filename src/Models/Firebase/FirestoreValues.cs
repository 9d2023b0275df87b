using System;
using System.Text.Json.Serialization;

namespace WelneZa.Models.Firebase
{
	/// <summary>
	/// Firestore wraps string fields as {"stringValue": ...}.
	/// </summary>
	public class FirestoreString
	{
		[JsonPropertyName("stringValue")]
		public string Value { get; set; }
	}

	/// <summary>
	/// Firestore wraps timestamps as {"timestampValue": ...}.
	/// </summary>
	public class FirestoreTimestamp
	{
		[JsonPropertyName("timestampValue")]
		public DateTime Value { get; set; }
	}
}
