using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// Base of the DTOs of full entities: adds whether the current user may change the object and
    /// an ordering by display text.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class Dto : MinimalDto, IComparable
    {
        private bool isWritable;

        [DataMember]
        public bool IsWritable
        {
            get => isWritable;
            set
            {
                if (isWritable == value)
                    return;
                isWritable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The errors found by the last Validate, on the client or the server.
        /// </summary>
        [DataMember]
        public List<ValidationError> ValidationErrors { get; set; } = new List<ValidationError>();

        public bool Validate()
        {
            ValidationErrors = GetValidationErrors().ToList();
            return ValidationErrors.Count == 0;
        }

        public virtual int CompareTo(object obj)
        {
            return string.Compare(ToString(), obj?.ToString(), StringComparison.CurrentCulture);
        }
    }
}
