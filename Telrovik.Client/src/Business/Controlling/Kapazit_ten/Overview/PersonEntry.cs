/*
 * Holds one person's row for the coverage list: sums, graph segments, and a picture looked up for
 * Person on each read of Image.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Business.Staff;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    public class PersonEntry
    {
        public PersonListDto Person { get; set; }

        public virtual decimal Sum { get; set; }

        public decimal ForeignSum { get; set; }

        public IEnumerable<GraphItem> GraphItems { get; set; }

        public ImageSource Image => PersonPictureProvider.GetPictureSource(Person);
    }
}
