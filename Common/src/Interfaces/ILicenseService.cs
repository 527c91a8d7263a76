/*
 * Declares license handling: challenge and license keys, the stored license with its backup and
 * restore, dealer data, country list, and the last-check date. It has no WCF contract attributes,
 * so it is a plain interface.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using com.bravarex.piwis.Common.Models;

namespace com.bravarex.piwis.Common.Interfaces
{
    public interface ILicenseService  
    {
        string GenerateNewChallengeKey();

        /// <summary>
        /// Try pattern: the bool reports whether the key is valid and the out parameter carries the
        /// resulting license.
        /// </summary>
        bool TryValidateLicenseKey(string licenseKey, string challengeKey, out License license);

        void PersistLicense(License license);

        License GetCurrentLicense();

        List<Country> GetCountryList();

        void ClearLicense();

        string GetTesterSerialNumber();

        void SetTempLock(bool locked);

        void SetLicenseKey(string licenseKey);

        void SetChallengeKey(string challengeKey);

        int GetDaysUntilLicenseRenewLicense(int maxOfflineDays);

        void ResetLastCheckDate();

        void BackupLicense(string licenseKey, string challengeKey, string backupDirectory);

        void RestoreLicense(string backupDirectory);

        DealerInfo GetDealerInfo();

        void SaveDealerInfo(DealerInfo dealerInfo);

        void BackupLicenseLastCheckDate(DateTime licenseLastCheckDate);

        DateTime GetStoredLicenseLastCheckDate();
    }
}
