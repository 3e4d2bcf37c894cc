/*
 * Form view model with two bindable name properties and per-property validation through
 * IDataErrorInfo. Each setter raises PropertyChanged only when the value actually changes, and the
 * indexer reports either name as required while it is null or empty.
 */
using System.ComponentModel;
using FirstFloor.ModernUI.Presentation;

namespace FirstFloor.ModernUI.App
{
    public class SampleFormViewModel : NotifyPropertyChanged, IDataErrorInfo
    {
        // firstName, lastName properties

        private string firstName = "John", lastName;

        /// <summary>
        /// firstName starts as "John" and lastName as null, so at first only LastName fails
        /// validation.
        /// </summary>
        public string FirstName
        {
            get { return this.firstName; }
            set
            {
                // Skipping equal values avoids raising PropertyChanged when a binding writes back
                // the same text.
                if (this.firstName != value)
                {
                    this.firstName = value;
                    this.OnPropertyChanged("FirstName");
                }
            }
        }

        public string LastName
        {
            get { return this.lastName; }
            set
            {
                if (this.lastName != value)
                {
                    this.lastName = value;
                    this.OnPropertyChanged("LastName");
                }
            }
        }

        // IDataErrorInfo members

        public string Error
        {
            // There is no object-level error; all validation goes through the indexer.
            get { return null; }
        }

        /// <summary>
        /// Bindings query this once per bound property; the name must match the property name
        /// exactly, and any other name, or a non-empty value, yields null, which means valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "FirstName")
                {
                    return (string.IsNullOrEmpty(this.firstName)) ? "Required value" : null;
                }
                else if (columnName == "LastName")
                {
                    return (string.IsNullOrEmpty(this.lastName)) ? "Required value" : null;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
