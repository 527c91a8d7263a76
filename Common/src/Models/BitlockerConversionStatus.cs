/*
 * Data holder that pairs an encryption percentage with a conversion status value.
 */
namespace com.bravarex.piwis.Common.Models
{
    public class BitlockerConversionStatus
    {

        public int EncryptionPercentage { get; set; }

        public ConversionStatus ConversionStatus { get; set; }
    }
}
