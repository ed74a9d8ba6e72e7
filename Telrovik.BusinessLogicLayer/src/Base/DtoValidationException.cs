/*
 * Exception carrying property-level validation errors, built from one property and message, from a
 * set of errors, or from an Entity Framework validation failure; the list is also written into
 * serialized data.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessLogicLayer.Base
{
    [Serializable]
    public class DtoValidationException : Exception
    {
        public DtoValidationException(string propertyName, string message): this(new[]
        {
            new ValidationError(propertyName, message)
        })
        {
        }

        /// <summary>
        /// The message is each error's string form joined by newlines; errors is enumerated twice,
        /// once here and once to copy into the list.
        /// </summary>
        public DtoValidationException(IEnumerable<ValidationError> errors): base(string.Join(Environment.NewLine, errors))
        {
            Errors = new List<ValidationError>(errors);
        }

        public DtoValidationException(string message, IEnumerable<ValidationError> errors): base(message)
        {
            Errors = errors.ToArray();
        }

        /// <summary>
        /// Flattens the errors of every invalid entity into one sequence of property name and
        /// message pairs.
        /// </summary>
        internal DtoValidationException(DbEntityValidationException ex) : this(ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors.Select(e => new ValidationError(e.PropertyName, e.ErrorMessage))))
        {
        }

        public IList<ValidationError> Errors { get; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(Errors), Errors);
        }
    }
}
