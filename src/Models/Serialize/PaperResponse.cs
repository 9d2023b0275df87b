/*
 * Reply listing papers: an epapers element wrapping epaper elements, each read into a Paper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WelneZa.Models.Serialize
{
    [XmlRoot("response")]
    public class PaperResponse : ApiResponse
    {
        [XmlArray("epapers"), XmlArrayItem("epaper")]
        public List<Paper> Papers { get; set; }
    }
}
