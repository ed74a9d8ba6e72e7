/*
 * Lists the four dimensions a Kapazität overview can be grouped by: person, Kostenstelle,
 * Kostenträger or Projekt.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    public enum KapazitätOverviewGroupType
    {
        /// <summary>
        /// Values are implicit from zero, so Person is the default.
        /// </summary>
        Person,
        Kostenstelle,
        Kostenträger,
        Projekt,
    }
}
