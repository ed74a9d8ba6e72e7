/*
 * Keeps a dated history of which people may see each Prüfung, through direct assignment, through
 * its groups or through those groups' children. The relationship callbacks are empty.
 * OnAfterSaveChanges compares the latest history entry for each Prüfung and person with the
 * current allowed set across every Prüfung. It then inserts an add or a removal entry for each
 * difference, using bulk insert queries.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Rechnung;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.DataAccessLayer.EventHandlers.Rechnung
{
    /**
     * Changes to prüfung persons will be stored in a history component
     */

    [HandledRelationship(typeof(DataModels.Staff.Group), "Parents")]
    [HandledRelationship(typeof(DataModels.Staff.Person), "Groups")]
    [HandledRelationship(typeof(DataModels.Rechnung.Prüfung), "Persons")]
    [HandledRelationship(typeof(DataModels.Rechnung.Prüfung), "Groups")]
    internal class ZHistorizePrüfungPersons : IRelationshipEventHandler, IHandlesAfterSaveChanges
    {
        private readonly DbContext context;

        public ZHistorizePrüfungPersons(DbContext context)
        {
            this.context = context;
        }

        public void OnDelete(ObjectStateEntry entry, Nullable<int> sourceId, Lazy<object> sourceObj, Nullable<int> targetId, Lazy<object> getTargetObj)
        {
        }

        public void OnSave(ObjectStateEntry entry, Nullable<int> sourceId, Lazy<object> sourceObj, Nullable<int> targetId, Lazy<object> getTargetObj)
        {
        }

        /// <summary>
        /// Returns how many history rows were inserted. Union drops a person reached through
        /// several paths, so each pair is compared once.
        /// </summary>
        public int OnAfterSaveChanges()
        {
            // Take thelatest entry for each person/prüfung
            var existingPrüfungPersonHistoryItems = context.Set<DataModels.Rechnung.PrüfungPersonHistoryItem>()
                .GroupBy(e => new { e.PrüfungId, e.PersonId }).Select(e => e.OrderByDescending(g => g.Date).FirstOrDefault())
                .Where(e => e.IsRemoved == false);

            // Calculate all allowed entries
            // Query transformation still "simple" enough for Entity Framework/SQL Translation
            var allowedPeople = context.Set<DataModels.Rechnung.Prüfung>().SelectMany(e => e.Persons.Select(p => p.Id).Union(e.Groups.SelectMany(g => g.Persons.Select(p => p.Id).Union(g.AllChildren.SelectMany(
                c => c.Persons.Select(p => p.Id)))))
                .Select(p => new { PrüfungId = e.Id, PersonId = p }));

            // Check whether there are any persons that are missing
            var missingQuery = allowedPeople.Where(e => !existingPrüfungPersonHistoryItems.Any(
                h => e.PrüfungId == h.PrüfungId && e.PersonId == h.PersonId));

            // A pair with no history, or whose latest entry is a removal, is absent from the
            // existing set and gets a new IsRemoved false entry, so a person who was removed and
            // later re-added is recorded again.
            var missing = missingQuery.InsertFromQuery(e => new PrüfungPersonHistoryItem() {
                PersonId = e.PersonId,
                PrüfungId = e.PrüfungId,
                Date = DateTime.Now,
                IsRemoved = false
            });

            // Check whether there are persons that need removal
            var additionalItemsQuery = existingPrüfungPersonHistoryItems.Where(e => !allowedPeople.Any(
            h => e.PrüfungId == h.PrüfungId && e.PersonId == h.PersonId));

            // Once a removal entry is written it becomes the latest entry for that pair, so the
            // pair leaves the existing set and is not removed again on the next save.
            var removedEntries = additionalItemsQuery.InsertFromQuery(e =>  new PrüfungPersonHistoryItem()
            {
                PersonId = e.PersonId,
                PrüfungId = e.PrüfungId,
                Date = DateTime.Now,
                IsRemoved = true
            });

           

            // For example, one person newly added and one person dropped yields 2.
            return missing + removedEntries;
        }

    }
}
