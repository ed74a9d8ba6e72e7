using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Permissions;

namespace Telrovik.Client.Business.Staff.PermissionedObjects.Historization
{
  /// <summary>
  /// One period of a permission on the timeline: the row is the object's position in the list, the
  /// columns count date ticks, as in the Prüfung permission history.
  /// </summary>
  class TimeSpan
  {
    public TimeSpan(HistorizedPermissionBase permission, int row, int column, int columnSpan, bool hasBefore, bool hasAfter)
    {
      Permission = permission;
      Row = row;
      Column = column;
      ColumnSpan = columnSpan;
      HasBefore = hasBefore;
      HasAfter = hasAfter;
    }

    public HistorizedPermissionBase Permission { get; }

    public DateTime From => Permission.From;

    public DateTime? Until => Permission.Until;

    public int Row { get; }

    public int Column { get; }

    public int ColumnSpan { get; }

    /// <summary>
    /// The period began before the first tick shown.
    /// </summary>
    public bool HasBefore { get; }

    /// <summary>
    /// The period is open or ends after the last tick shown.
    /// </summary>
    public bool HasAfter { get; }

    /// <summary>
    /// Ticks are expected distinct and ascending; a period that starts after the last tick is left
    /// out.
    /// </summary>
    public static IEnumerable<TimeSpan> GetAll(IEnumerable<ObjectWithHistorizedPermissions> objects, DateTime[] dates)
    {
      if (!dates.Any())
        return new TimeSpan[0];

      var dateDict = dates.Select((v, i) => new KeyValuePair<DateTime, int>(v, i)).ToDictionary(e => e.Key, e => e.Value);
      var minDate = dates.Min();
      var maxDate = dates.Max();

      return objects.SelectMany((o, rowIndex) => o.HistorizedPermissions
        .Where(p => p.From <= maxDate)
        .Select(p =>
        {
          var hasBefore = p.From < minDate;
          var hasAfter = !p.Until.HasValue || p.Until.Value > maxDate;
          var column = hasBefore ? 0 : dateDict[p.From];
          var columnSpan = hasAfter || !dateDict.TryGetValue(p.Until.Value, out var end) ? dates.Length - column : end - column;
          return new TimeSpan(p, rowIndex, column, columnSpan, hasBefore, hasAfter);
        }));
    }
  }
}
