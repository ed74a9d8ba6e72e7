using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// Base of all DTOs: the id of the object and change notification. Two DTOs of the same type
    /// with the same id are equal.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class MinimalDto : INotifyPropertyChanged, IIdentifiable
    {
        private int id;

        [DataMember]
        public int Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;
                id = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True while the object has not been saved (Id 0).
        /// </summary>
        public bool IsNew => Id == 0;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Checks the data annotations and IValidatableObject rules of the object.
        /// </summary>
        public IEnumerable<ValidationError> GetValidationErrors()
        {
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(this, new ValidationContext(this), results, true);
            return results.SelectMany(r => r.MemberNames.DefaultIfEmpty(string.Empty), (r, m) => new ValidationError(m, r.ErrorMessage)).ToList();
        }

        /// <summary>
        /// Unsaved objects (Id 0) are only equal to themselves.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            return obj is MinimalDto other && other.GetType() == GetType() && Id != 0 && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }
}
