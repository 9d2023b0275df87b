/*
 * Describes one newspaper issue, both as stored locally under a LiteDB ObjectId and as read from
 * the API's epaper element with its repeated section children.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WelneZa.Models
{
    public class Issue
    {
        public ObjectId IssueId { get; set; }
        public string PaperCode { get; set; }
        public string PaperName { get; set; }
        public string PaperLang { get; set; }
        public DateTime Date { get; set; }
        public DateTime Inserted { get; set; } = DateTime.Now;
        public string Description { get; set; }

        public string DateString => Date.ToString("dd. MMMM yyyy");
        public string DateStringShort => Date.ToString("dd.MM");

        [XmlElement("section")]
        public List<IssueSection> Sections { get; set; }

        /// <summary>
        /// Equality uses only paper name, code and date, so a stored copy and a freshly fetched one
        /// compare equal whatever their id, sections, description or insert time; the hash combines
        /// the same three fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Issue issue &&
                   PaperName == issue.PaperName &&
                   PaperCode == issue.PaperCode &&
                   Date == issue.Date;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(PaperCode, PaperName, Date);
        }

        public override string ToString()
        {
            var issueNumber = !string.IsNullOrEmpty(Description) ? $" ({Description})" : string.Empty;
            return $"{PaperName ?? ""}{issueNumber} - {DateString}";
        }
    }
}
