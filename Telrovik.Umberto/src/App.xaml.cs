using System.Windows;

namespace Telrovik.Umberto
{
    public partial class App : Application
    {
    }
}
