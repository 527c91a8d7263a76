/*
 * Adds an attached property that holds a command and runs it when the element it is set on raises
 * Unloaded.
 */
using System.Windows;
using System.Windows.Input;

namespace com.bravarex.piwis.Common.UI
{
    using System.Windows;
    using System.Windows.Input;

    public static class ViewBehaviors
    {
        #region UnloadedCommand

        /// <summary>
        /// Defaults to null, and OnUnloadedCommandChanged runs each time the value changes.
        /// </summary>
        public static readonly DependencyProperty UnloadedCommandProperty =
                DependencyProperty.RegisterAttached("UnloadedCommand", typeof(ICommand), typeof(ViewBehaviors),
                    new PropertyMetadata(null, OnUnloadedCommandChanged));

        public static ICommand GetUnloadedCommand(DependencyObject dependencyObject)
        {
            return (ICommand)dependencyObject.GetValue(UnloadedCommandProperty);
        }

        public static void SetUnloadedCommand(DependencyObject dependencyObject, ICommand value)
        {
            dependencyObject.SetValue(UnloadedCommandProperty, value);
        }


        private static void OnUnloadedCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var fe = sender as FrameworkElement;
            var command = e.NewValue as ICommand;
            // Setting null, or setting the property on an object that is not a FrameworkElement,
            // leaves any earlier handler attached. OnUnloaded then reads null and does nothing.
            if (fe != null && command != null)
            {
                // Removing before adding keeps a single subscription when the command is replaced,
                // so one unload runs the command once.
                fe.Unloaded -= OnUnloaded;
                fe.Unloaded += OnUnloaded;
            }
        }

        private static void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Reads the command set at unload time and calls Execute with null without checking
            // CanExecute first.
            GetUnloadedCommand((DependencyObject)sender)?.Execute(null);
        }

        #endregion
    }

}
