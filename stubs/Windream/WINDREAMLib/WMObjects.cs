// Stand-in for WINDREAMLib.WMObjects: a result list of windream objects, indexed from 0.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace WINDREAMLib
{
    public interface IWMObjects4
    {
        void Clear();
    }

    public class WMObjects : IWMObjects4, IEnumerable
    {
        private readonly List<WMObject> items;

        internal WMObjects(IEnumerable<WMObject> items)
        {
            this.items = items.ToList();
        }

        public int Count => items.Count;

        public WMObject Item(int index) => items[index];

        public void Clear() => items.Clear();

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
