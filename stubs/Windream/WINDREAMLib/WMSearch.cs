// Stand-in for WINDREAMLib.WMSearch: searches the documents of the store folder by their attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace WINDREAMLib
{
    public class WMSearch
    {
        private readonly WMSession session;
        private readonly WMEntity entity;
        private readonly List<(string Name, object Value, WMSearchOperator Operator)> terms = new List<(string, object, WMSearchOperator)>();
        private readonly List<(string Name, bool Ascending)> orderBy = new List<(string, bool)>();

        internal WMSearch(WMSession session, WMEntity entity)
        {
            this.session = session;
            this.entity = entity;
        }

        /// <summary>
        /// Terms are joined with AND; the relation of the first term is not used.
        /// </summary>
        public void AddSearchTerm(string attributeName, object value, WMSearchOperator searchOperator, WMSearchRelation relation, int flags = 0)
        {
            terms.Add((attributeName, value, searchOperator));
        }

        public void AddOrderByItem2(string attributeName, bool ascending)
        {
            orderBy.Add((attributeName, ascending));
        }

        public WMObjects Execute()
        {
            if (entity != WMEntity.WMEntityDocument)
                throw new COMException($"Die Suche nach {entity} wird nicht unterstützt.");

            IEnumerable<WMObject> result = session.Store.Documents
                .Select(d => WMObject.Document(session, d))
                .Where(d => terms.All(t => Matches(d.GetValues(new[] { t.Name })[0], t.Value, t.Operator)))
                .ToList();
            IOrderedEnumerable<WMObject> ordered = null;
            foreach (var item in orderBy)
            {
                Func<WMObject, object> key = d => d.GetValues(new[] { item.Name })[0];
                ordered = ordered == null
                    ? (item.Ascending ? result.OrderBy(key, Comparer.Instance) : result.OrderByDescending(key, Comparer.Instance))
                    : (item.Ascending ? ordered.ThenBy(key, Comparer.Instance) : ordered.ThenByDescending(key, Comparer.Instance));
            }
            return new WMObjects(ordered ?? result);
        }

        private static bool Matches(object stored, object value, WMSearchOperator searchOperator)
        {
            if (stored == null || value == null)
                return searchOperator == WMSearchOperator.WMSearchOperatorEqual && stored == value;
            var comparison = Comparer.Instance.Compare(stored, value);
            switch (searchOperator)
            {
                case WMSearchOperator.WMSearchOperatorEqual:
                    return comparison == 0;
                case WMSearchOperator.WMSearchOperatorGreater:
                    return comparison > 0;
                case WMSearchOperator.WMSearchOperatorGreaterEqual:
                    return comparison >= 0;
                case WMSearchOperator.WMSearchOperatorLesser:
                    return comparison < 0;
                default:
                    throw new COMException($"Der Suchoperator {searchOperator} wird nicht unterstützt.");
            }
        }

        /// <summary>
        /// Compares a stored value with a value converted to its type; null sorts first.
        /// </summary>
        private class Comparer : IComparer<object>
        {
            public static readonly Comparer Instance = new Comparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                    return x == null ? (y == null ? 0 : -1) : 1;
                return ((IComparable)x).CompareTo(Convert.ChangeType(y, x.GetType(), CultureInfo.InvariantCulture));
            }
        }
    }
}
