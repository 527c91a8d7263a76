/*
 * License kinds with fixed numeric values, so stored or transmitted integers map back directly; -1
 * is Unknown.
 */
namespace com.bravarex.piwis.Common.Models
{
    public enum LicenseType
    {
        Unknown = -1,
        Locked = 0,
        VTester = 1,
        LoanTester14Days = 21,
        IoTester30Days = 22,
        IoTester90Days = 23
    }
}
