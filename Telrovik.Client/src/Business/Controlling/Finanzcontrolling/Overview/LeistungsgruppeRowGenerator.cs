/*
 * Builds the Finanzcontrolling overview as a tree of rows: Hauptgruppe rows over Leistungsgruppe
 * rows over Kostenträger rows over one KostenartRow per value set. GenerateRows reads the column
 * values per Kostenträger/Kostenart pair. It places each pair under every Leistungsgruppe of its
 * Kostenträger, or under one of two placeholder roots. It then groups the Leistungsgruppe rows by
 * Hauptgruppe name, updates the sums, and flattens the tree into Rows. GetGroupRow and the nested
 * row classes decide which row type and row id each object gets.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Presentation.List;
using Telrovik.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    internal class LeistungsgruppeRowGenerator : ControllingRowGenerator
    {
        /// <summary>
        /// Kostenträger looked up by Id. ToDictionary throws in the constructor if two entries
        /// share an Id.
        /// </summary>
        private readonly Dictionary<int, LeistungKostenträgerListDto> kostenträgers;

        public LeistungsgruppeRowGenerator(IDictionary<int, ControllingValueCollection> controllingValueCollections, IEnumerable<Guid> columnDefinitionIds, int[] nullSumColumnIds, IEnumerable<LeistungKostenträgerListDto> kostenträgers, Uri[] columnValueUris, bool isNullSaldoHidden)
            : base(controllingValueCollections, columnDefinitionIds, nullSumColumnIds, columnValueUris, isNullSaldoHidden, typeof(LeistungsgruppeListDto), kostenträgers.Cast<MinimalDto>(), true)
        {
            // Every Kostenträger id that GenerateRows reads from the column values must be in this
            // dictionary, or the lookup there throws.
            this.kostenträgers = kostenträgers.ToDictionary(k => k.Id);
        }

        public override void GenerateRows()
        {
            // With no values at all, Rows is left unassigned by this call.
            if (!controllingValueCollections.Values.Any(e => e.Values.Any()))
                return;

            // Distinct drops repeated references, but two different Kostenart objects with the
            // same Id would still make ToDictionary throw.
            var kostenartDict = controllingValueCollections.Values.SelectMany(e => e.AGroupObjects).Distinct().OfType<ISearchableKostenart>().ToDictionary(k => k.Id);
            // Ids -1 and -2 match the keys used for these placeholders in the dictionaries below.
            var emptyKostenträgerRow = CreatePlaceholderGroupRow("Elemente ohne Kostenträger", -1, "1", KostenträgerListBaseDto.Empty);
            var emptyLeistungsgruppeRow = CreatePlaceholderGroupRow("Kostenträger ohne Leistungsgruppe", -2, "2", LeistungsgruppeListDto.Empty);
            var leistungsgruppeRows = new Dictionary<int, GroupRow>();
            // Keyed by (Kostenträger Id, Leistungsgruppe Id), so one Kostenträger gets a separate
            // row under each of its Leistungsgruppen. For example, Kostenträger 7 in groups 3 and
            // 5 yields keys (7,3) and (7,5).
            var kostenträgerRows = new Dictionary<(int, int), GroupRow>();
            var kostenartRows = new List<KostenartRow>();

            void GenerateNode(LeistungsgruppeListDto? leistungsgruppe, KostenträgerListDto ktr, ISearchableKostenart kostenart, RowColumnValue[] columnValues)
            {
                // -2 is the key of the placeholder "Kostenträger ohne Leistungsgruppe".
                var lgId = leistungsgruppe?.Id ?? -2;

                GroupRow? leistungsgruppeRow;
                if (leistungsgruppe != null)
                {
                    // The first value for a Leistungsgruppe creates its row, and later values
                    // reuse it.
                    if (!leistungsgruppeRows.TryGetValue(leistungsgruppe.Id, out leistungsgruppeRow))
                    {
                        leistungsgruppeRow = GetGroupRow(leistungsgruppe, false);
                        leistungsgruppeRows.Add(leistungsgruppe.Id, leistungsgruppeRow);
                    }
                }
                else if (ktr != null)
                {
                    // The placeholder is registered under -2 only on first use, so it appears in
                    // Rows only when some Kostenträger has no Leistungsgruppe.
                    leistungsgruppeRow = emptyLeistungsgruppeRow;
                    if (!leistungsgruppeRows.ContainsKey(-2))
                    {
                        leistungsgruppeRows.Add(-2, leistungsgruppeRow);
                    }
                }
                else
                {
                    // Stays null only when there is no Kostenträger. That case takes the
                    // placeholder branch below and never dereferences it.
                    leistungsgruppeRow = null;
                }

                GroupRow kostenträgerRow;
                if (ktr == null)
                {
                    // Values without a Kostenträger all collect under the single placeholder,
                    // stored under the fixed key (-1, 0).
                    kostenträgerRow = emptyKostenträgerRow;
                    if (!kostenträgerRows.ContainsKey((-1, 0)))
                    {
                        kostenträgerRows.Add((-1, 0), emptyKostenträgerRow);
                    }
                }
                else
                {
                    if (!kostenträgerRows.TryGetValue((ktr.Id, lgId), out kostenträgerRow))
                    {
                        kostenträgerRow = GetGroupRow(ktr, true);
                        // ktr is non-null here, so leistungsgruppeRow was set by one of the first
                        // two branches above.
                        leistungsgruppeRow.Children.Add(kostenträgerRow);
                        kostenträgerRows.Add((ktr.Id, lgId), kostenträgerRow);
                    }
                }

                // -1 stands for "no Kostenträger", the same id as the placeholder row.
                var kostenartRow = new KostenartRow(kostenart, ktr?.Id ?? -1, columnValues, columnValueUris);
                kostenträgerRow.Children.Add(kostenartRow);
                kostenartRows.Add(kostenartRow);
            }

            foreach (var columnValuesPerKostenart in GetColumnValuesPerKostenart())
            {
                var (kostenträgerId, kostenartId) = columnValuesPerKostenart.Key;
                // A Kostenart id that is missing from kostenartDict throws KeyNotFoundException.
                var kostenart = kostenartId == null ? null : kostenartDict[(int)kostenartId];

                if (kostenträgerId != null)
                {
                    var ktr = kostenträgers[(int)kostenträgerId];
                    var leistungsgruppen = ktr.Leistungsgruppen;

                    // A Kostenträger with several Leistungsgruppen receives the same column values
                    // under each group.
                    if (leistungsgruppen.Any())
                    {
                        foreach (var leistungsgruppe in leistungsgruppen)
                        {
                            GenerateNode(leistungsgruppe, ktr, kostenart, columnValuesPerKostenart.Value);
                        }
                    }
                    else
                    {
                        GenerateNode(null, ktr, kostenart, columnValuesPerKostenart.Value);
                    }
                }
                else
                {
                    GenerateNode(null, null, kostenart, columnValuesPerKostenart.Value);
                }
            }

            // Maps every Leistungsgruppe reachable through the Kostenträger, so each row key above
            // 0 can be resolved to its Hauptgruppe name.
            var leistungsgruppeDict = kostenträgers.SelectMany(k => k.Value.Leistungsgruppen).Distinct().ToDictionary(l => l.Id);

            // Key > 0 keeps the -2 placeholder out of the Hauptgruppe grouping. Leistungsgruppen
            // with the same NameHauptgruppe share one HauptgruppeRow.
            var hauptgruppenRows = (from l in leistungsgruppeRows
                                    where l.Key > 0
                                    group l.Value by leistungsgruppeDict[l.Key].NameHauptgruppe into hg
                                    select new HauptgruppeRow(hg.Key, EmptyColumnValues.ToArray(), columnValueUris, hg))
                 .ToArray();

            // Both placeholders are passed as extra roots because neither hangs under a
            // Hauptgruppe row.
            ForEachItemInGroupRowTreeReverse(hauptgruppenRows.Cast<GroupRow>().Append(emptyLeistungsgruppeRow).Append(emptyKostenträgerRow), groupRow => groupRow.UpdateSums(nullSumColumnIndices));

            Rows = new RowList();
            // Rows is filled level by level: Hauptgruppen, Leistungsgruppen, Kostenträger, then
            // Kostenart rows.
            foreach (var row in hauptgruppenRows.Cast<Row>().Concat(leistungsgruppeRows.Values).Concat(kostenträgerRows.Values).Concat(kostenartRows))
            {
                // This runs after the sums were updated, so the sums were computed while these
                // rows were still in the tree.
                if (row is KostenartRow && row.RowObject == null)
                {
                    row.Parent!.Children.Remove(row);
                }
                else
                {
                    row.UpdateParentPathItems();
                    Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Placeholder rows start with empty column values and are never marked as the last group
        /// row in their subtree.
        /// </summary>
        private PlaceholderGroupRow CreatePlaceholderGroupRow(string displayName, int id, string objectName, IEmptyObject emptyObject = null)
            => new(new(displayName, emptyObject) { Id = id, Name = objectName }, EmptyColumnValues.ToArray(), columnValueUris)
            {
                IsLastGroupRowInSubTree = false
            };

        /// <summary>
        /// Leistungsgruppen get a LeistungsgruppeRow. Every other object, such as a Kostenträger,
        /// uses the base class's row.
        /// </summary>
        protected override GroupRow GetGroupRow(MinimalDto obj, bool isLastGroupRowInSubTree)
        {
            if (obj is LeistungsgruppeListDto leistungsgruppe)
            {
                return new LeistungsgruppeRow(leistungsgruppe, EmptyColumnValues.ToArray(), columnValueUris);
            }

            return base.GetGroupRow(obj, isLastGroupRowInSubTree);
        }

        /// <summary>
        /// A header row holding one Hauptgruppe. It has no DTO of its own and is built from the
        /// group name.
        /// </summary>
        private class HauptgruppeRow : GroupRow
        {
            public HauptgruppeRow(string name, RowColumnValue[] columnValues, Uri[] columnValueUris, IEnumerable<Row> children)
                : base(new PlaceholderHauptgruppeListDto(name), null, columnValues, columnValueUris, GroupRowPosition.Header)
            {
                Children.AddRange(children);
            }

            /// <summary>
            /// The row id comes from the Hauptgruppe name, which is unique here because the rows
            /// are grouped by that name.
            /// </summary>
            public override RowId GetRowId() => new(RowType.GroupRow, ((PlaceholderHauptgruppeListDto)RowObject).Name);
        }

        private class LeistungsgruppeRow : GroupRow
        {
            public LeistungsgruppeRow(LeistungsgruppeListDto leistungsgruppe, RowColumnValue[] columnValues, Uri[] columnValueUris)
                : base(leistungsgruppe, null, columnValues, columnValueUris, GroupRowPosition.Header)
            {
            }

            /// <summary>
            /// The row id combines the group row type, the Leistungsgruppe's Id and a fixed
            /// constant.
            /// </summary>
            public override RowId GetRowId() => new(RowType.GroupRow, RowObject.Id, -107592);
        }
    }
}
