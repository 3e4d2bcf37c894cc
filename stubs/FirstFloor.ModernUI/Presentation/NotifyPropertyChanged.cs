/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): the base of every view model.
 */

using System.ComponentModel;

namespace FirstFloor.ModernUI.Presentation
{
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
