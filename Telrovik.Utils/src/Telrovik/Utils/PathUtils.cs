using System;
using System.IO;

namespace Telrovik.Utils
{
    public static class PathUtils
    {
        /// <summary>
        /// The folder of the application's assemblies: bin below a web application, else the
        /// application's own folder.
        /// </summary>
        public static string BinDirectory => AppDomain.CurrentDomain.RelativeSearchPath ?? AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The machine-wide data folder of telroVik, e.g. C:\ProgramData\telroVik.
        /// </summary>
        public static string AppDataDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "telroVik");
    }
}
