/*
 * Describes a newspaper title, read from an epaper element's attributes and also stored locally as
 * a favourite under a LiteDB ObjectId, together with its available issue dates.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WelneZa.Models
{
    public class Paper
    {
        public ObjectId PaperId { get; set; }
        // API attributes
        [XmlAttribute("code")]
        public string Code { get; set; }
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("type")]
        public int Type { get; set; }
        [XmlAttribute("lang")]
        public string  Lang { get; set; }
        public bool IsFavorite { get; set; }
        public List<PaperIssue> IssueDates { get; set; }

        /// <summary>
        /// Equality and hash use only code, name, type and language, so the id, favourite flag and
        /// issue dates never affect comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Paper paper &&
                   Code == paper.Code &&
                   Name == paper.Name &&
                   Type == paper.Type &&
                   Lang == paper.Lang;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Code, Name, Type, Lang);
        }

        public override string ToString()
        {
            return Name ?? "";
        }
    }
}
