using System.Windows.Input;

namespace com.bravarex.piwis.Common.Mvvm
{
    /// <summary>
    /// Interface for services that manage cleaning up resources.
    /// </summary>
    public interface ICleanup
    {
        ICommand CleanupCommand { get; set; }
    }
}
