using System.ComponentModel;
using Telrovik.Umberto.Common;

namespace Telrovik.Umberto
{
    /// <summary>
    /// The managed installation itself; it has no settings of its own to save.
    /// </summary>
    [DisplayName("Organisation")]
    internal class Organisation : RootNode
    {
        public Organisation(string iisBasePath)
        {
            PhysicalPath = iisBasePath;
        }

        public string PhysicalPath { get; }

        public override bool IsChanged => false;

        public override void AcceptChanges()
        {
        }
    }
}
