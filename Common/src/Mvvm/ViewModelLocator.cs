/*
 * Defines the AutoWireViewModel attached property. When its value changes on an element, WPF calls
 * AutoWireViewModelChanged, which passes the element as an IView to ViewModelLocationProvider.
 * Cleanup is the matching teardown and runs the view model's CleanupCommand.
 */
using System.Windows;

namespace com.bravarex.piwis.Common.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty =
            DependencyProperty.RegisterAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, AutoWireViewModelChanged));

        /// <summary>
        /// Runs on any change of the value, including a switch back to false. The view is null when
        /// the element does not implement IView.
        /// </summary>
        private static void AutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as IView;
            ViewModelLocationProvider.AutoWireViewModelChanged(view);
        }

        /// <summary>
        /// A null element reads as false and SetAutoWireViewModel ignores null, so neither accessor
        /// throws on it.
        /// </summary>
        public static bool GetAutoWireViewModel(DependencyObject obj)
        {
            return obj != null && (bool)obj.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(DependencyObject obj, bool value)
        {
            if(obj != null)
            {
                obj.SetValue(AutoWireViewModelProperty, value);
            }
        }

        public static void Cleanup(IView view)
        {
            // NOTE: this must be called manually since unloaded would not ALWAYS be called
            //       This does not deregister messages that could have been done to the viewmodel.

            if(view == null)
            {
                return;
            }

            // View models that do not implement ICleanup are left untouched.
            var viewModel = view.DataContext as ICleanup;

            if(viewModel != null)
            {
                viewModel.CleanupCommand.Execute(null);
            }
        }

    }
}
