namespace com.bravarex.piwis.Ipc.Client
{
    public interface IPCLoggingListener
    {
        /**
         * This method will notify that logging is enabled or disabled
         * @param isLoggingEnabled true if logging is enabled, false otherwise
         */
        void OnLoggingChanged(bool isLoggingEnabled);
    }
}
