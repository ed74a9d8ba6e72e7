/*
 * Offers two invoice operations that require the Rechnung licence module and the Rechnungseingang
 * function: a creditor search over invoices, and the hand-over of a split to another cost centre
 * or responsible person. Both check module and function first; the hand-over also validates its
 * targets before saving the invoice.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Rechnung;
using Telrovik.Repository;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    using Rechnung = Telrovik.DataModels.Rechnung.Rechnung;

    public partial class RechnungManager : ObjectManager<RechnungManager>, IDisposable
    {
        /// <summary>
        /// The creditors (identity number and name) of the invoices the current person may see
        /// whose name contains, or whose identity number equals, every search term.
        /// </summary>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public IEnumerable<KeyValuePair<int, string>> FindKreditorsOfRechnungen(IEnumerable<string> searchTerms)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            var query = rechnungRepository.All().Where(r => r.IdentNr != null);
            foreach (var term in searchTerms)
            {
                // Each term adds its own Where, so all terms must match, and a numeric term may
                // hit either the name or the exact identity number. For the terms Meier and 4711,
                // a row passes if its name contains Meier and either its name contains 4711 or its
                // IdentNr is 4711.
                if (int.TryParse(term, out var identNr))
                    query = query.Where(r => r.Name.Contains(term) || r.IdentNr == identNr);
                else
                    query = query.Where(r => r.Name.Contains(term));
            }

            // Distinct works on the number–name pair inside the query. After ToList the grouping
            // runs in memory and keeps one name per number, the first of its group, when invoices
            // share a number under different names.
            return query.Select(r => new { IdentNr = r.IdentNr.Value, r.Name })
                .Distinct()
                .ToList()
                .GroupBy(r => r.IdentNr)
                .Select(g => new KeyValuePair<int, string>(g.Key, g.First().Name))
                .ToArray();
        }

        /// <summary>
        /// Hands a split on to another cost centre and/or another responsible person; only who may
        /// check the split in its current Aufteilungsprüfung may do so.
        /// </summary>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public void AufteilungWeitergeben(int aufteilungId, int? kostenstelleId, int? personId, string kommentar, DateTime modifiedAt)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(FunctionConstants.Rechnungseingang).OnMethodEntry();

            // At least one target is required; giving both changes the cost centre and the
            // responsible person in one step.
            if (kostenstelleId == null && personId == null)
                throw new ArgumentException("Für die Weitergabe ist eine Kostenstelle oder eine Person erforderlich.", nameof(kostenstelleId));

            var rechnung = rechnungRepository.All().Where(r => r.Aufteilungen.Any(a => a.Id == aufteilungId)).Include(r => r.Aufteilungen).SingleOrDefault()
                ?? throw new EntityNotFoundException(typeof(Aufteilung), aufteilungId);
            var aufteilung = rechnung.Aufteilungen.Single(a => a.Id == aufteilungId);

            // Both checks come before any field of the split is set.
            CheckConcurrentModification(rechnung, modifiedAt);
            CheckCanAuditAufteilung(rechnung, aufteilung);

            if (kostenstelleId.HasValue)
            {
                // Each target is checked for existence before it is assigned, throwing
                // EntityNotFoundException otherwise.
                if (!kostenstelleRepository.AllWithoutPermissions().Any(k => k.Id == kostenstelleId.Value))
                    throw new EntityNotFoundException(typeof(Kostenstelle), kostenstelleId.Value);
                aufteilung.KostenstelleId = kostenstelleId;
            }

            if (personId.HasValue)
            {
                if (!staffManager.People.Any(p => p.Id == personId.Value))
                    throw new EntityNotFoundException(typeof(DataModels.Staff.Person), personId.Value);
                aufteilung.VerantwortlicherId = personId;
            }

            // The hand-over time comes from DateTime.Now and is stored with the comment; both are
            // written by the single Save of the whole invoice.
            aufteilung.WeitergabeDatum = DateTime.Now;
            aufteilung.WeitergabeKommentar = kommentar;

            rechnungRepository.Save(rechnung);
        }
    }
}
