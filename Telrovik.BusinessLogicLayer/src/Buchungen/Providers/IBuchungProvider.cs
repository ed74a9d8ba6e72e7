/*
 * Yields bookings of type T, and each implementation reads the untyped params arguments its own
 * way.
 */
using System.Collections.Generic;
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Buchungen.Providers
{
    public interface IBuchungProvider<T>
        where T : Buchung, new()
    {
        IEnumerable<T> GetBuchungen(params object[] args);
    }
}
