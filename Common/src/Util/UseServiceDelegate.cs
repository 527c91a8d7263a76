namespace com.bravarex.piwis.Common.Util
{
    /// <summary>
    /// The code block that AdminServiceWrapper.Use runs against an open channel.
    /// </summary>
    public delegate void UseServiceDelegate<in T>(T proxy);
}
