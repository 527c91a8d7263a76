/*
 * Enumerates fifteen application identifiers with no explicit values, so PIDT is 0 and
 * APPLICATIONWRAPPER is 14.
 */
namespace com.bravarex.piwis.Ipc.Client.Custom
{
    public enum EnumApplication
    {
        PIDT,
        GFS,
        PPNCLIENT,
        BROWSER,
        HELP,
        UPDATE,
        SCREEN_CAPTURE,
        BR,
        SCANTOOL,
        DS,
        KS,
        MESSTECHNIK,
        SCHALTPLANVIEWER,
        DATENVERWALTUNG,
        APPLICATIONWRAPPER
    }
}
