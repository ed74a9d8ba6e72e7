using System;
using System.ComponentModel;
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

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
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
