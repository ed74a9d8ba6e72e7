/*
 * Wraps a WindreamDocumentType as an editable tree leaf. The constructor merges its field map and
 * fixed values into one observable Fields list, which the add and remove commands edit. Reading
 * DocumentType writes the name, fields and filters back into the same wrapped object. The commands
 * set IsChanged, and ResetIsChanged clears it.
 */
using Telrovik.Archives.Windream;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Telrovik.Umberto.Common;

namespace Telrovik.Umberto.Archive
{
    [AddINotifyPropertyChangedInterface]
    internal abstract class WindreamDocTypeBase : LeafNode
    {
        protected WindreamDocTypeBase(Windream parent, WindreamDocumentType docType)
        {
            // Enabled only for a non-empty string, though OnAddField accepts only "Field" or
            // "Filter".
            AddFieldCommand = new RelayCommand(OnAddField, e => !string.IsNullOrEmpty(e as string));
            RemoveFieldCommand = new RelayCommand(OnRemoveField, e => e is WindreamDocTypeField || e is WindreamDocTypeFilter);

            Parent = parent;
            DocTypeInternal = docType ?? throw new ArgumentNullException(nameof(docType));
            Name = docType.Name;
            // Each key/value pair becomes a field row, with the key as Field and the value as Id;
            // Cast lets these rows concatenate with the filter rows.
            var fields = docType.Fields.Select(f => new WindreamDocTypeField {Field = f.Key, Id = f.Value}).Cast<WindreamDocTypeItem>();
            // A null FixedValues adds no filter rows.
            var filters = docType.FixedValues?.Select(f => new WindreamDocTypeFilter(f.Key, f.Value)) ?? Enumerable.Empty<WindreamDocTypeItem>();
            
            Fields = new ObservableCollection<WindreamDocTypeItem>(fields.Concat(filters));
            
            ResetIsChanged();
        }

        protected Windream Parent { get; }
        
        protected WindreamDocumentType DocTypeInternal { get; }

        #region Public properties

        public string Name { get; set; }

        public ObservableCollection<WindreamDocTypeItem> Fields { get; }

        public virtual WindreamDocumentType DocumentType
        {
            get
            {
                DocTypeInternal.Name = Name;
                // ToDictionary throws on a duplicate key or a null key, such as the null Field of
                // a row just added and not yet filled in.
                DocTypeInternal.Fields = Fields.OfType<WindreamDocTypeField>().ToDictionary(e => e.Field, e => e.Id);
                // ObjectValue converts each filter here, so an Integer filter with non-numeric
                // text makes this getter throw.
                DocTypeInternal.FixedValues = Fields.OfType<WindreamDocTypeFilter>().ToDictionary(e => e.Fieldname, e => e.ObjectValue);

                return DocTypeInternal;
            }
        }

        public bool IsChanged { get; set; }

        public void ResetIsChanged()
        {
            foreach (var field in Fields)
            {
                field.IsChanged = false;
            }

            IsChanged = false;
        }

        #endregion

        #region Commands

        #region Add Field

        public ICommand AddFieldCommand { get; }

        void OnAddField(object parameter)
        {
            if (parameter is string type)
            {
                // Any other string throws ArgumentOutOfRangeException; new rows start empty.
                Fields.Add(type == "Field" ? new WindreamDocTypeField() : type == "Filter" ? new WindreamDocTypeFilter() : throw new ArgumentOutOfRangeException(nameof(parameter)));
                IsChanged = true;
            }
        }

        #endregion

        #region Remove Field

        public ICommand RemoveFieldCommand { get; }

        void OnRemoveField(object parameter)
        {
            if (parameter is WindreamDocTypeItem field)
            {
                Fields.Remove(field);
                IsChanged = true;
            }
        }
        #endregion

        #endregion

        public IEnumerable<string> AvailableDocTypes => Parent.GetRemoteDocTypes()?.Select(e => e.Key);
        /// <summary>
        /// Looks up the remote entry keyed by this Name; it is null when GetRemoteDocTypes returns
        /// null.
        /// </summary>
        public IEnumerable<string> AvailableFields => Parent.GetRemoteDocTypes()?[Name].Select(e => e.Name);
    }
}
