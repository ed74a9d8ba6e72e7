/*
 * Response shape that pairs a status block with a list of elements, each carrying an id, a name
 * and its fields.
 */
using System.Collections.Generic;

namespace Telrovik.Archives.Helic
{
    class ElementDto
    {
        public MetaDto Meta { get; set; }

        public IEnumerable<InnerElement> Elements { get; set; }

        public class InnerElement
        {
            public string Id { get; set; }

            public string Element { get; set;  }

            public IEnumerable<FieldDto> Fields { get; set; }
        }
    }
}
