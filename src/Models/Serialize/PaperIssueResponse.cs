/*
 * Reply listing issue dates: an issues element wrapping date elements, each read into a
 * PaperIssue.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WelneZa.Models.Serialize
{
    [XmlRoot("response")]
    public class PaperIssueResponse : ApiResponse
    {
        [XmlArray("issues"), XmlArrayItem("date")]
        public List<PaperIssue> PaperIssues { get; set; }
    }
}
