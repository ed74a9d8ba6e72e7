/*
 * Pairs each record returned by GetEskalierteRechnungenRaw with its notification receivers, as
 * part of RechnungManager.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using AutoMapper;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Shared;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.DataModels;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    [RequiredModule(LicenseModule.Rechnung)]
    public partial class RechnungManager : ObjectManager<RechnungManager>, IDisposable
    {
        /// <summary>
        /// Runs lazily as an iterator: nothing is fetched until enumeration starts, and enumerating
        /// the result twice repeats every call.
        /// </summary>
        public IEnumerable<RechnungWithNotificationReceivers> GetEskalierteRechnungenWithNotificationReceivers()
        {
            foreach (var rechnung in GetEskalierteRechnungenRaw())
            {
                // Receivers are looked up once per record, only when the consumer advances to it.
                yield return new RechnungWithNotificationReceivers
                {
                    Rechnung = rechnung,
                    NotificationReceivers = GetNotificationReceiversForRechnung(rechnung)
                };
            }
        }
    }
}
