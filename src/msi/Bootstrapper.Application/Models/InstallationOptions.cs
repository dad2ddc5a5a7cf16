/*
 * Base for option sets kept in the Burn engine's string variables rather than in fields. Derived
 * classes read through TryGetStringVariable, write through SetStringVariable and call
 * OnPropertyChanged so a bound view refreshes. They also supply per-property validation through
 * the IDataErrorInfo indexer.
 */
namespace Contrast.Bootstrapper.Application.Models
{
    using System.ComponentModel;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    public abstract class InstallationOptions : IDataErrorInfo, INotifyPropertyChanged
    {
        private readonly Engine engine;

        protected InstallationOptions(Engine engine)
        {
            this.engine = engine;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Error
        {
            get
            {
                // There is no object-level error; every validation message comes from the
                // per-property indexer.
                return null;
            }
        }

        public abstract string this[string columnName] { get; }

        protected bool TryGetStringVariable(string name, out string value)
        {
            // Checked first so that a variable that isn't set yields false and null instead of
            // reading a variable the engine doesn't have.
            if (!this.engine.StringVariables.Contains(name))
            {
                value = null;
                return false;
            }

            value = this.engine.StringVariables[name];
            return true;
        }

        protected void SetStringVariable(string name, string value)
        {
            // Assigning creates the variable if it is missing, and it replaces any earlier value.
            this.engine.StringVariables[name] = value;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
