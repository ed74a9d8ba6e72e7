/*
 * Abstract base for overview columns: it holds an id, a header and a year offset, raises a change
 * notification whenever one of them changes, and leaves settings export, basis, header formatting
 * and URI lookup, each keyed by a system year, to subclasses. Equality and hashing rest on the id
 * alone.
 */
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using System;
using System.Collections.Generic;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview {
    internal abstract class ColumnDefinition : Presentation.ViewModel, IOverviewColumn {
        protected const string yearPlaceholder = "<Jahr>";

        private Guid _id;
        private string _header;
        private int _systemYearOffset;

        public Guid Id {
            get { return _id; }
            set {
                // Assigning the current value raises no notification.
                if (_id == value) return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Header {
            get { return _header; }
            set {
                // Ordinal comparison, so a change in letter case alone still notifies; null to
                // null does not.
                if (string.Equals(_header, value, StringComparison.Ordinal)) return;
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        public int SystemYearOffset {
            get { return _systemYearOffset; }
            set {
                if (_systemYearOffset == value) return;
                _systemYearOffset = value;
                OnPropertyChanged(nameof(SystemYearOffset));
            }
        }

        protected ColumnDefinition() { }

        /// <summary>
        /// Goes through the setters, so each value that differs from the field default (empty Guid,
        /// null, zero) raises a notification.
        /// </summary>
        protected ColumnDefinition(ColumnDefinitionSettingsBaseItem settingsItem) {
            Id = settingsItem.Id;
            Header = settingsItem.Header;
            SystemYearOffset = settingsItem.SystemYearOffset;
        }

        public abstract ColumnDefinitionSettingsBaseItem GetSettingsItem();
        public abstract BasisDto GetBasis(int systemYear);
        public abstract string GetFormattedHeader(int systemYear, IDictionary<string, object> additionalData);
        public abstract Uri GetUri(int systemYear);

        public override bool Equals(object obj) {
            // Columns sharing an Id are equal even when header or offset differ; null or other
            // types are never equal.
            if (obj is ColumnDefinition other) return Id.Equals(other.Id);
            return false;
        }

        public override int GetHashCode() {
            return 2108858624 + Id.GetHashCode();
        }
    }
}
