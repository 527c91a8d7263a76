/*
 * Declares a WCF service contract for machine administration: network adapters and their
 * configuration files, WLAN profiles, computer name, language, system time, registry, WMI queries,
 * running processes, BitLocker status, drive letters and file and folder handling. Every operation
 * demands EncryptAndSign protection, so any binding that hosts or calls it must be able to sign
 * and encrypt each message. Apart from the one-way RunPowerCfg, each call is request-reply, and
 * the client waits until the service answers or the call times out.
 */
using System.ServiceModel;
using System.Net.Security;
using com.bravarex.piwis.Common.Models;

namespace com.bravarex.piwis.Common.Interfaces
{
    [ServiceContract]
    public interface IAdminService
    {
        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool SaveNetworkInterfaceSettings(NetworkConfig networkConfig);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool SetComputerName(string computerName);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        void DisableNetworkInterface(string networkName);
        
        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        void EnableNetworkInterface(string networkName);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        void SetLanguageLocalMachine(string languageCode);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool SetSystemTime(System.DateTime dateTime);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool ImportNetworkConfig(string fileName);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool ExportNetworkConfig(string fileName);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool ExportWlanConfig(string ssid, string path);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool ImportWlanProfile(string profileFile);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool ExportRegistry(string registryKey, string fileName);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool ImportRegistry(string fileName);

        /// <summary>
        /// IsOneWay makes the client return as soon as the message is sent, so no result, no out
        /// value and no service-side fault comes back; this is why the operation must return void.
        /// </summary>
        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign, IsOneWay = true)]
        void RunPowerCfg(string fileName);

        /// <summary>
        /// The result is typed object, so whatever value is sent back must be a type the WCF
        /// serializer can carry as object, such as a primitive or a declared known type.
        /// </summary>
        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        object GetWmiValueFromScope(string from, string select);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        int ExecuteCommand(string command, string arguments, string redirectOutputFileName, int timeout);

        /// <summary>
        /// The out string travels in the reply message together with the int result, so the caller
        /// gets both from one call.
        /// </summary>
        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        int ExecuteCommandWithOutput(string command, string arguments, out string redirectedOutput, int timeout);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool DeleteRoutes(string interfaceName);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        string GetWinActivationState();

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        void CleanDirectory(string path);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        void CleanPath(string path);
        
        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        void SetRegistry(string key, string valueName, object value);

        /// <summary>
        /// Parameter order here is select, from, where, whereas GetWmiValueFromScope takes from
        /// before select; swapping arguments between the two still compiles.
        /// </summary>
        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        string GetWmiValueFromWhere(string select, string from, string where);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        BitlockerConversionStatus GetBitlockerConversionStatus(string drive);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        bool ChangeDriveLetter(string oldDriveletter, string newDriveletter);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        void DeleteFile(string path);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        void DeleteDirectory(string path, bool recursive);

        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        void CopyDirectory(string source, string dest);
        
        [OperationContract(ProtectionLevel = ProtectionLevel.EncryptAndSign)]
        void EnableAdminAccount();
    }
}
