/*
 * A serializable pair of property name and message. ErrorInfo lists it as a known type so it can
 * travel inside ErrorInfo's additional data.
 */
using System;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// A validation message for one property.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ValidationError
    {
        /// <summary>
        /// Parameterless constructor for serializers and object initializers.
        /// </summary>
        public ValidationError() { }
        public ValidationError(string propertyName, string message) { PropertyName = propertyName; Message = message; }
        [DataMember]
        public string PropertyName { get; set; }
        [DataMember]
        public string Message { get; set; }
        /// <summary>
        /// Returns only Message and leaves out PropertyName.
        /// </summary>
        public override string ToString() => Message;
    }
}
