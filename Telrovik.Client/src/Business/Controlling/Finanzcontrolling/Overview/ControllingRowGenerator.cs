/*
 * Turns controlling values, held per column index, into the rows of a controlling overview: one
 * KostenartRow per pair of parent id and Kostenart id, with each collection filling the column at
 * its own index. When a parent type is given, GenerateRows also arranges those rows under group
 * rows through the base class, and rows without a parent go to a placeholder group named after
 * that type. The Rows list it produces is then changed in place by the public setters for
 * comments, Steigerungen and capacities and by CreateKostenartRowWithParents. These setters
 * therefore only see rows from an earlier GenerateRows call or rows added since.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;

using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Extensions;

using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Presentation.List;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    internal class ControllingRowGenerator : RowGenerator<KostenartRow>
    {
        #region fields

        /// <summary>
        /// Display name of the shared placeholder group that collects Kostenarten added through
        /// CreateKostenartRowWithParents.
        /// </summary>
        public const string AddedKArtPlaceholderName = "Hinzugefügte Kostenarten";

        /// <summary>
        /// Keyed by column index: the key selects which slot of each row's column value array a
        /// collection fills.
        /// </summary>
        protected readonly IDictionary<int, ControllingValueCollection> controllingValueCollections;

        private readonly bool isNullSaldoHidden;

        /// <summary>
        /// When null, rows stay a flat list and added Kostenarten get no group row.
        /// </summary>
        private readonly Type? parentType;

        /// <summary>
        /// Set only when parentType is given; GenerateRows uses it as the switch for building the
        /// tree, and GetParent returns it for rows without a parent id.
        /// </summary>
        private readonly PlaceholderBusinessBaseObjectListDto? emptyGroupPlaceholder;

        /// <summary>
        /// Chooses in GetGroupRow between the base group row and GroupRowWithoutKapazitäten.
        /// </summary>
        private readonly bool hasKapazitäten;

        #endregion

        #region constructors

        /// <summary>
        /// Uses the distinct BGroupObjects of all collections as the possible parents of group
        /// rows.
        /// </summary>
        public ControllingRowGenerator(IDictionary<int, ControllingValueCollection> controllingValueCollections, IEnumerable<Guid> columnDefinitionIds,
            int[] nullSumColumnIds, Type? parentTypeType, Uri[] columnValueUris, bool isNullSaldoHidden, bool hasKapazitäten)
            : this(controllingValueCollections, columnDefinitionIds, nullSumColumnIds, columnValueUris,
            isNullSaldoHidden, parentTypeType,
            controllingValueCollections.Values.SelectMany(e => e.BGroupObjects).Distinct(),
            hasKapazitäten)
        {
        }

        #endregion

        #region RowGenerator<KostenartRow> overrides
        /// <summary>
        /// Replaced as a whole by GenerateRows; the other public methods read and extend whatever
        /// list it holds.
        /// </summary>
        public RowList Rows { get; set; } = new RowList();
        protected ControllingRowGenerator(IDictionary<int, ControllingValueCollection> controllingValueCollections, IEnumerable<Guid> columnDefinitionIds,
            int[] nullSumColumnIds, Uri[] columnValueUris, bool isNullSaldoHidden, Type? parentTypeType,
            IEnumerable<MinimalDto> parents, bool hasKapazitäten)
            : base(parents, columnDefinitionIds, columnValueUris, nullSumColumnIds)
        {
            this.controllingValueCollections = controllingValueCollections ?? throw new ArgumentNullException(nameof(controllingValueCollections));
            this.isNullSaldoHidden = isNullSaldoHidden;
            this.hasKapazitäten = hasKapazitäten;
            parentType = parentTypeType;

            if (parentType is not null)
            {
                IEmptyObject? emptyObject = null;
                // Only Kostenträger and Projekt have an empty object; any other parent type gets a
                // placeholder with a null empty object.
                if (parentType == typeof(KostenträgerListDto))
                {
                    emptyObject = KostenträgerListBaseDto.Empty;
                }
                else if (parentType == typeof(ProjektListDto))
                {
                    emptyObject = (IEmptyObject)ProjektListBaseDto.Empty;
                }

                // The label uses the type's EntityDisplayAttribute name, falling back to the CLR
                // type name.
                emptyGroupPlaceholder = new PlaceholderBusinessBaseObjectListDto($"Elemente ohne {parentType.GetAttribute<EntityDisplayAttribute>()?.Name ?? parentType.Name}", emptyObject);
            }
        }

        public virtual void GenerateRows()
        {
            // With no collections the previous Rows list is kept unchanged.
            if (!this.controllingValueCollections.Values.Any())
            {
                return;
            }

            Rows = new RowList(this.GenerateKostenartRows());

            if (emptyGroupPlaceholder is not null)
            {
                // Replaces the flat list with the tree the base class builds from its Kostenart
                // rows.
                Rows = new RowList(GenerateTreeRows(Rows.OfType<KostenartRow>()));
            }
        }

        protected override MinimalDto? GetParent(Row row)
        {
            if (row is KostenartRow kostenartRow)
            {
                // A missing parent id means the value had no BGroupId; such rows go under the
                // placeholder, which is null when no parent type was given.
                if (!kostenartRow.ParentBaseObjectId.HasValue)
                {
                    return emptyGroupPlaceholder;
                }
                // Throws KeyNotFoundException if the id is not among the parents passed to the
                // constructor.
                return this.parentsById[kostenartRow.ParentBaseObjectId.Value];
            }
            return base.GetParent(row);
        }

        protected override GroupRow GetGroupRow(MinimalDto obj, bool isLastGroupRowInSubTree)
        {
            // The placeholder is marked as the last group row in its subtree, whatever the caller
            // passes.
            if (obj == emptyGroupPlaceholder)
            {
                return new PlaceholderGroupRow(emptyGroupPlaceholder, this.EmptyColumnValues.ToArray(), this.columnValueUris)
                {
                    IsLastGroupRowInSubTree = true
                };
            }
            if (!hasKapazitäten)
            {
                return new GroupRowWithoutKapazitäten(
                    obj,
                    this.GetGroupRowUri(obj),
                    this.EmptyColumnValues.ToArray(),
                    this.columnValueUris,
                    GetGroupRowPosition(obj)
                )
                {
                    IsLastGroupRowInSubTree = isLastGroupRowInSubTree
                };
            }
            return base.GetGroupRow(obj, isLastGroupRowInSubTree);
        }

        protected override Uri? GetGroupRowUri(MinimalDto obj)
        {
            // Only business objects get a link of the form telrovik:Group with the Id parameter;
            // other objects produce a group row without URI.
            if (obj is not BusinessBaseObjectListDto businessBaseObjectListDto)
            {
                return null;
            }
            return new Uri($"telrovik:Group?{UriParameterNames.Id}={obj.Id}");
        }
        #endregion

        #region methods

        private IEnumerable<KostenartRow> GenerateKostenartRows()
        {
            var columnValuesPerKostenart = this.GetColumnValuesPerKostenart();
            // Kostenarten are looked up by Id; ToDictionary throws if two objects left after
            // Distinct share an Id.
            var kostenartDictionary = this.controllingValueCollections.Values.SelectMany(e => e.AGroupObjects).Distinct().OfType<ISearchableKostenart>().ToDictionary(k => k.Id);

            foreach (var keyValuePair in columnValuesPerKostenart)
            {
                var (parentId, kostenartRowId) = keyValuePair.Key;
                var columnValues = keyValuePair.Value;
                // A null AGroupId gives a row without a Kostenart; an id with no matching
                // Kostenart object throws KeyNotFoundException.
                var kostenart = kostenartRowId.HasValue ? kostenartDictionary[kostenartRowId.Value] : null;
                yield return new KostenartRow(kostenart, parentId, columnValues, this.columnValueUris);
            }
        }

        /// <summary>
        /// Builds one column value array per (parent id, Kostenart id) pair. Example: a value with
        /// BGroupId 7, AGroupId 15 and Value 100 in the collection at key 2 writes 100 into slot 2
        /// of the array for (7, 15); the other slots keep their empty values.
        /// </summary>
        protected virtual IDictionary<(int? parentId, int? kostenartId), RowColumnValue[]> GetColumnValuesPerKostenart()
        {
            var columnValuesPerKostenart = new Dictionary<(int? parentId, int? kostenartId), RowColumnValue[]>();

            foreach (var collectionKVP in this.controllingValueCollections)
            {
                foreach (var columnValue in collectionKVP.Value.Values)
                {
                    // With null saldi hidden, zero values are skipped, so a pair whose values are
                    // all zero gets no row at all.
                    if (!isNullSaldoHidden || columnValue.Value != 0)
                    {
                        var key = (GetParentId(columnValue), columnValue.AGroupId);

                        if (!columnValuesPerKostenart.TryGetValue(key, out var columnValues))
                        {
                            columnValues = this.EmptyColumnValues.ToArray();
                            columnValuesPerKostenart.Add(key, columnValues);
                        }

                        // The collection key must be a valid index into EmptyColumnValues; if two
                        // values in one collection share a pair, the later one overwrites the
                        // earlier.
                        columnValues[collectionKVP.Key].Value = columnValue.Value;
                    }
                }
            }

            return columnValuesPerKostenart;
        }

        /// <summary>
        /// Supplies the first part of the row key; this version groups by BGroupId.
        /// </summary>
        protected virtual int? GetParentId(ControllingColumnValue value)
        {
            return value.BGroupId;
        }

        /// <summary>
        /// Adds one empty Kostenart row to Rows, places it under its parent group rows and expands
        /// every ancestor. The expansion loop walks the row's Parent chain, so it only reaches
        /// group rows linked while the parents were created.
        /// </summary>
        public KostenartRow CreateKostenartRowWithParents(ISearchableKostenart kostenart)
        {
            var kostenartRow = new KostenartRow(kostenart, this.GetNewKostenartParentId(kostenart), this.EmptyColumnValues.ToArray(), this.columnValueUris);
            this.CreateKostenartRowParents(kostenartRow);

            this.Rows.Add(kostenartRow);

            for (ExpandableWrapper row = kostenartRow; row.Parent is not null; row = row.Parent)
            {
                row.Parent.IsExpanded = true;
            }
            return kostenartRow;
        }

        /// <summary>
        /// This version gives added rows no parent id.
        /// </summary>
        protected virtual int? GetNewKostenartParentId(ISearchableKostenart kostenart)
        {
            return null;
        }

        /// <summary>
        /// With a parent type, every added Kostenart goes into one shared placeholder group
        /// labelled AddedKArtPlaceholderName; without one, the row stays at top level.
        /// </summary>
        protected virtual void CreateKostenartRowParents(KostenartRow kostenartRow)
        {
            if (parentType is not null)
            {
                PlaceholderGroupRow groupRow = new AddedKostenartsGroupRow(new PlaceholderBusinessBaseObjectListDto(AddedKArtPlaceholderName, null), this.EmptyColumnValues.ToArray(), this.columnValueUris)
                {
                    IsLastGroupRowInSubTree = true
                };

                // The fresh group row serves for comparison; SingleOrDefault throws if more than
                // one existing placeholder row equals it.
                var existingGroupRow = this.Rows.OfType<PlaceholderGroupRow>().SingleOrDefault(e => groupRow.Equals(e));

                if (existingGroupRow is not null)
                {
                    groupRow = existingGroupRow;
                }

                groupRow.Children.Add(kostenartRow);
                kostenartRow.UpdateParentPathItems();

                // The group row joins Rows only the first time, so repeated additions share it.
                if (existingGroupRow is null)
                {
                    this.Rows.Add(groupRow);
                }
            }
        }

        /// <summary>
        /// Builds the group rows for one Kostenart row from parent base objects, reusing group rows
        /// already in Rows. Only group rows created by this call are appended, after their path
        /// items are updated. ToDictionary throws if two group rows share a RowObject.
        /// </summary>
        protected void CreateKostenartRowParentsByParentBaseObject(KostenartRow kostenartRow)
        {
            var existingGroupRows = this.Rows.OfType<GroupRow>().ToArray();
            var rowsPerRowObject = this.Rows.OfType<GroupRow>().ToDictionary(r => r.RowObject);

            this.CreateGroupRows(new[] { kostenartRow }, rowsPerRowObject, true);
            kostenartRow.UpdateParentPathItems();

            // The snapshot taken above tells the new group rows from the existing ones.
            foreach (var added in rowsPerRowObject.Values.Except(existingGroupRows))
            {
                added.UpdateParentPathItems();
                this.Rows.Add(added);
            }
        }

        /// <summary>
        /// Example: a child with ParentId 4 matches a parent with Id 4; a child with null ParentId
        /// matches a null parent; a child without IHasParentDto matches only a null parent.
        /// </summary>
        protected static bool IsParentChild(object? parent, object child)
        {
            if (child is not IHasParentDto childWithById)
            {
                return parent is null;
            }

            return childWithById.ParentId == (parent as MinimalDto)?.Id;
        }

        /// <summary>
        /// Walks the subtree depth first; children that are not Row objects are skipped together
        /// with their descendants.
        /// </summary>
        protected void UpdatePathItems(ICollection<ExpandableWrapper> children)
        {
            foreach (var child in children.OfType<Row>())
            {
                child.UpdateParentPathItems();
                this.UpdatePathItems(child.Children);
            }
        }

        /// <summary>
        /// Each grouping's key is the column index that receives its comments. A comment is written
        /// to every Kostenart row with its Kostenart's Id and to every Bilanzposition group row
        /// with its Bilanzposition's Id, so one comment can land on both kinds of row. When several
        /// comments of one column hit the same row, the last one wins.
        /// </summary>
        public void SetKommentars(IEnumerable<IGrouping<int, PlankommentarDto>> kommentare)
        {
            if (!kommentare.Any())
            {
                return;
            }

            var kostenartGroups = this.Rows.OfType<KostenartRow>().GroupBy(r => r.RowObject.Id).ToDictionary(r => r.Key, r => r.AsEnumerable());
            var bPositionGroups = this.Rows
                .OfType<GroupRow>()
                .Where(r => r.RowObject is BilanzpositionListBaseDto)
                .GroupBy(r => r.RowObject.Id)
                .ToDictionary(r => r.Key, r => r.AsEnumerable());

            foreach (var kArtKommentarGroup in kommentare.Where(e => e.Any()))
            {
                var index = kArtKommentarGroup.Key;
                foreach (var kostenartKommentar in kArtKommentarGroup)
                {
                    void ApplyKommentare(IEnumerable<Row> _rows)
                    {
                        foreach (var row in _rows)
                        {
                            row.ColumnValues[index].Kommentar = kostenartKommentar;
                        }
                    }

                    if (kostenartKommentar.Kostenart is not null && kostenartGroups.TryGetValue(kostenartKommentar.Kostenart.Id, out var uiKostenartRows))
                    {
                        ApplyKommentare(uiKostenartRows);
                    }
                    if (kostenartKommentar.Bilanzposition is not null && bPositionGroups.TryGetValue(kostenartKommentar.Bilanzposition.Id, out var uiGroupRows))
                    {
                        ApplyKommentare(uiGroupRows);
                    }
                }
            }
        }

        /// <summary>
        /// For each Kostenart id and each given column index, takes the single value whose grouping
        /// key is that column index and whose AGroupId is the Kostenart id, and writes it into that
        /// column of all rows of the Kostenart. SingleOrDefault throws on more than one match and
        /// yields the default value when there is none, so rows without a Steigerung get that
        /// default rather than an empty cell.
        /// </summary>
        public void SetSteigerungen(IEnumerable<IGrouping<int, ControllingColumnValue>> steigerungen, IEnumerable<int> steigerungColumnIndices)
        {
            if (!steigerungColumnIndices.Any())
            {
                return;
            }

            foreach (var kostenartRow in this.Rows.OfType<KostenartRow>().GroupBy(r => r.RowObject.Id).ToDictionary(r => r.Key, r => r.AsEnumerable()))
            {
                foreach (var columnIndex in steigerungColumnIndices)
                {
                    var steigerung = steigerungen.Where(e => e.Key == columnIndex).SelectMany(e => e.AsEnumerable()).Where(e => e.AGroupId == kostenartRow.Key).Select(e => e.Value).SingleOrDefault();

                    foreach (var row in kostenartRow.Value)
                    {
                        row.ColumnValues[columnIndex].Value = steigerung;
                    }
                }
            }
        }

        /// <summary>
        /// Capacities (GetKapazitätenSums, grouped like the rows) belong to the group rows: a row
        /// takes the values of its object, the placeholder row those without an object, and a row
        /// above other group rows their sum. Rows that cannot have capacities stay empty.
        /// </summary>
        public void SetKapazitäten(int columnIndex, ControllingValueCollection kapazitäten)
        {
            // Rows that cannot hold capacities are left out both as roots and as children.
            var groupRows = this.Rows.OfType<GroupRow>().Where(r => r is not ICannotHaveKapazitäten).ToArray();
            ForEachItemInGroupRowTreeReverse(groupRows.Where(r => r.Parent is null), row =>
            {
                // Needed because the traversal also reaches descendants that the root filter did
                // not check.
                if (row is ICannotHaveKapazitäten)
                {
                    return;
                }
                var children = row.Children.OfType<GroupRow>().Where(r => r is not ICannotHaveKapazitäten).ToArray();
                // Placeholder rows match capacity values whose AGroupId is null.
                int? id = row is PlaceholderGroupRow ? null : row.RowObject?.Id;
                // A row with group children sums their already set values, so children must be
                // handled before their parent; a leaf row takes the matching capacity values.
                // Example: children holding 3, null and 5 give 8.
                var values = children.Any()
                    ? children.Select(r => r.ColumnValues[columnIndex].Value).Where(v => v.HasValue).Select(v => v.Value).ToArray()
                    : kapazitäten.Values.Where(v => v.AGroupId == id).Select(v => v.Value).ToArray();
                // With no values at all the cell is null instead of zero.
                row.ColumnValues[columnIndex].Value = values.Any() ? values.Sum() : null;
            });
        }
        #endregion
    }
}
