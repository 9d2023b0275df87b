/*
 * Holds a named section of an issue and its articles, read from a section element with repeated
 * article children.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace WelneZa.Models
{
    public class IssueSection
    {
        [XmlAttribute("name")]
        public string SectionName { get; set; }

        [XmlElement("article")]
        public List<IssueSectionArticle> Articles { get; set; }

        public override bool Equals(object other)
        {
            // Counts are checked before SequenceEqual, which then compares articles pairwise with
            // their own Equals; the hash uses name and count, which equal sections always share.
            return other is IssueSection otherSection &&
                   SectionName == otherSection.SectionName &&
                   Articles.Count == otherSection.Articles.Count &&
                   Articles.SequenceEqual(otherSection.Articles);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(SectionName, Articles.Count);
        }

        public override string ToString()
        {
            return SectionName ?? "";
        }
    }
}
