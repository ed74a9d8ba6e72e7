/*
 * Edits a collection-valued property of a source object through an ObservableCollection that stays
 * in step with that property. Each change to Collection writes a freshly typed list back to Value
 * through reflection. A change of the property on the source object rebuilds Collection, unless
 * the change arrives while updateValueIsRunning is set. New items come from the first configured
 * add command or from a dialog offering AllItems not yet present, and edit and remove are exposed
 * as commands. HasChanged compares Value against originalValue, and MergeChanges replays local
 * additions and removals onto a newer version of the object. The IList members forward to
 * Collection.
 */
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using Telrovik.Client.Presentation.ObjectActions;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
    internal class CollectionItem : ControlItem, IList, IPrintableAsList, IMergesChanges
    {
        /// <summary>
        /// Names of other source properties; a change to any of them raises this item's error
        /// notifications again.
        /// </summary>
        private readonly IEnumerable<string> dependsOn;

        public CollectionItem(object sourceObject, string property, ControlItemConfiguration configuration, ItemsSource itemsSource)
            : base(sourceObject, property, configuration?.DisplayAttribute ?? sourceObject?.GetType().GetProperty(property)?.GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>(), configuration?.DisplayFormatAttribute)
        {
            dependsOn = configuration?.DependsOn;
            // The ListMember expression is compiled and invoked once, here. AllItems is a snapshot
            // that later changes to the source list do not update, and it is an empty array when
            // there is no itemsSource.
            AllItems = itemsSource?.ListMember?.Compile()().Cast<object>().ToArray() ?? new object[0];
            IgnoreDuplicates = (configuration as CollectionConfiguration)?.IgnoreDuplicates ?? false;
            AllowItemReordering = itemsSource?.AllowItemReordering ?? false;
            addCommands = itemsSource?.AddCommands;
            comparer = itemsSource?.Comparer;
            sortDescription = itemsSource?.SortDescription;
            AddCommand = new RelayCommand(OnAdd, _ => IsEnabled);
            // Opening an entry (double click) runs the edit action, or else the detail action.
            var editAction = itemsSource?.EditAction ?? itemsSource?.DetailAction;
            // The command needs an item and an action. If no EditAction is configured, so only a
            // DetailAction exists, the command is available even when IsEnabled is false;
            // otherwise it requires IsEnabled.
            EditCommand = new RelayCommand(item => editAction?.Invoke(Collection, item), item => item != null && editAction != null && (IsEnabled || itemsSource.EditAction == null));
            RemoveCommand = new RelayCommand(items => OnRemove(AsItems(items)), items => CanRemove(AsItems(items)));
            InitializeFromValue();
        }

        /// <summary>
        /// Normalises a command parameter. A non-string enumerable is copied into an array, any
        /// other object becomes a one-element array, and null stays null. Strings count as single
        /// items, so "abc" becomes ["abc"] rather than three characters.
        /// </summary>
        private static IEnumerable<object> AsItems(object parameter) =>
            parameter is IEnumerable items && !(parameter is string) ? items.Cast<object>().ToArray() : parameter == null ? null : new[] { parameter };

        public IEnumerable<object> AllItems { get; }
        public bool IgnoreDuplicates { get; }
        public bool AllowItemReordering { get; }
        public string PropertyName => PropertyInfo.Name;

        IEnumerable<UICommand> addCommands;
        public IEnumerable<UICommand> AddCommands
        {
            get
            {
                return addCommands;
            }
            set
            {
                if (Equals(addCommands, value))
                    return;
                addCommands = value;
                OnPropertyChanged(nameof(AddCommand));
                OnPropertyChanged(nameof(AddCommands));
            }
        }
        public ICommand AddCommand { get; }
        private void OnAdd(object obj)
        {
            // Only the first configured add command is run; the dialog is used only when no add
            // command exists.
            var command = AddCommands?.FirstOrDefault();
            if (command != null)
            {
                command.Execute(obj);
                return;
            }

            // The dialog is offered ItemsSource, which is AllItems minus everything already in
            // Collection.
            var vm = new AddItems(ItemsSource, false);
            bool? result = vm.ShowDialog(this);
            if (result == true)
            {
                AddToCollection(vm.GetAddedItems());
            }
        }

        protected virtual IEnumerable ItemsSource
        {
            get
            {
                // Evaluated anew on every read, so it always reflects the current Collection.
                return AllItems.Where(i => !Collection.Contains(i));
            }
        }

        protected virtual void AddToCollection(IEnumerable<object> newItems)
        {
            foreach (object item in newItems)
                Collection.Add(item);
            // Each Add above raises CollectionChanged and rewrites Value; errors are re-raised
            // once after the whole batch.
            OnErrorsChanged();
        }

        public ICommand EditCommand { get; }

        public ICommand RemoveCommand { get; }

        protected virtual bool CanRemove(IEnumerable<object> items)
        {
            // Requires at least one item, which it detects with a single MoveNext instead of
            // counting.
            return IsEnabled && items != null && items.GetEnumerator().MoveNext();
        }

        protected virtual void OnRemove(IEnumerable<object> itemsToRemove)
        {
            // The matches are copied with ToList first, so Collection is not modified while it is
            // being enumerated. Each Remove rewrites Value through CollectionChanged.
            Collection
                .Where(i => itemsToRemove.Contains(i))
                .ToList()
                .ForEach(i => Collection.Remove(i));
        }

        /// <summary>
        /// This flag is set while UpdateValue writes Value. If that write makes the source object
        /// report a change of this property, OnSourceObjectPropertyChanged then leaves the
        /// Collection being edited in place instead of rebuilding it.
        /// </summary>
        private bool updateValueIsRunning;

        ObservableCollection<object> collection;
        public ObservableCollection<object> Collection
        {
            get
            {
                return collection;
            }
            private set
            {
                // Every IList/ICollection member reads from this collection, so notifications are
                // raised for all of them by name.
                if (Equals(collection, value))
                    return;
                collection = value;
                OnPropertyChanged(nameof(ItemsSource));
                OnPropertyChanged(nameof(IsValueEmpty));
                OnPropertyChanged("IsFixedSize");
                OnPropertyChanged("Count");
                OnPropertyChanged("SyncRoot");
                OnPropertyChanged("IsSynchronized");
                OnPropertyChanged("HasChanged");
                OnPropertyChanged("List");
                OnPropertyChanged(nameof(Collection));
            }
        }

        public override bool IsValueEmpty
        {
            get
            {
                return !Collection.Any();
            }
        }

        #region IList

        public int Add(object value)
        {
            // Only Add honours IgnoreDuplicates; Insert and the indexer add duplicates freely. The
            // -1 result signals that nothing was added.
            if (IgnoreDuplicates && Collection.Contains(value))
                return -1;
            return ((IList)Collection).Add(value);
        }

        public void AddRange(IEnumerable items)
        {
            // Works on Value rather than Collection. The combined list is written as a typed
            // array, and Collection is then rebuilt explicitly. For example, with Value [A,B] and
            // items [B,C], the result is [A,B,C] when IgnoreDuplicates is set and [A,B,B,C]
            // otherwise; the rebuilt Collection is then sorted.
            var current = (IEnumerable)Value ?? Enumerable.Empty<object>();
            var newItems = new List<object>(current.OfType<object>());
            var difference = items.OfType<object>();
            if (IgnoreDuplicates)
                difference = difference.Where(o => !newItems.Contains(o));
            Value = AsListArray(newItems.Concat(difference));
            InitializeFromValue();
        }

        public bool Contains(object value)
        {
            return Collection.Contains(value);
        }

        public void Clear()
        {
            Collection.Clear();
        }

        public int IndexOf(object value)
        {
            return Collection.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            Collection.Insert(index, value);
        }

        void IList.Remove(object value)
        {
            Collection.Remove(value);
        }

        public void RemoveAt(int index)
        {
            Collection.RemoveAt(index);
        }
        #endregion IList
        #region ICollection

        public void CopyTo(Array array, int index)
        {
            ((ICollection)Collection).CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return Collection.GetEnumerator();
        }

        public bool IsFixedSize => ((IList)Collection).IsFixedSize;

        public int Count => Collection.Count;

        public object SyncRoot => ((ICollection)Collection).SyncRoot;

        public bool IsSynchronized => ((ICollection)Collection).IsSynchronized;
        #endregion ICollection

        public object this[int index]
        {
            get
            {
                return Collection[index];
            }
            set
            {
                Collection[index] = value;
            }
        }

        private void CollectionItem_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to Collection, however small, rewrites the whole Value.
            UpdateValue((IList)sender);
        }

        protected override void OnSourceObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnSourceObjectPropertyChanged(sender, e);
            if (e.PropertyName == PropertyName)
            {
                if (!updateValueIsRunning)
                    InitializeFromValue();
            }
            else if (dependsOn?.Contains(e.PropertyName) == true)
                OnErrorsChanged();
        }

        protected virtual void UpdateValue(IList obj)
        {
            updateValueIsRunning = true;
            try
            {
                // The property type must be generic with one type argument T. The list is filtered
                // to T by AsListType and turned into a List<T>. For example, an IList<Person>
                // property receives a List<Person>, and items that are not of type T are dropped.
                Value = typeof(Enumerable)
                    .GetMethod("ToList")
                    .MakeGenericMethod(PropertyInfo.PropertyType.GetGenericArguments())
                    .Invoke(null, new[] { AsListType(obj) });
            }
            finally
            {
                // Resetting in finally keeps the flag from sticking if the Value setter throws.
                updateValueIsRunning = false;
            }
        }

        private IEnumerable AsListType(IEnumerable enumerable)
        {
            // The expression is never executed. It only identifies Enumerable.OfType so that
            // GetGenericMethod can bind it to the property's type argument.
            Expression<Action> expression = () => Enumerable.OfType<object>(new object[0]);
            var ofTypeMethod = expression.GetGenericMethod(PropertyInfo.PropertyType.GetGenericArguments());
            return (IEnumerable)ofTypeMethod.Invoke(null, new object[] { enumerable });
        }

        private IEnumerable AsListArray(IEnumerable enumerable)
        {
            // Same scheme as AsListType, but it produces a T[] and is used by AddRange.
            enumerable = AsListType(enumerable);
            Expression<Action> expression = () => Enumerable.ToArray<object>(new object[0]);
            var ofTypeMethod = expression.GetGenericMethod(PropertyInfo.PropertyType.GetGenericArguments());
            return (IEnumerable)ofTypeMethod.Invoke(null, new object[] { enumerable });
        }


        public override bool HasChanged
        {
            get
            {
                if (stringValueHasErrors)
                    return true;

                // Value is treated as an IList, and a null Value counts as zero items.
                var valueCount = ((IList)Value)?.Count ?? 0;
                if (originalValue == null && valueCount > 0)
                    return true;

                var originalValues = originalValue != null ? ((IEnumerable)originalValue).OfType<object>().ToArray() : new object[] { };
                // Differing counts always mean a change; for example, original [A,B] against
                // current [A].
                if (valueCount != originalValues.Length)
                    return true;
                if (valueCount == 0)
                    return false;

                // The configured comparer only affects the unordered check below; the ordered
                // check uses default equality.
                Func<object, object, bool> equals;
                if (comparer != null)
                    equals = comparer.Equals;
                else
                    equals = (a, b) => a.Equals(b);

                // When reordering is allowed, order matters: original [A,B] against current [B,A]
                // counts as changed.
                if (AllowItemReordering)
                    return !((IEnumerable)Value).OfType<object>().SequenceEqual(originalValues);

                // When reordering is not allowed, order is ignored: [A,B] against [B,A] is
                // unchanged, while [A,B] against [A,C] is changed because C has no equal.
                return Collection
                    .Any(o => !originalValues.Any(q => equals(o, q)));
            }
        }

        protected virtual void InitializeFromValue()
        {
            // The handler is detached so that a replaced collection can no longer write back into
            // Value.
            if (Collection != null)
                Collection.CollectionChanged -= CollectionItem_CollectionChanged;

            Collection = new ObservableCollection<object>(CollectionValues);
            // The handler is attached only after filling, so building the collection does not
            // write Value back.
            Collection.CollectionChanged += CollectionItem_CollectionChanged;

            if (Value != null && ObjectActionProvider.CanReveal(AssemblyUtils.GetCollectionType(Value.GetType())))
                LinkAction = ObjectActionProvider.Reveal;
        }

        /// <summary>
        /// Value is cast to IEnumerable&lt;object&gt;, so its elements must be of a reference type.
        /// </summary>
        protected virtual IEnumerable<object> CollectionValues => Value == null
            ? Enumerable.Empty<object>()
            : SortValues((IEnumerable<object>)Value);

        protected IEqualityComparer comparer;
        private readonly SortDescription? sortDescription;
        /// <summary>
        /// An explicit SortDescription wins. Otherwise natural order is used if the first element
        /// is IComparable, and string order of ToString otherwise; for example, ["b","a"] becomes
        /// ["a","b"].
        /// </summary>
        private IEnumerable<object> SortValues(IEnumerable<object> values)
        {
            if (sortDescription != null)
                return SortValuesBySortDescription(values, sortDescription.Value);
            if (values?.FirstOrDefault() is IComparable)
                return values.OrderBy(v => v);
            return values?.OrderBy(v => v.ToString()) ?? Enumerable.Empty<object>();
        }

        private static IEnumerable<object> SortValuesBySortDescription(IEnumerable<object> values, SortDescription sortDescription)
        {
            // ListCollectionView needs an IList, so the values passed in must implement IList.
            return new ListCollectionView((IList)(object)values) { SortDescriptions = { sortDescription } }.Cast<object>();
        }


        public override void ClearValue()
        {
            Value = null;
            InitializeFromValue();
        }

        public override void Revert()
        {
            base.Revert();
            // The base operations change Value without going through Collection, so Collection has
            // to be rebuilt afterwards; ClearValue, Reset and ReplaceSourceObject do the same.
            InitializeFromValue();
        }

        public override void Reset()
        {
            base.Reset();
            InitializeFromValue();
        }

        public override void ReplaceSourceObject(object newSourceObject)
        {
            base.ReplaceSourceObject(newSourceObject);
            InitializeFromValue();
        }

        public IEnumerable List => Collection;

        protected override void OnErrorsChanged()
        {
            base.OnErrorsChanged();
            // Bindings to Collection get their errors under "Collection", which GetErrors maps
            // back to the errors stored for "Value".
            OnErrorsChanged("Collection");
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            if (propertyName == "Collection")
                propertyName = "Value";
            return base.GetErrors(propertyName);
        }


        /// <summary>
        /// If the new object's list equals the original in order, local edits are kept untouched.
        /// Otherwise local additions (Value minus original) and removals (original minus Value) are
        /// captured before Clear, because Clear rewrites Value. The new list is then loaded,
        /// becomes the new original, and the local edits are replayed on top. For example, original
        /// [A,B], local [A,B,C] and new [A,D] give [A,D,C] with original [A,D].
        /// </summary>
        public void MergeChanges(object newObject)
        {
            var oldValue = (IEnumerable<object>)originalValue ?? Enumerable.Empty<object>();
            var newValue = (IEnumerable<object>)PropertyInfo.GetValue(newObject);
            if ((newValue ?? Enumerable.Empty<object>()).SequenceEqual(oldValue))
                return;
            var newlyAddedObjects = ((IEnumerable<object>)Value ?? Enumerable.Empty<object>()).Except(oldValue).ToArray();
            var removedObjects = GetRemovedObjects(oldValue).ToArray();
            Collection.Clear();
            AddToCollection(newValue);
            originalValue = newValue;
            OnRemove(removedObjects);
            AddToCollection(newlyAddedObjects.Except(Collection));
        }

        /// <summary>
        /// This method is virtual so that subclasses can decide what counts as a local removal
        /// during MergeChanges.
        /// </summary>
        protected virtual IEnumerable<object> GetRemovedObjects(IEnumerable<object> originalCollection)
        {
            return originalCollection.Except((IEnumerable<object>)Value ?? Enumerable.Empty<object>());
        }
    }
}
