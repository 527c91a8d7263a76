/*
 * Encryption conversion states with explicit values 0 to 5 and -1 for Unknown, so a raw integer
 * status can be cast directly.
 */
namespace com.bravarex.piwis.Common.Models
{
    public enum ConversionStatus
    {
        Unknown = -1,
        FullyDecrypted = 0,
        FullyEncrypted = 1,
        EncryptionInProgress = 2,
        DecryptionInProgress = 3,
        EncryptionPaused = 4,
        DecryptionPaused = 5,
    }
}
