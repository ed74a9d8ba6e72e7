/*
 * Looks up the Prüfung that follows a given one for a Rechnung in its workflow and returns it
 * mapped to PrüfungInfo, or null when there is none.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using AutoMapper.QueryableExtensions.Impl;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels;
using Telrovik.DataModels.Rechnung;
using Telrovik.Repository;
using Telrovik.Shared;
using LinqKit;
using System;
using System.Data.Entity;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    public partial class RechnungManager : ObjectManager<RechnungManager>, IDisposable
    {
        /// <summary>
        /// Callers need licensed function Rechnungseingang to use this lookup.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.Rechnungseingang })]
        public PrüfungInfo GetNextPrüfung(int rechnungId, int? prüfungId)
        {
            // Loads the Rechnung even if deleted, eager-loading Aufteilungen with their Ergebnisse
            // and its own Ergebnisse for the navigator; a missing id throws
            // EntityNotFoundException.
            var rechnung = rechnungRepository.All(DeletedScope.Include)
                .Include(r => r.Aufteilungen.Select(a => a.Ergebnisse))
                .Include(r => r.Ergebnisse)
                .WithId(rechnungId)
                .SingleOrDefault() ??
                throw new EntityNotFoundException(typeof(Telrovik.DataModels.Rechnung.Rechnung), rechnungId);

            // A Rechnung without a PrüfungId yields null rather than an error.
            if (!rechnung.PrüfungId.HasValue)
            {
                return null;
            }

            // The caller's prüfungId, possibly null, goes straight to the navigator.
            var prüfungsbeziehung = workflowNavigator.GetNextPrüfungsbeziehung(rechnung, prüfungId, null);

            // No TargetId means no following Prüfung, so null is returned.
            if (!prüfungsbeziehung.TargetId.HasValue)
            {
                return null;
            }

            // The Prüfung comes from workflowDefinitionCache, not from the database.
            var prüfung = workflowDefinitionCache.GetPrüfung(prüfungsbeziehung.TargetId.Value);

            return Mapper.Map<PrüfungInfo>(prüfung);
        }
    }
}
