using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.PersonComponents.Person;
using Telrovik.BusinessObjects.Business.PersonComponents.Pläne;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Print;
using Telrovik.Client.Services;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    public enum KapazitätOverviewGroupType
    {
        Person,
        Kostenstelle,
        Kostenträger,
        Projekt,
    }
}
