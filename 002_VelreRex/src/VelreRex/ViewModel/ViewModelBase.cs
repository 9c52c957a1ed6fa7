/*
 * Provides property-change notification: OnPropertyChanged uses the caller's member name by
 * default through CallerMemberName and raises PropertyChanged only when a handler is attached.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VelreRex.ViewModel
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
