/*
 * Plain data holder for a dealer's name and postal address.
 */
namespace com.bravarex.piwis.Common.Models
{
    public class DealerInfo
    {
        public string Name { get; set; }
        public string Street { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }
    }
}
