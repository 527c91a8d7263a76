namespace com.bravarex.piwis.Common.Mvvm
{
    /// <summary>
    /// Interface for ViewModel object close.
    /// </summary>
    internal interface ICloseable
    {
        bool IsDirty { get; }
    }
}
