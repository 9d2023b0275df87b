/*
 * Holds one article's title, author and content, read from child elements of an article element;
 * ToString gives the title or an empty string.
 */
using System.Xml.Serialization;

namespace WelneZa.Models
{
    public class IssueSectionArticle
    {
        [XmlElement("title")]
        public string Title { get; set; }

        [XmlElement("author")]
        public string Author { get; set; }

        [XmlElement("content")]
        public string Content { get; set; }

        public override bool Equals(object other)
        {
            // Content is compared by length only, so two articles with the same title and author
            // and equally long content compare equal.
            return other is IssueSectionArticle otherArticle &&
                   Title == otherArticle?.Title &&
                   Author == otherArticle?.Author &&
                   Content?.Length == otherArticle?.Content?.Length;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(Title, Author, Content?.Length);
        }

        public override string ToString()
        {
            return Title ?? "";
        }
    }
}
