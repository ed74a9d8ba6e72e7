/*
 * Sorts a tree of wrappers by column sort descriptions and flattens it into display order. The
 * constructor turns each ColumnSortDescription into either its own comparer or a compiled key
 * selector that follows the property path. BuildSortedExpandableWrappers starts from the roots and
 * sorts each set of siblings with an OrderBy/ThenBy chain built from the descriptions in order. It
 * then emits the nodes depth-first, parents before their children, except that GroupRow footers
 * come after their children. Sorting happens only among siblings, so no node ever moves under a
 * different parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.List
{
    internal class ExpandableWrapperSorter<TBaseExpandableWrapper> where TBaseExpandableWrapper : ExpandableWrapper
    {
        /// <summary>
        /// Bundles one column's sort settings with the delegate used to read its key. A non-null
        /// column comparer must implement IComparer&lt;T&gt; for the wrapper type, or the cast
        /// throws.
        /// </summary>
        private class SortDescriptionWithKeySelector<T>
        {
            public SortDescriptionWithKeySelector(ColumnSortDescription sortDescription, Func<T, object> keySelector)
            {
                this.SortMemberPath = sortDescription.SortMemberPath;
                this.SortDirection = sortDescription.SortDirection;
                this.Comparer = (IComparer<T>)sortDescription.Comparer;
                this.KeySelector = keySelector;
            }

            public string SortMemberPath { get; }
            public ListSortDirection SortDirection { get; }
            public IComparer<T> Comparer { get; }
            public Func<T, object> KeySelector { get; }
        }

        /// <summary>
        /// The first entry is the primary sort key; each later entry only breaks ties left by the
        /// ones before it.
        /// </summary>
        private readonly List<SortDescriptionWithKeySelector<TBaseExpandableWrapper>> sortDescriptions;

        /// <summary>
        /// When itemViewModelType is given, each key selector first casts the wrapper to that type,
        /// so sort paths can name members the base wrapper type lacks.
        /// </summary>
        public ExpandableWrapperSorter(IEnumerable<ColumnSortDescription> columnSortDescriptions, Type itemViewModelType = null)
        {
            this.sortDescriptions = CreateSortDescriptionsWithKeySelector(columnSortDescriptions, itemViewModelType);
        }

        public List<TBaseExpandableWrapper> BuildSortedExpandableWrappers(IEnumerable<TBaseExpandableWrapper> unsortedExpandableWrappers)
        {
            // Only nodes without a parent start the walk; descendants are reached through
            // Children, so each node is emitted once even when the input lists every node.
            IEnumerable<TBaseExpandableWrapper> rootExpandableWrappers = unsortedExpandableWrappers.Where(expandableWrapper => expandableWrapper.Parent == null);
            List<TBaseExpandableWrapper> expandableWrappersFlatList = new List<TBaseExpandableWrapper>();
            ForEachItemInTreeSorted(rootExpandableWrappers, expandableWrapper => expandableWrappersFlatList.Add(expandableWrapper));
            return expandableWrappersFlatList;
        }

        private void ForEachItemInTreeSorted(IEnumerable<TBaseExpandableWrapper> items, Action<TBaseExpandableWrapper> action)
        {
            // Sorts each sibling set separately at every level of recursion.
            IEnumerable<TBaseExpandableWrapper> expandableWrappers = this.SortChildren(items);
            foreach (var item in expandableWrappers)
            {
                // A node that is not a GroupRow is emitted before its children. A GroupRow is
                // emitted before its children when it is a Header and after them when it is a
                // Footer. A GroupRow in any other position is not emitted at all, though its
                // children still are. For a header group G with children A and B the output is G,
                // A, B; as a footer it is A, B, G.
                if (item as GroupRow == null) action(item);                
                if (item as GroupRow != null && ((GroupRow)(object)item).GroupRowPosition == GroupRowPosition.Header) action(item);
                // Children are cast to the sorter's wrapper type, so every descendant must be of
                // that type.
                ForEachItemInTreeSorted(item.Children.Cast<TBaseExpandableWrapper>(), action);
                if (item as GroupRow != null && ((GroupRow)(object)item).GroupRowPosition == GroupRowPosition.Footer) action(item);
            }
        }

        private IEnumerable<TBaseExpandableWrapper> SortChildren(IEnumerable<TBaseExpandableWrapper> expandableWrappers)
        {
            SortDescriptionWithKeySelector<TBaseExpandableWrapper> firstSortDescription = this.sortDescriptions.FirstOrDefault();
            // With no sort descriptions, siblings keep their existing order.
            if (firstSortDescription == null)
                return expandableWrappers;

            IOrderedEnumerable<TBaseExpandableWrapper> sortedExpandableWrappers = OrderBySortDescription(expandableWrappers, firstSortDescription);
            foreach (SortDescriptionWithKeySelector<TBaseExpandableWrapper> sortDescription in this.sortDescriptions.Skip(1))
            {
                sortedExpandableWrappers = ThenBySortDescription(sortedExpandableWrappers, sortDescription);
            }
            return sortedExpandableWrappers;
        }

        private static IOrderedEnumerable<TBaseExpandableWrapper> OrderBySortDescription(IEnumerable<TBaseExpandableWrapper> expandableWrappers, SortDescriptionWithKeySelector<TBaseExpandableWrapper> sortDescription)
        {
            // When a column has a comparer, it takes precedence over the member path.
            if (sortDescription.Comparer != null)
                return OrderByComparer(expandableWrappers, sortDescription);
            return OrderBySortMemberPath(expandableWrappers, sortDescription);
        }

        private static IOrderedEnumerable<TBaseExpandableWrapper> OrderBySortMemberPath(IEnumerable<TBaseExpandableWrapper> expandableWrappers, SortDescriptionWithKeySelector<TBaseExpandableWrapper> sortDescription)
        {
            if (sortDescription.SortDirection == ListSortDirection.Ascending)
                return expandableWrappers.OrderBy(sortDescription.KeySelector);

            return expandableWrappers.OrderByDescending(sortDescription.KeySelector);
        }

        /// <summary>
        /// The comparer is given whole wrappers rather than a property value.
        /// </summary>
        private static IOrderedEnumerable<TBaseExpandableWrapper> OrderByComparer(IEnumerable<TBaseExpandableWrapper> expandableWrappers, SortDescriptionWithKeySelector<TBaseExpandableWrapper> sortDescription)
        {
            if (sortDescription.SortDirection == ListSortDirection.Ascending)
                return expandableWrappers.OrderBy(expandableWrapper => expandableWrapper, sortDescription.Comparer);

            return expandableWrappers.OrderByDescending(expandableWrapper => expandableWrapper, sortDescription.Comparer);
        }

        /// <summary>
        /// Same choice as OrderBySortDescription, but extends an existing ordering as a
        /// tie-breaker.
        /// </summary>
        private static IOrderedEnumerable<TBaseExpandableWrapper> ThenBySortDescription(IOrderedEnumerable<TBaseExpandableWrapper> expandableWrappers, SortDescriptionWithKeySelector<TBaseExpandableWrapper> sortDescription)
        {
            if (sortDescription.Comparer != null)
                return ThenByComparer(expandableWrappers, sortDescription);
            return ThenBySortMemberPath(expandableWrappers, sortDescription);
        }

        private static IOrderedEnumerable<TBaseExpandableWrapper> ThenBySortMemberPath(IOrderedEnumerable<TBaseExpandableWrapper> expandableWrappers, SortDescriptionWithKeySelector<TBaseExpandableWrapper> sortDescription)
        {
            if (sortDescription.SortDirection == ListSortDirection.Ascending)
                return expandableWrappers.ThenBy(sortDescription.KeySelector);

            return expandableWrappers.ThenByDescending(sortDescription.KeySelector);
        }

        private static IOrderedEnumerable<TBaseExpandableWrapper> ThenByComparer(IOrderedEnumerable<TBaseExpandableWrapper> expandableWrappers, SortDescriptionWithKeySelector<TBaseExpandableWrapper> sortDescription)
        {
            if (sortDescription.SortDirection == ListSortDirection.Ascending)
                return expandableWrappers.ThenBy(expandableWrapper => expandableWrapper, sortDescription.Comparer);

            return expandableWrappers.ThenByDescending(expandableWrapper => expandableWrapper, sortDescription.Comparer);
        }

        private static List<SortDescriptionWithKeySelector<TBaseExpandableWrapper>> CreateSortDescriptionsWithKeySelector(IEnumerable<ColumnSortDescription> columnSortDescriptions, Type itemViewModelType)
        {
            List<SortDescriptionWithKeySelector<TBaseExpandableWrapper>> sortDescriptionsWithKeySelector = new List<SortDescriptionWithKeySelector<TBaseExpandableWrapper>>();
            foreach (ColumnSortDescription columnSortDescription in columnSortDescriptions)
            {
                Func<TBaseExpandableWrapper, object> keySelector = CreateKeySelector(columnSortDescription, itemViewModelType);
                sortDescriptionsWithKeySelector.Add(new SortDescriptionWithKeySelector<TBaseExpandableWrapper>(columnSortDescription, keySelector));
            }
            return sortDescriptionsWithKeySelector;
        }

        /// <summary>
        /// No key selector is built when a comparer is present, so the path is never parsed for
        /// such columns.
        /// </summary>
        private static Func<TBaseExpandableWrapper, object> CreateKeySelector(ColumnSortDescription sortDescription, Type itemViewModelType)
        {
            if (sortDescription.Comparer != null)
                return null;

            return KeySelectorExpressionBuilder.CreateKeySelectorExpression<TBaseExpandableWrapper>(sortDescription.SortMemberPath, itemViewModelType).Compile();
        }

        private static class KeySelectorExpressionBuilder
        {
            /// <summary>
            /// Builds a lambda such as x =&gt; (object)((ItemType)x).A.B. The final convert to
            /// object boxes value-type keys so that every column fits one delegate type.
            /// </summary>
            public static Expression<Func<T, object>> CreateKeySelectorExpression<T>(string propertyPath, Type itemViewModelType)
            {
                ParameterExpression parameter = Expression.Parameter(typeof(T));
                Expression parameterForProperty = parameter;
                if (itemViewModelType != null)
                {
                    parameterForProperty = Expression.Convert(parameter, itemViewModelType);
                }
                Expression propertyChain = AddExpressionForPropertyPath(parameterForProperty, propertyPath);
                return Expression.Lambda<Func<T, object>>(Expression.Convert(propertyChain, typeof(object)), parameter);
            }

            private static Expression AddExpressionForPropertyPath(Expression expression, string propertyPath)
            {
                Expression propertyChain = expression;
                // Splits the path on dots, so "Values[2].Amount" becomes "Values[2]" and then
                // "Amount".
                string[] propertyPathParts = propertyPath.Split('.');
                foreach (var propertyPathPart in propertyPathParts)
                {
                    propertyChain = AddExpressionForPropertyPathPart(propertyChain, propertyPathPart);
                }
                return propertyChain;
            }

            private static Expression AddExpressionForPropertyPathPart(Expression expression, string propertyPathPart)
            {
                Expression expressionPart = expression;
                // For "Values[2]": the bracket is at index 6, the name is "Values", the index
                // starts at 7 with length 9 - 7 - 1 = 1, and the index is 2. int.Parse throws if
                // the text between the brackets is not an integer. Expression.ArrayAccess here
                // requires the named property to be an array.
                if (propertyPathPart.EndsWith("]"))
                {
                    int indexBracketStart = propertyPathPart.IndexOf("[", StringComparison.Ordinal);
                    string sortMemberPath = propertyPathPart.Substring(0, indexBracketStart);

                    int indexStart = indexBracketStart + 1;
                    int indexLength = propertyPathPart.Length - indexStart - 1;
                    int index = int.Parse(propertyPathPart.Substring(indexStart, indexLength));

                    expressionPart = Expression.Property(expressionPart, sortMemberPath);
                    expressionPart = Expression.ArrayAccess(expressionPart, Expression.Constant(index));
                }
                else
                {
                    expressionPart = Expression.Property(expressionPart, propertyPathPart);
                }
                return expressionPart;
            }
        }
    }
}
