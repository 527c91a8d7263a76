namespace com.bravarex.piwis.Ipc.Client.Util
{
    using System;
    using System.Linq;
    using Microsoft.Win32;
    using Logging;
    using Resources;

    public class RegistryReader
    {
        #region Attribute
        private readonly RegistryKey _rootKey;
        private readonly string _baseKey;
        private RegistryKey _subKey;
        #endregion

        #region Construction
        public RegistryReader(string baseKey)
        {
            this._rootKey = Registry.CurrentUser;
            _baseKey = baseKey;
        }

        /// <summary>
        /// Use this constructor for unit testing with custom base keys an custom root registry
        /// </summary>
        /// <param name="baseKey"></param>
        /// <param name="registry">use custom registry for unit testing, instead of HKCU, use e.g. mock registry </param>
        public RegistryReader(string baseKey, RegistryKey registry)
        {
            this._rootKey = registry;
            _baseKey = baseKey;
        }
        #endregion

        #region Methods
        /**
		 * Uses a subkey of the parent registry node and reads a coordinated registry
		 * key of this base key.
		 * 
		 * @param keyName reads the value of this key.
		 * @return <code>null</code> if no registry key <code>keyName</code> under the base key
		 * was found, otherwise the <code>Object</code> equivalent of the key.
		 */

        public object Read(string keyName)
        {
            object result = null;

            try
            {
                OpenReadOnly();

                if (_subKey != null)
                    result = _subKey.GetValue(keyName);

                Logger.LogDebug(DebugStrings.DEBUG0001, keyName, result != null ? result.ToString() : "");
            }
            catch (ObjectDisposedException oEx)
            {
                Logger.LogError(ErrorStrings.ERROR0002, oEx, keyName);
                result = null;
            }
            catch (UnauthorizedAccessException uaEx)
            {
                Logger.LogError(ErrorStrings.ERROR0005, uaEx, keyName);
                result = null;
            }
            catch (System.Security.SecurityException sEx)
            {
                Logger.LogError(ErrorStrings.ERROR0004, sEx);
                result = null;
            }
            catch (System.IO.IOException ioEx)
            {
                Logger.LogError(ErrorStrings.ERROR0007, ioEx);
                result = null;
            }
            finally
            {
                Close();
            }

            return result;
        }

        /**
         * Opens or creates the base key and writes a coordinated <code>object</code> 
         * of the in the <code>valueKind</code> specified type to the value <paramref name="keyName"/>.
         * 
         * @param keyName name of the value to write.
         * @param value is value that eventually will be written in the key <paramref name="keyName"/>
         * @param valueKind kind of value, this is used by the <paramref name="value"/>, e.g. DWord. 
         * If the <code>valueKind</code> of the value doesn't match the type of the value <code>false</code> will be returned.
         * @return <code>True</code> if no exception occurs, otherwise <code>False</code>. 
         */
        public bool Write(string keyName, object value, RegistryValueKind valueKind)
        {
            bool result = false;

            try
            {
                OpenReadWrite();
                Logger.LogDebug(DebugStrings.DEBUG0002, keyName, value, valueKind.ToString());
                if (_subKey != null)
                {
                    _subKey.SetValue(keyName, value, valueKind);
                    result = true;
                }
            }
            catch (ArgumentNullException anEx)
            {
                Logger.LogError(ErrorStrings.ERROR0001, anEx);
            }
            catch (ArgumentException aEx)
            {
                // valueKind does not match the kind of the value stored in the registry
                Logger.LogError(ErrorStrings.ERROR0006, aEx, _subKey.GetValueNames().Contains(keyName) ? _subKey.GetValueKind(keyName) : RegistryValueKind.Unknown, valueKind);
            }
            catch (ObjectDisposedException oEx)
            {
                Logger.LogError(ErrorStrings.ERROR0002, oEx, keyName);
            }
            catch (UnauthorizedAccessException uaEx)
            {
                Logger.LogError(ErrorStrings.ERROR0005, uaEx, keyName);
            }
            catch (System.Security.SecurityException sEx)
            {
                Logger.LogError(ErrorStrings.ERROR0004, sEx);
            }
            catch (System.IO.IOException ioEx)
            {
                Logger.LogError(ErrorStrings.ERROR0007, ioEx);
            }
            finally
            {
                Close();
            }

            return result;
        }

        private void Close()
        {
            Logger.LogDebug(DebugStrings.DEBUG0003, _subKey == null ? string.Empty : _subKey.Name);

            if (_subKey != null)
                _subKey.Close();
        }

        private void OpenReadOnly()
        {
            try
            {
                Logger.LogDebug(DebugStrings.DEBUG0004, _baseKey);

                // readonly: don't create path on default
                if (_rootKey != null) _subKey = _rootKey.OpenSubKey(_baseKey, false);
            }
            catch (ArgumentNullException anEx)
            {
                Logger.LogError(ErrorStrings.ERROR0001, anEx);
            }
            catch (ObjectDisposedException oEx)
            {
                Logger.LogError(ErrorStrings.ERROR0002, oEx, _baseKey);
            }
            catch (System.Security.SecurityException sEx)
            {
                Logger.LogError(ErrorStrings.ERROR0004, sEx);
            }
        }

        private void OpenReadWrite()
        {
            try
            {
                Logger.LogDebug(DebugStrings.DEBUG0005, _baseKey);

                //Nice to know: When opening a subkey already held by a parent key you might not opening a subkey 
                //because it already exists as a parent. This would trigger a ArgumentException from framework!

                // CreateSubKey creates a new subkey or opens an existing subkey. 
                if (_rootKey != null)
                {
                    _subKey = _rootKey.CreateSubKey(_baseKey);
                }
            }
            catch (ArgumentNullException anEx)
            {
                Logger.LogError(ErrorStrings.ERROR0001, anEx);
            }
            catch (ObjectDisposedException oEx)
            {
                Logger.LogError(ErrorStrings.ERROR0002, oEx);
            }
            catch (System.Security.SecurityException sEx)
            {
                Logger.LogError(ErrorStrings.ERROR0004, sEx);
            }
        }
        #endregion
    }
}
