using System;

namespace com.bravarex.piwis.Common.Mvvm
{
    public static class ViewModelLocationProvider
    {
        /// <summary>
        /// Finds the view model of a view by naming convention (Views becomes ViewModels and Model
        /// is appended, in the view's assembly), creates it and sets it as the view's DataContext.
        /// </summary>
        public static void AutoWireViewModelChanged(IView view)
        {
            if (view == null)
            {
                return;
            }
            var viewType = view.GetType();
            var viewModelName = viewType.FullName.Replace(".Views.", ".ViewModels.") + "Model";
            var viewModelType = viewType.Assembly.GetType(viewModelName);
            if (viewModelType != null)
            {
                view.DataContext = Activator.CreateInstance(viewModelType);
            }
        }
    }
}
