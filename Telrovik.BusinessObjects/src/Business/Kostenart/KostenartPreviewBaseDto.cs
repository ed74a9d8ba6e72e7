/*
 * Forms the abstract base of the cost type preview objects and adds a description and a creation,
 * change and deletion record, each with a time and a person. The class attributes order seven
 * display groups and register derived types for data contract serialization. Every setter follows
 * the same pattern of comparing the value and raising a change notification only when it differs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Business.Kostenart
{
    [DisplayGroup(1, DisplayGroups.Stammdaten)]
    [DisplayGroup(2, DisplayGroups.Steuerung)]
    [DisplayGroup(3, DisplayGroups.Beschreibung)]
    [DisplayGroup(4, DisplayGroups.Details)]
    [DisplayGroup(5, DisplayGroups.Bemerkung)]
    [DisplayGroup(6, DisplayGroups.Artikel)]
    [DisplayGroup(7, "Zugeordnete Finanzpositionen")]
    [KnownType(typeof(KontengruppePreviewDto))]
    [KnownType(typeof(KostenartBaseDto))]
    [KnownType(typeof(KostenartPreviewDto))]
    [Serializable]
    public abstract class KostenartPreviewBaseDto : KostenartListBaseDto, INotDeletable, IPreviewDto, IHasChangeData
    {
        #region object members

        private string beschreibung;
        [DataType(DataType.MultilineText)]
        [Display(GroupName = DisplayGroups.Beschreibung, Name = "Beschreibung", Order = 1)]
        public string Beschreibung
        {
            get => beschreibung;
            set
            {
                if (string.Equals(beschreibung, value, StringComparison.Ordinal))
                    return;
                beschreibung = value;
                OnPropertyChanged(nameof(Beschreibung));
            }
        }
        #endregion

        #region IHasChangeData Members

        private DateTime? createdAt;
        public DateTime? CreatedAt
        {
            get => createdAt;
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against any date as
                // different.
                if (Nullable.Equals(createdAt, value)) 
                    return;
                createdAt = value;
                OnPropertyChanged(nameof(CreatedAt));
            }
        }

        private PersonListDto createdBy;
        public PersonListDto CreatedBy
        {
            get => createdBy;
            set
            {
                if (Equals(createdBy, value)) 
                    return;
                createdBy = value;
                OnPropertyChanged(nameof(CreatedBy));
            }
        }

        /// <summary>
        /// This is not nullable, so it holds DateTime.MinValue until it is set.
        /// </summary>
        private DateTime modifiedAt;
        public DateTime ModifiedAt
        {
            get => modifiedAt;
            set
            {
                // DateTime equality compares only ticks, so the same moment with a different Kind
                // counts as unchanged and raises no notification.
                if (Equals(modifiedAt, value)) return;
                modifiedAt = value;
                OnPropertyChanged(nameof(ModifiedAt));
            }
        }

        private PersonListDto modifiedBy;
        public PersonListDto ModifiedBy
        {
            get => modifiedBy;
            set
            {
                if (Equals(modifiedBy, value)) return;
                modifiedBy = value;
                OnPropertyChanged(nameof(ModifiedBy));
            }
        }
        private DateTime? deletedAt;
        public DateTime? DeletedAt
        {
            get => deletedAt;
            set
            {
                // This is the same nullable comparison as for CreatedAt, so clearing a date that
                // is already null does nothing.
                if (Nullable.Equals(deletedAt, value)) return;
                deletedAt = value;
                OnPropertyChanged(nameof(DeletedAt));
            }
        }

        private PersonListDto deletedBy;
        public PersonListDto DeletedBy
        {
            get => deletedBy;
            set
            {
                if (Equals(deletedBy, value)) return;
                deletedBy = value;
                OnPropertyChanged(nameof(DeletedBy));
            }
        }
        #endregion

    }
}
