/*
 * Base for view models that raise PropertyChanged. CallerMemberName supplies the calling
 * property's name when no name is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telrovik.Agents.D3RechnungAgent.Configurator.Wpf
{
    internal class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
