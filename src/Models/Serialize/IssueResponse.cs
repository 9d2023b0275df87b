/*
 * Reply carrying one issue as a single epaper element beside the status.
 */
using System.Xml.Serialization;

namespace WelneZa.Models.Serialize
{
    [XmlRoot("response")]
    public class IssueResponse : ApiResponse
    {
        [XmlElement("epaper")]
        public Issue Issue { get; set; }
    }
}
