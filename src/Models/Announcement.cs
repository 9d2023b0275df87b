/*
 * Holds one announcement in German, French and Italian, with Name marked as the LiteDB document
 * id, and picks the subject and body matching the current UI culture each time they are read.
 * Equality and hashing cover all eight stored fields, so two instances with identical texts, name
 * and date compare equal.
 */
using WelneZa.Properties;
using LiteDB;
using System.Globalization;
using System.Speech.Recognition;

namespace WelneZa.Models
{
	public class Announcement
	{
		#region Properties

		/// <summary>
		/// Computed on every read rather than stored, so a change of CurrentUICulture shows at the
		/// next access without rebuilding the object.
		/// </summary>
		public string Subject => GetLocalizedSubject();

		public string Body => GetLocalizedBody();

		[BsonId]
		public string Name { get; }

		public string SubjectDE { get; }
		public string SubjectFR { get; }
		public string SubjectIT { get; }

		public string BodyDE { get; }
		public string BodyFR { get; }
		public string BodyIT { get; }

		public DateTime Date { get; }

		public Announcement(
			string name,
			string subjectDE,
			string subjectFR,
			string subjectIT,
			string bodyDE,
			string bodyFR,
			string bodyIT,
			DateTime date)
		{
			Name = name;
			SubjectDE = subjectDE;
			SubjectFR = subjectFR;
			SubjectIT = subjectIT;
			BodyDE = bodyDE;
			BodyFR = bodyFR;
			BodyIT = bodyIT;
			Date = date;
		}

		#endregion Properties
		#region Methods

		private string GetLocalizedSubject()
		{
			// Any language other than fr or it, for example en, falls back to the German text.
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
			{
				"fr" => SubjectFR,
				"it" => SubjectIT,
				_ => SubjectDE
			};
		}

		private string GetLocalizedBody()
		{
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
			{
				"fr" => BodyFR,
				"it" => BodyIT,
				_ => BodyDE
			};
		}

		/// <summary>
		/// Compares the stored fields only; Subject and Body are derived from them and so need no
		/// check.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is not Announcement other)
				return false;

			return
				Name == other.Name &&
				SubjectDE == other.SubjectDE &&
				SubjectFR == other.SubjectFR &&
				SubjectIT == other.SubjectIT &&
				BodyDE == other.BodyDE &&
				BodyFR == other.BodyFR &&
				BodyIT == other.BodyIT &&
				Date == other.Date;
		}

		public override int GetHashCode()
		{
			// Takes the same eight fields as Equals, so objects that compare equal also hash
			// alike.
			return HashCode.Combine(
				Name,
				SubjectDE,
				SubjectFR,
				SubjectIT,
				BodyDE,
				BodyFR,
				BodyIT,
				Date);
		}

		#endregion Methods
	}
}
