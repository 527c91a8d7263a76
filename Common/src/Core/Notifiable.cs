/*
 * Base class for change notification; a property setter calling NotifyPropertyChanged without
 * arguments gets its own name filled in through CallerMemberName.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace com.bravarex.piwis.Common.Core
{
    public abstract class Notifiable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
