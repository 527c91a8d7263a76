/*
 * Country entry mapped from XML, with its id, code and name read from attributes of the element.
 */
using System.Xml.Serialization;

namespace com.bravarex.piwis.Common.Models
{
    public class Country
    {
        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlAttribute("code")]
        public string Code { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
