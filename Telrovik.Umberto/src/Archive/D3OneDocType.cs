/*
 * Edits one D3One document category as a leaf node. The constructor copies the category's id,
 * prefix, fields and filters into bindable properties and an item list, and the commands add and
 * remove items. Reading Category writes the edited values back into the same category object.
 * ResetIsChanged clears the node's flag together with every item's flag. Available fields come
 * from the parent's remote categories, picked by the current Id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Telrovik.Archives.D3One;
using Telrovik.Archives.Windream;
using Telrovik.Umberto.Common;
using static System.Globalization.CultureInfo;
using RelayCommand = Telrovik.Umberto.Common.RelayCommand;

namespace Telrovik.Umberto.Archive
{
    class D3OneDocType : LeafNode
    {
        private readonly D3One parent;
        private readonly Category category;
        private string id;
        private string prefix;
        private bool isChanged;

        public D3OneDocType(D3One parent, Category category)
        {
            this.parent = parent;
            this.category = category;
            // Id and Prefix are assigned through their setters, which mark the node changed, so
            // ResetIsChanged below is needed for a freshly loaded node to start unchanged.
            Id = category.Id;
            // Only BelegCategory carries a prefix, so HasPrefix is true just for that kind and
            // Prefix stays null otherwise.
            if (category is BelegCategory bc)
            {
                Prefix = bc.Prefix;
                HasPrefix = true;
            }

            // Each entry of category.Fields becomes a field item (key to Field, value to Id) and
            // each entry of category.Filters becomes a filter item. A boxed int gives
            // DataType.Integer with its text, e.g. 5 becomes "5"; any other value gives
            // DataType.String, and a null value stays null.
            Fields = new ObservableCollection<D3OneDocTypeItem>(category.Fields.Select(f => new D3OneDocTypeField { Field = f.Key, Id = f.Value }).Cast<D3OneDocTypeItem>()
                                                                         .Concat<D3OneDocTypeItem>(category.Filters.Select(f => new D3OneDocTypeFilter { Field = f.Key, DataType = f.Value is int ? DataType.Integer : DataType.String, StringValue = f.Value?.ToString() })));
            ResetIsChanged();

            AddFieldCommand = new RelayCommand(OnAddField, e => !string.IsNullOrEmpty(e as string));
            RemoveFieldCommand = new RelayCommand(OnRemoveField, e => e is D3OneDocTypeField || e is D3OneDocTypeFilter);
        }

        public override string Title
        {
            get
            {
                // Arms are tested top to bottom, so the first matching category type picks the
                // title, and unknown types fall back to their class name.
                return category switch
                {
                    RechnungslaufCategory _ => "Rechnungsläufe",
                    RechnungCategory _      => string.IsNullOrEmpty(Prefix) ? "Eingangsrechungen" : "Eingangsrechnungen beginnend mit " + Prefix,
                    BelegCategory _         => string.IsNullOrEmpty(Prefix) ? "Belege" : "Belege beginnend mit " + Prefix,
                    _                       => category.GetType().Name
                };
            }
        }

        public ObservableCollection<D3OneDocTypeItem> Fields { get; }

        public ICommand AddFieldCommand { get; }
        private void OnAddField(object parameter)
        {
            if (parameter is string selectedAddObject)
            {
                // Only the names of AddObject.Field and AddObject.Filter are accepted; any other
                // non-empty string passes the command's check but throws
                // ArgumentOutOfRangeException here.
                D3OneDocTypeItem item = selectedAddObject switch
                {
                    nameof(AddObject.Field) => new D3OneDocTypeField(),
                    nameof(AddObject.Filter) => new D3OneDocTypeFilter(),
                    _ => throw new ArgumentOutOfRangeException(nameof(parameter))
                };
                Fields.Add(item);
                IsChanged = true;
            }
        }
        public ICommand RemoveFieldCommand { get; }  
        private void OnRemoveField(object? parameter)
        {
            if (parameter is D3OneDocTypeItem node)
            {
                Fields.Remove(node);
                IsChanged = true;
            }
        }


        public string Id
        {
            get { return id; }
            set
            {
                if (string.Equals(id, value, StringComparison.Ordinal))
                    return;
                id = value;
                IsChanged = true;
                OnPropertyChanged(nameof(AvailableFields));
                OnPropertyChanged(nameof(Category));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Prefix
        {
            get { return prefix; }
            set
            {
                if (string.Equals(prefix, value, StringComparison.Ordinal))
                    return;
                prefix = value;
                IsChanged = true;
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(Category));
                OnPropertyChanged(nameof(Prefix));
            }
        }
        public bool HasPrefix { get; }

        public Category Category
        {
            get
            {
                category.Id = Id;
                if (category is BelegCategory bc)
                    bc.Prefix = Prefix;
                // ToDictionary throws ArgumentException when two items share the same Field key,
                // so reading Category fails until duplicates are removed.
                category.Fields = Fields.OfType<D3OneDocTypeField>().ToDictionary(e => e.Field, e => e.Id);
                // ObjectValue is evaluated here, so an Integer filter whose text is not a number
                // makes int.Parse throw while Category is being read.
                category.Filters = Fields.OfType<D3OneDocTypeFilter>().ToDictionary(e => e.Field, e => e.ObjectValue);

                return category;
            }
        }
        public bool IsChanged
        {
            get { return isChanged; }
            set
            {
                if (isChanged == value)
                    return;
                isChanged = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Items are cleared as well as the node, because their object initializers in the
        /// constructor ran setters that set each item's own flag.
        /// </summary>
        public void ResetIsChanged()
        {
            foreach (D3OneDocTypeItem field in Fields)
                field.IsChanged = false;
            IsChanged = false;
        }

        public System.Collections.Generic.IEnumerable<D3OneCategory> AvailableCategories => parent.GetRemoteCategories();

        public System.Collections.Generic.IEnumerable<D3Field> AvailableFields
        {
            get
            {
                // Returns null when no remote categories are available or none has the current Id.
                return parent.GetRemoteCategories()?.FirstOrDefault(c => c.Id == Id)?.PropertyFields;
            }
        }
    }
}
