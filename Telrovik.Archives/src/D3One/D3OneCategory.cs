/*
 * Plain data holders for a category as the D3One archive describes it, with its property fields,
 * and for a display property.
 */
using System.Collections.Generic;

namespace Telrovik.Archives.D3One
{
    public class D3OneCategory
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }
    
        public IEnumerable<D3Field> PropertyFields { get; set; }
    }

    class DisplayProperty
    {
        public string Id { get; set; }

        public string Value { get; set; }
    }
}
