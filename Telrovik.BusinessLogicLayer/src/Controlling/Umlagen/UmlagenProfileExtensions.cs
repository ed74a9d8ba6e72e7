/*
 * Adds AutoMapper configuration from Umlage entities to preview DTOs, filling Basis from the
 * entity's basis type and year and setting Art. Art comes from the Umlage subtype: the instance
 * overload tests the runtime type and forwards to the generic overload, which maps the type to a
 * UmlageArt value. Both overloads throw ArgumentOutOfRangeException for any type outside the seven
 * known kinds.
 */
using AutoMapper;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.Utils;
using System;
using System.Linq.Expressions;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    internal static class UmlagenProfileExtensions
    {
        public static IMappingExpression<TSource, TDestination>
            WithBasis<TSource, TDestination>(this IMappingExpression<TSource, TDestination> mappingExpression)
            where TSource : Umlage
            where TDestination : UmlagePreviewDto
        {
            // The basis type is converted to BasisDto.BasisType by a plain cast, so its value
            // carries over without any check that it is a defined member.
            return mappingExpression.ForMember(m => m.Basis, o => o.MapFrom(u => new BasisDto
            {
                Type = (BasisDto.BasisType)u.BasisType,
                Year = u.BasisYear
            }));
        }

        public static IMappingExpression<TSource, TDestination>
            WithDefaultArt<TSource, TDestination>(this IMappingExpression<TSource, TDestination> mappingExpression)
            where TSource : Umlage, new()
            where TDestination : UmlagePreviewDto
        {
            // Art is resolved once, while the map is configured, from the type argument, so every
            // mapped object gets the same Art whatever its runtime subtype.
            var art = GetArt<TSource>();
            return mappingExpression.ForMember(m => m.Art, o => o.MapFrom(_ => art));
        }

        public static UmlagePreviewDto.UmlageArt GetArt(this Umlage umlage)
        {
            // Checks run in order and the first match wins, so a subtype of an earlier class gets
            // that earlier class's kind.
            if (umlage is KStKStUmlage) return GetArt<KStKStUmlage>();
            if (umlage is VariableKStKStUmlage) return GetArt<VariableKStKStUmlage>();
            if (umlage is KStKTrUmlage) return GetArt<KStKTrUmlage>();
            if (umlage is KTrKTrUmlage) return GetArt<KTrKTrUmlage>();
            if (umlage is ProjektKStUmlage) return GetArt<ProjektKStUmlage>();
            if (umlage is ProjektProjektUmlage) return GetArt<ProjektProjektUmlage>();
            if(umlage is Gehaltsumlage) return GetArt<Gehaltsumlage>();
            throw new ArgumentOutOfRangeException();
        }

        public static UmlagePreviewDto.UmlageArt GetArt<T>() where T : Umlage
        {
            // Each branch tests the type argument against one known Umlage class in a fixed order,
            // and the first passing test decides the result.
            if (typeof(T).Implements<KStKStUmlage>()) return UmlagePreviewDto.UmlageArt.KostenstelleKostenstelle;
            if (typeof(T).Implements<VariableKStKStUmlage>()) return UmlagePreviewDto.UmlageArt.KoppelumlageResUmlageMat;
            if (typeof(T).Implements<KStKTrUmlage>()) return UmlagePreviewDto.UmlageArt.KostenstelleKostentraeger;
            if (typeof(T).Implements<KTrKTrUmlage>()) return UmlagePreviewDto.UmlageArt.KostentraegerKostentreger;
            if (typeof(T).Implements<ProjektKStUmlage>()) return UmlagePreviewDto.UmlageArt.ProjektKostenstelle;
            if (typeof(T).Implements<ProjektProjektUmlage>()) return UmlagePreviewDto.UmlageArt.ProjektProjekt;
            if (typeof(T).Implements<Gehaltsumlage>()) return UmlagePreviewDto.UmlageArt.Gehalt;
            throw new ArgumentOutOfRangeException();
        }
    }
}
