/*
 * Holds one current trace and a set of traces as byte arrays; setting Current_Trace raises no
 * change notice.
 */
namespace FirstFloor.ModernUI.App.Content
{
    using FirstFloor.ModernUI.Presentation;

    // Controlador
    internal class Settings_Diagnostics_ViewModel : NotifyPropertyChanged
    {
        
       public byte[] _current_trace;
       public byte[][] _traces;

        public byte[] Current_Trace
        {
            get { return _current_trace; }

            set
            {
                _current_trace = value;                
            }
        }

    }
}
