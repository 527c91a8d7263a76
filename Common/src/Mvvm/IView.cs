namespace com.bravarex.piwis.Common.Mvvm
{
    /// <summary>
    /// Interface implemented by all views that use a ViewModel.
    /// </summary>
    public interface IView
    {
        object DataContext { get; set; }
    }
}
