/*
 * Builds the AutoMapper map from Person to LoginPersonDto. Four members are left unmapped.
 * Functions receives the numeric value of each Shared.Function field in Shared.Functions and its
 * nested types that the person satisfies.
 */
using AutoMapper;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Staff;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Authentication
{
	internal class AuthenticationProfile : DtoProfile
	{
		private AuthenticationProfile()
		{
			CreateMap<Person, LoginPersonDto>()
				.ForMember(m => m.BasePerson, o => o.Ignore())
				.ForMember(m => m.IsWindowsUser, o => o.Ignore())
				.ForMember(m => m.UserName, o => o.Ignore())
				.ForMember(m => m.Abteilung, o => o.Ignore())
				.ForMember(m => m.Functions, o => o.MapFrom((v, _) => GetFunctions(typeof(Shared.Functions), v)));
		}

		private static IEnumerable<uint> GetFunctions(System.Type type, Person person)
		{
			// Recursion walks nested types depth-first and skips fields of any other type.
			// GetValue(null) reads the field as a static value.
			return type.GetFields()
				.Where(f => f.FieldType == typeof(Shared.Function) && person.SatisfiesFunction((Shared.Function)f.GetValue(null)))
				.Select(GetFunction)
				.Concat(type.GetNestedTypes().SelectMany(t => GetFunctions(t, person)));
		}

		private static uint GetFunction(System.Reflection.FieldInfo field)
		{
			return ((Shared.Function)field.GetValue(null)).Value;
		}
	}
}
