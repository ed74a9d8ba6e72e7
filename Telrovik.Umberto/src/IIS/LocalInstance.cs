/*
 * An installation in the working directory, outside IIS, with no path, pool or site.
 */
using System;

namespace Telrovik.Umberto.IIS
{
    internal class LocalInstance : AppInstance
    {
        public LocalInstance(string physicalPath, Version version)
            : base(null, physicalPath, null, version)
        {
        }
    }
}
