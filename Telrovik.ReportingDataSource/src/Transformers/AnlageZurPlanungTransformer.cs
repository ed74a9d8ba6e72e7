/*
 * Cuts a table of rows down to three (type name, year) combinations: Planbuchung and
 * Forecastbuchung rows for the year of the Year parameter, and Planbuchung rows for the following
 * year. When HideStorno is set, it first drops reversing rows together with the rows they reverse.
 * The base class then groups rows by the four id columns and by year and type name, and pads short
 * groups with IsEmpty rows. The FillWithEmptyRows override also creates combinations that have no
 * rows at all. OnAfterTransform then reorders each id group so that the n-th rows of the three
 * combinations sit next to each other, and sets RowNumber and BaseObjects on every row. ColumnDefs
 * is set at the start of Transform and read by every later step.
 */
namespace Telrovik.ReportingDataSource.Transformers
{
    using Telrovik.DataModels.Controlling.Finanzcontrolling;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public class AnlageZurPlanungTransformer : FillDataSetTransformer
    {
        /// <summary>
        /// Column holding the full type name of each row's source class; it is compared with
        /// typeof(Planbuchung).FullName and typeof(Forecastbuchung).FullName.
        /// </summary>
        private const string typeName = "__TypeName";
        /// <summary>
        /// Column the base class sets to true on every padding row.
        /// </summary>
        private const string indicator = "IsEmpty";
        private static readonly string[] outerGroup = new string[] { "KostenartId", "KostenstelleId", "KostenträgerId", "ProjektId" };
        /// <summary>
        /// A dotted path, so the base class groups by the Year property of the Periode value rather
        /// than by the whole date.
        /// </summary>
        private static readonly string[] innerGroup = new string[] { "Periode.Year", typeName };

        public AnlageZurPlanungTransformer()
            : base(indicator, outerGroup, innerGroup)
        {
        }

        /// <summary>
        /// The three (type name, year) combinations that are kept, in the order they end up side by
        /// side after OnAfterTransform; rebuilt on each Transform call.
        /// </summary>
        private List<KeyValuePair<string, int>> ColumnDefs { get; set; }

        public override void Transform(DataTable dataTable, IDictionary<string, object> reportParameters)
        {
            // Year must hold a DateTime. For example, Year 2024-03-15 gives Planbuchung/2024,
            // Forecastbuchung/2024 and Planbuchung/2025.
            ColumnDefs = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(typeof(Planbuchung).FullName, ((DateTime)reportParameters["Year"]).Year),
                new KeyValuePair<string, int>(typeof(Forecastbuchung).FullName, ((DateTime)reportParameters["Year"]).Year),
                new KeyValuePair<string, int>(typeof(Planbuchung).FullName, ((DateTime)reportParameters["Year"]).Year + 1),
            };
            // HideStorno is optional; a missing key leaves reversals in place.
            if (reportParameters.TryGetValue("HideStorno", out var hideStorno) && (bool)hideStorno)
            {
                RemoveStornos(dataTable);
            }
            // Filtering runs before base.Transform, so the padding counts only the rows that are
            // kept.
            RemoveUnwantedRows(dataTable);
            base.Transform(dataTable, reportParameters);
        }

        /// <summary>
        /// A row with a non-null StorniertId reverses the row of the same type name whose RealId
        /// equals that value, and both are deleted. For example, a Planbuchung row with StorniertId
        /// 17 removes itself and Planbuchung row 17. The reversing rows are collected into an array
        /// first, so matching runs against a fixed list.
        /// </summary>
        private void RemoveStornos(DataTable dataTable)
        {
            var stornoRows = dataTable.Rows.Cast<DataRow>().Where(r => r.Field<int?>("StorniertId") is not null).ToArray();
            foreach (var row in dataTable.Rows.Cast<DataRow>().Where(r => stornoRows.Any(s => s.Field<int>("StorniertId") == r.Field<int>("RealId") && s.Field<string>(typeName) == r.Field<string>(typeName))))
            {
                row.Delete();
            }
            foreach (var row in stornoRows)
            {
                row.Delete();
            }
            // Commits the deletions so the deleted rows leave the collection before later steps
            // read their fields.
            dataTable.AcceptChanges();
        }

        private void RemoveUnwantedRows(DataTable dataTable)
        {
            // Keeps a row only if its type name and Periode year equal one of the three
            // ColumnDefs. With Year 2024, a Forecastbuchung row dated 2025 or any row dated 2023
            // is deleted.
            foreach (var row in dataTable.Rows.Cast<DataRow>().Where(r => !((r.Field<string>(typeName) == ColumnDefs[0].Key && r.Field<DateTime>("Periode").Year == ColumnDefs[0].Value)
                || (r.Field<string>(typeName) == ColumnDefs[1].Key && r.Field<DateTime>("Periode").Year == ColumnDefs[1].Value)
                || (r.Field<string>(typeName) == ColumnDefs[2].Key && r.Field<DateTime>("Periode").Year == ColumnDefs[2].Value))))
            {
                row.Delete();
            }
            dataTable.AcceptChanges();
        }

