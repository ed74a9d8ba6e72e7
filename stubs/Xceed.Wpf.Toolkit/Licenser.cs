// Stand-in for the Extended WPF Toolkit's Licenser (Xceed.Wpf.Toolkit): keeps the key the
// application sets; the stand-in controls need none.
namespace Xceed.Wpf.Toolkit
{
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }
}
