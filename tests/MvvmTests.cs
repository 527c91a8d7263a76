/*
 * Checks two pieces of shared UI code. The view-model locator must give a view its view model and
 * later run that model's cleanup command. WindowsBase types must resolve through reflection, and
 * the POINT struct must convert to a Point.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using com.bravarex.piwis.Common.Mvvm;
using com.bravarex.piwis.Common.UI;
using com.bravarex.piwis.Common.Util;
using com.bravarex.piwis.Tests.ViewModels;
using com.bravarex.piwis.Tests.Views;
using Xunit;

namespace com.bravarex.piwis.Tests.Views
{
    /// <summary>
    /// Its name stem matches SampleViewModel in the sibling ViewModels namespace.
    /// </summary>
    public class SampleView : DependencyObject, IView
    {
        public object DataContext { get; set; }
    }
}

namespace com.bravarex.piwis.Tests.ViewModels
{
    public class SampleViewModel : ICleanup
    {
        public bool CleanedUp;

        public SampleViewModel()
        {
            // The command only sets the flag, which lets the test see that the locator's Cleanup
            // ran it.
            CleanupCommand = new RelayCommand(o => CleanedUp = true);
        }

        public ICommand CleanupCommand { get; set; }
    }
}

namespace com.bravarex.piwis.Tests
{
    public class MvvmTests
    {
        [Fact]
        public void ViewGetsItsViewModelAndCleansItUp()
        {
            var view = new SampleView();

            ViewModelLocator.SetAutoWireViewModel(view, true);
            // Mono's WindowsBase stores the value but does not raise the change callback, as WPF does.
            typeof(ViewModelLocator).GetMethod("AutoWireViewModelChanged", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null,
                new object[] { view, new DependencyPropertyChangedEventArgs(ViewModelLocator.AutoWireViewModelProperty, false, true) });
            Assert.True(ViewModelLocator.GetAutoWireViewModel(view));
            // Fails unless the locator has put a SampleViewModel into DataContext.
            var viewModel = Assert.IsType<SampleViewModel>(view.DataContext);
            ViewModelLocator.Cleanup(view);

            Assert.True(viewModel.CleanedUp);
        }

        [Fact]
        public void WindowsBaseTypesAreReachedByReflection()
        {
            Assert.Equal("Escape", ReflectionHelper.GetEnumValue(ReflectionHelper.WindowsBaseAssembly, "System.Windows.Input.Key", "Escape").ToString());
            // Relies on an implicit conversion from POINT to Point that keeps both coordinates.
            Point point = new POINT(640, 480);
            Assert.Equal(new Point(640, 480), point);
        }
    }
}
