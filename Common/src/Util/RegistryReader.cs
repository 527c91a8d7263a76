/*
 * Reads and writes named values under one fixed subkey of a root key, which is the current user
 * unless the caller passes another. Each call opens the subkey afresh, performs one GetValue or
 * SetValue, and closes it in finally, so no handle outlives a call. Known registry failures are
 * logged and turned into null or false, so callers can't tell a missing value from a failed read.
 */
using System;
using System.IO;
using System.Security;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.Common.Resources;
using Microsoft.Win32;

namespace com.bravarex.piwis.Common.Util
{
    public class RegistryReader
    {
        /// <summary>
        /// This class never closes the root key, so whoever passes one in keeps ownership of it.
        /// </summary>
        private readonly RegistryKey _rootKey;
        private readonly string _baseKey;

        /// <summary>
        /// baseKey is a subkey path relative to the root and isn't checked until the first Read or
        /// Write.
        /// </summary>
        public RegistryReader(string baseKey)
        {
            _rootKey = Microsoft.Win32.Registry.CurrentUser;
            _baseKey = baseKey;
        }

        public RegistryReader(string baseKey, RegistryKey registry)
        {
            _rootKey = registry;
            _baseKey = baseKey;
        }

        /// <summary>
        /// Read content into a <see cref="RegistryKey" />
        /// </summary>
        /// <param name="keyName">the key name</param>
        /// <returns>value of key</returns>
        public object Read(string keyName)
        {
            RegistryKey subKey = null;
            try
            {
                // OpenSubKey with only a name opens the key read-only and returns null when the
                // subkey is missing, which ends the call with null before any value lookup.
                subKey = _rootKey.OpenSubKey(_baseKey);

                if (subKey == null)
                {
                    return null;
                }

                // GetValue returns null for an absent value name, and the debug line then logs an
                // empty string for it.
                var value = subKey.GetValue(keyName);
                Logger.LogDebug(DebugStrings.DEBUG0001, keyName, value != null ? value.ToString() : "");
                return value;
            }
            catch (ObjectDisposedException e)
            {
                // After any caught exception, control falls through to the final return null.
                Logger.LogError(ErrorStrings.ERROR0002, e, keyName);
            }
            catch (UnauthorizedAccessException e)
            {
                Logger.LogError(ErrorStrings.ERROR0005, e, keyName);
            }
            catch (SecurityException e)
            {
                Logger.LogError(ErrorStrings.ERROR0004, e);
            }
            catch (IOException e)
            {
                Logger.LogError(ErrorStrings.ERROR0007, e);
            }
            finally
            {
                Close(subKey);
            }
            return null;
        }

        /// <summary>
        /// Writes a key to the registry.
        /// </summary>
        /// <param name="keyName">the key name</param>
        /// <param name="value">the value wich to be inserted</param>
        /// <param name="valueKind">the value kind (e.g. <code>RegistryValueKind.String</code> or <code>RegistryValueKind.DWord</code>)</param>
        public bool Write(string keyName, object value, RegistryValueKind valueKind = RegistryValueKind.String)
        {
            RegistryKey subKeyObject = null;
            try
            {
                Logger.LogDebug(DebugStrings.DEBUG0002, keyName, value, valueKind.ToString());
                // CreateSubKey opens the subkey writable and creates the path when it is missing,
                // so Write succeeds on a fresh profile where Read would return null.
                subKeyObject = _rootKey.CreateSubKey(_baseKey);
                if (subKeyObject == null)
                {
                    return false;
                }
                // SetValue throws ArgumentException when the value doesn't fit valueKind, for
                // example a non-numeric string with RegistryValueKind.DWord, which is logged as
                // ERROR0006.
                subKeyObject.SetValue(keyName, value, valueKind);
                return true;
            }
            catch (ArgumentNullException e)
            {
                // ArgumentNullException derives from ArgumentException, so this catch must stay
                // before the broader one to get its own message.
                Logger.LogError(ErrorStrings.ERROR0001, e);
            }
            catch (ArgumentException e)
            {
                Logger.LogError(ErrorStrings.ERROR0006, e, keyName, valueKind);
            }
            catch (ObjectDisposedException e)
            {
                Logger.LogError(ErrorStrings.ERROR0002, e, keyName);
            }
            catch (UnauthorizedAccessException e)
            {
                Logger.LogError(ErrorStrings.ERROR0005, e, keyName);
            }
            catch (SecurityException e)
            {
                Logger.LogError(ErrorStrings.ERROR0004, e);
            }
            catch (IOException e)
            {
                Logger.LogError(ErrorStrings.ERROR0007, e);
            }
            finally
            {
                Close(subKeyObject);
            }
            return false;

        }

        /// <summary>
        /// Close a <see cref="RegistryKey"/> and handles the handle correctly
        /// </summary>
        /// <param name="subKey">the given sub key</param>
        private void Close(RegistryKey subKey)
        {
            // The null check lets the finally blocks call Close even when opening or creating the
            // subkey failed or threw before the variable was assigned.
            if (subKey != null)
            {
                subKey.Close();
            }
        }


    }
    
}
