/*
 * Runs an IValidatableObject's own validation and turns any non-null results into a
 * DtoValidationException, each error keyed by its member names joined with ", ".
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessLogicLayer.Helpers
{
    public static class IValidatableObjectExtensions
    {
        public static void DoValidation(this IValidatableObject dto)
        {
            // No ValidationContext is passed, so implementations that read it get null.
            var errors = dto.Validate(null);
            if (errors.Any(e => e != null))
            {
                throw new DtoValidationException(
                    errors.Where(e => e != null).Select(
                        e => new ValidationError(
                            String.Join(", ", e.MemberNames),
                            e.ErrorMessage)));
            }
        }
    }
}
