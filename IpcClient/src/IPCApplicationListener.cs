namespace com.bravarex.piwis.Ipc.Client
{
    public interface IPCApplicationListener
    {
        /**
         * This method will notify that a application refresh was called
         */
        void OnRefresh(params string[] args);
    }
}
