/*
 * Base for view models that raise PropertyChanged. OnPropertyChanged takes the caller's member
 * name when none is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ReadynessChecker.Helpers
{
    class StdViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
