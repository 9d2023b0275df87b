/*
 * Base XML API reply: a response root carrying an integer status element.
 */
using System.Xml.Serialization;

namespace WelneZa.Models.Serialize
{
    [XmlRoot("response")]
    public class ApiResponse
    {
        [XmlElement("status")]
        public int Status { get; set; }
    }
}
