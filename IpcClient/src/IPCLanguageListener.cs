namespace com.bravarex.piwis.Ipc.Client
{
    public interface IPCLanguageListener
    {
        /**
         * This method will notify the change of the language
         */
        void OnLanguageChanged(string newLanguage);
    }
}
