/*
 * Turns an exception into a serializable error record that a client can show, with optional extra
 * data. Factory is the null-tolerant entry point, and the constructors serve serializers and
 * direct use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// An exception as the client can show it.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(ValidationError))]
    public class ErrorInfo
    {
        public ErrorInfo() { }
        /// <summary>
        /// Needs a non-null exception. StackTrace takes exception.ToString(), which holds the type,
        /// message, inner exceptions and stack, not only the stack.
        /// </summary>
        public ErrorInfo(Exception exception) { Type = exception.GetType().FullName; Message = exception.Message; StackTrace = exception.ToString(); }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string StackTrace { get; set; }
        /// <summary>
        /// The values are typed object, so the KnownType attribute on the class lets the data
        /// contract serializer carry ValidationError instances here.
        /// </summary>
        [DataMember]
        public Dictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Returns null for a null exception instead of throwing, so Factory(null) yields null.
        /// </summary>
        public static ErrorInfo Factory(Exception exception, Dictionary<string, object> additionalData = null) => exception == null ? null : new ErrorInfo(exception) { AdditionalData = additionalData };
        public override string ToString() => Message;
    }
}
