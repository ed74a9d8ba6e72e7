using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.DataModels.Interfaces;

namespace Telrovik.BusinessLogicLayer.Helpers
{
    static class DtoExtensions
    {
        /// <summary>
        /// Convenience method for validating a Dto before mapping the data it contains on to models.
        /// Throws an exception if the Dto is not valid
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public static void ExpectValid(this Dto dto)
        {
            // Validate fills ValidationErrors, so it must run before that collection is checked.
            dto.Validate();
            if (dto.ValidationErrors.Any())
            {
                throw new DtoValidationException(dto.ValidationErrors);
            }
        }

        /// <summary>
        /// Convenience method for validating a Dto before mapping the data it contains on to models.
        /// Throws an exception if the Dto is not valid
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public static void ExpectValid(this MinimalDto dto)
        {
            // Unlike the Dto overload, errors come back from a single call with no separate
            // validate step.
            var validationErrors = dto.GetValidationErrors();
            if (validationErrors.Any())
            {
                throw new DtoValidationException(validationErrors);
            }
        }

        /// <summary>
        /// Convenience method for getting the type of an original model from a Dto
        /// </summary>
        public static Type GetOriginalType(this Dto dto)
        {
            // Throws explicitly on a null Dto instead of failing later inside the mapper lookup.
            if (dto == null)
            {
                throw new NullReferenceException();
            }

            // Uses the runtime type, so a derived Dto resolves to its own mapped model.
            return MapperFactory.Instance.GetOriginalType(dto.GetType());
        }

        /// <summary>
        /// Passing a null interface list leaves the lookup entirely to MapperFactory.
        /// </summary>
        public static Type GetDtoType(this Type type, IList<Type> interfaceTypes = null)
        {
            return MapperFactory.Instance.GetDtoType(type, interfaceTypes);
        }

        /// <summary>
        /// <see cref="GetDtoTypeWithInterface"/> with the interfaces as arguments: the base Dto type
        /// among the maps of the type that carry them all (an Istbuchung gives BuchungDto, which the
        /// mapper maps as IstbuchungDto).
        /// </summary>
        public static Type GetDtoType(this Type type, Type interfaceType, params Type[] additionalInterfaceTypes)
        {
            return type.GetDtoTypeWithInterface(interfaceType, additionalInterfaceTypes);
        }

        /// <summary>
        /// Returns the first matching Dto type, so with several matches the order MapperFactory
        /// uses decides the result.
        /// </summary>
        public static Type GetDtoTypeWithInterface(this Type type, Type interfaceType, IList<Type> additionalInterfaceTypes = null)
        {
            return MapperFactory.Instance.GetFirstDtoTypeWithInterface(type, interfaceType, additionalInterfaceTypes);
        }
    }
}
