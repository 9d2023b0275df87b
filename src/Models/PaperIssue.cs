/*
 * Maps one dated issue entry from the XML API: the element text becomes Date, the last_update
 * attribute is parsed into LastUpdate, and ToString builds the label shown in issue lists, putting
 * localized words in place of the date for today and yesterday.
 */
using System;
using System.Xml.Serialization;

namespace WelneZa.Models
{
    public class PaperIssue
    {
        private const string _apiDateFormat = "yyyy-MM-dd HH:mm+ss";
        private const string _displayDateFormat = "dd. MMMM yyyy";

        [XmlText]
        public DateTime Date { get; set; }

        [XmlIgnore]
        public DateTime LastUpdate { get; set; }

        [XmlAttribute("last_update")]
        public string LastUpdateString
        {
            get => LastUpdate.ToString();
            set
            {
                try
                {
                    // Parsing uses the invariant culture and the fixed API pattern; when it
                    // throws, LastUpdate keeps its earlier value, DateTime.MinValue if it was
                    // never set.
                    LastUpdate = DateTime.ParseExact(value, _apiDateFormat, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (FormatException) { } // API sends different date formats
            }
        }

        [XmlAttribute("description")]
        public string Description { get; set; }

        public override string ToString()
        {
            string dateString = Date.ToString(_displayDateFormat);
            // Comparing Date.Date ignores the time of day; the description is still appended after
            // a today or yesterday label.
            if (Date.Date.Equals(DateTime.Today))
            {
                dateString = Resources.LocalizedStrings.Instance["DateTimeToday"];
            }
            else if (Date.Date.Equals(DateTime.Today.AddDays(-1)))
            {
                dateString = Resources.LocalizedStrings.Instance["DateTimeYesterday"];
            }

            if (!string.IsNullOrEmpty(Description))
            {
                dateString += " - " + Description;
            }

            return dateString;
        }
    }
}
