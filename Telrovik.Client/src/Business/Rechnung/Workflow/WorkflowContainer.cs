/*
 * Builds view models for a workflow's Prüfungen and relations, placing each Prüfung on a grid and
 * ranking relations that share a source by priority. GetArrangements walks the relations
 * breadth-first from the start relations, so each Prüfung lands in the first layer that reaches
 * it; Prüfungen it never reaches get position -1. From and Until form a date window capped at
 * MaxDate, and each bound pulls the other along when they would cross. Every assignment to either
 * bound ends in exactly one ResetPermissionHistory over all Prüfungen. HighlightGroups marks every
 * Prüfung that shares a group with a selected one.
 */
#pragma warning disable IDE0305
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    internal class WorkflowContainer
    {
        public WorkflowContainer(WorkflowDto workflow)
        {
            // MaxDate is fixed at construction, so a container kept past midnight still caps at
            // its creation day.
            MaxDate = DateTime.Now.Date;
            var arr = GetArrangements(workflow);
            var prüfungs = new List<PrüfungViewModel>();
            prüfungs.AddRange(arr.Select(e => new PrüfungViewModel(e.Key, this, e.Value.row, e.Value.column)));
            // Prüfungen not reachable from any start relation are absent from the arrangement and
            // get -1 for both positions.
            prüfungs.AddRange(workflow.Prüfungen.Where(p => !arr.ContainsKey(p)).Select(p => new PrüfungViewModel(p, this, -1, -1)));
            Prüfungen = new ReadOnlyCollection<PrüfungViewModel>(prüfungs);

            // Relations without a source share key 0; each group is sorted highest priority first
            // for Index.
            var beziehungByPriority = workflow.Beziehungen.GroupBy(b => b.SourceId ?? 0).ToDictionary(g => g.Key, g => g.OrderByDescending(b => b.Priority).ToArray());

            // Ranks a relation among those with the same source: null when it is the only one, 0
            // for priority 0, otherwise its 1-based position, e.g. priorities 5, 3, 0 give 1, 2
            // and 0.
            int? Index(PrüfungsbeziehungBaseDto bez)
            {
                if (beziehungByPriority.TryGetValue(bez.SourceId ?? 0, out var andere) && andere.Length > 1)
                {
                    if (bez.Priority == 0)
                    {
                        return 0;
                    }

                    return Array.IndexOf(andere, bez) + 1;
                }
                return null;
            }

            var beziehungen = new List<BeziehungViewModel>();
            // ToDictionary throws if two Prüfungen share an Id.
            var colorDictionary = prüfungs.ToDictionary(p => p.Prüfung.Id, p => p.Prüfung.Color);
            beziehungen.AddRange(workflow.Beziehungen.Select(beziehung => new BeziehungViewModel(beziehung, Index(beziehung), ConditionViewModel.GetConditions(beziehung.Conditions, prüfungs), colorDictionary)));
            Beziehungen = new ReadOnlyCollection<BeziehungViewModel>(beziehungen);

            ValidAfter = workflow.ValidAfter;
        }

        public ICollection<PrüfungViewModel> Prüfungen { get; }
        public ICollection<BeziehungViewModel> Beziehungen { get; }
        public DateTime ValidAfter { get; }
        public DateTime MaxDate { get; }

        private DateTime? from;
        public DateTime? From
        {
            get
            {
                return from;
            }
            set
            {
                // The crossing check uses the unclamped value, and a null on either side makes it
                // false. Pushing Until runs its setter, whose reverse check fails because from is
                // already at most value, so the reset happens there.
                from = value > MaxDate ? MaxDate : value;
                if (value != null && value > Until)
                {
                    Until = value;
                }
                else
                {
                    ResetPermissionHistory();
                }
            }
        }
        private DateTime? until;
        public DateTime? Until
        {
            get
            {
                return until;
            }
            set
            {
                // Mirror of From: pulling From back runs its setter, whose check fails, so the
                // reset happens once there.
                until = value > MaxDate ? MaxDate : value;
                if (value != null && value < From)
                {
                    From = value;
                }
                else
                {
                    ResetPermissionHistory();
                }
            }
        }

        /// <summary>
        /// Reapplies the MaxDate cap and the crossing rule to the current Until.
        /// </summary>
        private void OnUntilChanged()
        {
            if (Until > MaxDate)
            {
                Until = MaxDate;
            }

            if (Until != null && Until < From)
            {
                From = Until;
            }
            else
            {
                ResetPermissionHistory();
            }
        }

        private void ResetPermissionHistory()
        {
            foreach (var p in Prüfungen)
            {
                p.ResetPermissionHistory();
            }
        }

        /// <summary>
        /// The result maps each reached Prüfung to its layer index as column and its position
        /// within the layer as row.
        /// </summary>
        private static IDictionary<PrüfungDto, (int column, int row)> GetArrangements(WorkflowDto workflow)
        {
            var beziehungs = workflow.Beziehungen.OfType<PrüfungsbeziehungDto>();
            var prüfungs = workflow.Prüfungen.ToDictionary(p => p.Id);

            var rows = new List<IEnumerable<PrüfungDto>>();
            // A null TargetId or an Id missing from Prüfungen throws here.
            IEnumerable<PrüfungDto> thisRow = workflow.Beziehungen
                .OfType<StartbeziehungDto>()
                .Select(b => prüfungs[b.TargetId.Value])
                .Distinct()
                .ToArray();
            rows.Add(thisRow);
            while (thisRow is not null && thisRow.Any())
            {
                var nextRow = new List<PrüfungDto>();
                foreach (var prüfung in thisRow)
                {
                    // Only targets found in no earlier layer and not yet in nextRow are added, so
                    // each Prüfung keeps its first layer and cycles end once no new target
                    // appears.
                    nextRow.AddRange(workflow.Beziehungen
                        .OfType<PrüfungsbeziehungDto>()
                        .Where(b => b.SourceId.Value.Equals(prüfung.Id) && !nextRow.Any(p => p.Id == b.SourceId.Value) && rows.Any(r => r.Any(p => p.Id == b.SourceId.Value)) && !rows.Any(r => r.Any(p => p.Id == b.TargetId.Value)))
                        .Select(b => b.TargetId.Value)
                        .Distinct()
                        .Where(id => !nextRow.Any(e => e.Id == id))
                        .Select(id => prüfungs[id])
                        .ToArray());
                }
                if (nextRow.Any())
                {
                    rows.Add(nextRow);
                }

                thisRow = nextRow;
            }

            // Per layer, collects Prüfungen targeted by a relation whose source is in the same
            // layer; these move into a new layer right after it.
            var invertedRows = rows
                .Select((r, i) => new
                {
                    Prüfungen = r.Where(p => beziehungs.Where(b => b.TargetId == p.Id).Any(b => r.Any(p2 => p2.Id == b.SourceId))).ToArray(),
                    Index = i
                })
                .Where(e => e.Prüfungen.Any())
                .ToDictionary(e => e.Index, e => e.Prüfungen);

            var c = 0;
            foreach (var row in invertedRows)
            {
                // c counts layers already inserted and shifts later keys; moved entries become
                // null so the rest keep their positions. E.g. layer 1 [A, B] with A→B becomes [A,
                // null], [B] is inserted at 2, and the old layer 2 moves to 3.
                rows[row.Key + c] = rows[row.Key + c].Select(e => (row.Value.Contains(e) ? null : e)).ToArray();
                rows.Insert(row.Key + ++c, row.Value);
            }

            // Drops the null placeholders left by the move.
            return rows
                .SelectMany((r, y) => r.Select((p, x) => new { Prüfung = p, Column = y, Row = x }))
                .Where(e => e.Prüfung != null)
                .ToDictionary(e => e.Prüfung, e => (e.Column, e.Row));
        }

        public void HighlightGroups()
        {
            // The query is lazy and re-evaluated per item; a selected Prüfung with a null
            // GroupName highlights every Prüfung without one.
            var groupNames = Prüfungen.Where(p => p.IsSelected).Select(p => p.Prüfung.GroupName).Distinct();
            foreach (var prüfung in Prüfungen)
            {
                prüfung.IsHighlighted = groupNames.Contains(prüfung.Prüfung.GroupName);
            }
        }
    }
}
