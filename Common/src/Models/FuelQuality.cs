/*
 * Each member's value is its letter's char code, so (FuelQuality)'B' yields B; Unknown is -1.
 */
namespace com.bravarex.piwis.Common.Models
{
    public enum FuelQuality
    {
        Unknown = -1,
        A = 'A',
        B = 'B',
        C = 'C'
    }
}