        /// <summary>
        /// Unlike the base version, walks the three ColumnDefs rather than the existing groups, so
        /// a combination with no rows in this id group still gets maxRows padding rows.
        /// </summary>
        protected override void FillWithEmptyRows(DataTable dataTable, IEnumerable<IGrouping<object, DataRow>> innerGroups, int maxRows)
        {
            foreach (var columnDef in ColumnDefs)
            {
                // At most one inner group can match, because inner groups are keyed by year and
                // type name.
                var group = innerGroups
                    .SingleOrDefault(g => g.First().Field<string>(typeName) == columnDef.Key && g.First().Field<DateTime>("Periode").Year == columnDef.Value)
                ;
                if (group is null)
                {
                    // Fills only the group columns. Type name and January 1 of the wanted year
                    // come from the definition. The four ids come from the first row of any inner
                    // group, since all inner groups come from the same outer group.
                    var values = outerGroup.Concat(innerGroup).Select(p => p.Split('.')[0])
                        .ToDictionary(p => p, p => p switch
                        {
                            typeName => (object)columnDef.Key,
                            "Periode" => new DateTime(columnDef.Value, 1, 1),
                            "RowNumber" => -1,
                            "BaseObjects" => String.Empty,
                            _ => innerGroups.First().First()[p]
                        })
                    ;
                    // A groupCount of 0 makes AddEmptyRows add the full maxRows rows.
                    AddEmptyRows(dataTable, maxRows, values, 0);
                }
                else if (group.Count() < maxRows)
                {
                    FillGroupWithEmptyRows(dataTable, maxRows, group);
                }
            }
        }

        /// <summary>
        /// On entry, every id group holds exactly maxRows rows for each of the three combinations;
        /// the division by 3 below depends on this.
        /// </summary>
        protected override void OnAfterTransform(DataTable dataTable, IDictionary<string, object> reportParameters)
        {
            foreach (var row in dataTable.Rows.Cast<DataRow>())
            {
                // Normalising Periode to January 1 makes all rows of one year sort as equal.
                row.SetField("Periode", new DateTime(row.Field<DateTime>("Periode").Year, 1, 1));
            }
            // Sorts by year, then by type name descending, which puts Planbuchung before
            // Forecastbuchung, then by IsEmpty so real rows come before padding. Within an id
            // group this reproduces the ColumnDefs order.
            var view = new DataView(dataTable)
            {
                Sort = String.Join(",", "Periode", $"{typeName} desc", indicator)
            };
            // Copies the sorted rows so the original table can be cleared and refilled.
            var clone = view.ToTable(Guid.Empty.ToString());
            dataTable.Clear();
            var groups = clone.AsEnumerable()
                .GroupBy(r => new
                {
                    KostenartId = r.Field<int?>("KostenartId"),
                    KostenstelleId = r.Field<int?>("KostenstelleId"),
                    KostenträgerId = r.Field<int?>("KostenträgerId"),
                    ProjektId = r.Field<int?>("ProjektId"),
                })
            ;
            try
            {
                // Suspends notifications, index upkeep and constraint checks during the bulk add;
                // the finally block restores them even if an add throws.
                dataTable.BeginLoadData();
                foreach (var group in groups)
                {
                    var baseObjects = $"{group.Key.KostenartId}.{group.Key.KostenstelleId}.{group.Key.KostenträgerId.GetValueOrDefault()}.{group.Key.ProjektId.GetValueOrDefault()}";
                    // Rows per combination, which equals maxRows for this id group.
                    var groupCount = group.Count() / 3;
                    (string, int) previous = (string.Empty, 0);
                    var cells = new object[groupCount, 3][];
                    var i = 0;
                    var j = 0;
                    foreach (var row in group)
                    {
                        var current = (row.Field<string>(typeName), row.Field<DateTime>("Periode").Year);
                        // A new (type, year) pair starts the next column. The i > 0 check keeps
                        // the first row in column 0, even though it differs from the initial empty
                        // pair.
                        if (current != previous && i > 0)
                        {
                            i = 0;
                            j++;
                        }
                        previous = current;
                        // The fields are set on the clone row before ItemArray is copied, so the
                        // copy carries them.
                        row.SetField("RowNumber", i);
                        row.SetField("BaseObjects", baseObjects);
                        cells[i, j] = row.ItemArray;
                        i++;
                    }
                    // Emits rows row-major. With two rows per column the order is Plan Y row 0,
                    // Forecast Y row 0, Plan Y+1 row 0, then the three row-1 entries.
                    for (i = 0; i < groupCount; i++)
                    {
                        for (j = 0; j < 3; j++)
                        {
                            dataTable.Rows.Add(cells[i, j]);
                        }
                    }
                }
            }
            finally
            {
                dataTable.EndLoadData();
            }
            // Marks all re-added rows as unchanged.
            dataTable.AcceptChanges();
        }
    }
}
