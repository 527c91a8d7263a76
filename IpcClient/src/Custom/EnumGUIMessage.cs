namespace com.bravarex.piwis.Ipc.Client.Custom
{
    public enum EnumGUIMessage
    {
        ///<summary>
        /// message occurs when PPN cert. expires and pwd is locked. (msg-param: days)
        ///</summary>
        PPN_CERT_EXPIRES = 1000,
        ///<summary>
        /// message occurs when PPN pwd. will be expire. (msg-param: days)
        ///</summary>
        PPN_PWD_EXPIRES = 1001,		
        ///<summary>
        /// message occurs when PPN pwd. will be grace time.  (msg-param: days)
        ///</summary>
        PPN_PWD_GRACE = 1002,
        ///<summary>
        /// message occurs when the lizenz can't be found.  
        ///</summary>
        LicenseNotFound = 4711, 
        ///<summary>
        /// message occurs when the lizenz will expire but is still valid. 
        ///</summary>
        LicenseUpdateNeededSoon = 4712, 
        ///<summary>
        /// message occurs when the certificate will expire and update is already possible. 
        ///</summary>
        CertificateExpiresSoon = 4713, 
        ///<summary>
        /// message occurs when the battery of the tester is low
        ///</summary>
        LowBattery = 4714, 
        ///<summary>
        /// message occurs when there are updates available to stamp for the installation. 
        ///</summary>
        InstallationUpdatesAvailable = 4715,
        ///<summary>
        /// message occurs when there are FAPs waiting for upload to the system. 
        ///</summary>
        FapsWaitingUpload = 4716, 
        ///<summary>
        /// message occurs when the license isn't stamped again in time. 
        ///</summary>
        LicenseUpdateNeededNow = 4717, 
    }
}
