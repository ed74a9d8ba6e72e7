/*
 * Emits a view model type at runtime that derives from TListItemViewModel. Its properties combine
 * all public instance properties of TDto with those declared on the selected derived DTO types.
 * Value-type properties that exist only on a derived type become nullable. Type-level attributes
 * are copied from TDto, its base types and the derived types, except those on a fixed ignore list.
 * A single EntityDisplayAttribute, found on TDto or its nearest base, is then added back.
 * Property-only interfaces of TDto are added, and the type is built as mutable with Id as its
 * equality property.
 */
namespace Telrovik.Client.Presentation.List
{
	using System;
	using System.Linq;
	using System.Reflection;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.Runtime.Serialization;
	using Telrovik.BusinessObjects.Attributes;
	using Telrovik.BusinessObjects.Common;
	using Telrovik.Utils;
	using Telrovik.Utils.AnonymousTypes;


	internal static class ItemViewModelTypeGenerator< TDto, TListItemViewModel > where TDto: Dto where TListItemViewModel: IListItemViewModel< TDto >
	{
		/// <summary>
		/// EntityDisplayAttribute is left out here because one instance is added separately after
		/// all the copying.
		/// </summary>
		private static readonly Type[] ignoredCustomAttributesForType = new[]
		{
			typeof(EntityDisplayAttribute),
			typeof(DataContractAttribute),
			typeof(KnownTypeAttribute),
			typeof(BrowsableAttribute),
			typeof(MetadataTypeAttribute)
		};

		/// <summary>
		/// RequiredAttribute is not carried over to generated properties.
		/// </summary>
		private static readonly Type[] ignoredCustomAttributesForProperty = new[]
										  {
											  typeof(RequiredAttribute),
										  };


		public static Type GenerateItemViewModelType( Func< Type, bool > typeSelector = null )
		{
			var dtoType = typeof(TDto);

			if( typeSelector == null )
			{
				// By default only non-abstract direct subclasses are taken. For example, with B :
				// TDto and C : B, only B is included.
				typeSelector = t => t.BaseType == dtoType && !t.IsAbstract;
			}

			return GenerateItemViewModelType( AssemblyUtils.GetTypesDerived( dtoType, true ).Where( typeSelector ).ToArray() );
		}


		private static Type GenerateItemViewModelType( IEnumerable< Type > derivedDtoTypes )
		{
			var dtoType = typeof(TDto);

			var itemDefinitions = new List< PropertyDefinition >();

			// The base type contributes inherited properties as well, while derived types
			// contribute only what they declare, so base properties appear once.
			itemDefinitions.AddRange( GetPropertyDefinitions( dtoType, isDerivedType: false ) );

			foreach( var derivedDtoType in derivedDtoTypes )
			{
				itemDefinitions.AddRange( GetPropertyDefinitions( derivedDtoType, isDerivedType: true ) );
			}

			var interfaceTypes = dtoType.GetInterfaces().Where( CanUseInterface );

			var customAttributes = new List< CustomAttributeData >();
			customAttributes.AddRange( dtoType.CustomAttributes.Where( CanUseCustomAttributeForType ) );

			var baseTypes = GetBaseTypes( dtoType ).ToArray();

			// Object is skipped because it has nothing to contribute.
			foreach( var baseType in baseTypes.Where( t => t != typeof(object) ) )
			{
				customAttributes.AddRange( baseType.CustomAttributes.Where( CanUseCustomAttributeForType ) );
			}

			foreach( var derivedDtoType in derivedDtoTypes )
			{
				customAttributes.AddRange( derivedDtoType.CustomAttributes.Where( CanUseCustomAttributeForType ) );
			}

			// If neither TDto nor any base type carries EntityDisplayAttribute, FirstOrDefault
			// yields null, and null is added to the list.
			customAttributes.Add( GetEntityDisplayAttributeData( dtoType, baseTypes ) );

			var anonymousTypeDefinition = new AnonymousTypeDefinition( itemDefinitions ) { BaseType = typeof(TListItemViewModel) }
			                              .AsMutable().WithAttributes( customAttributes.ToArray() ).IncludingBaseEquality().WithEqualityProperties( "Id" ).WithInterfaces( interfaceTypes.ToArray() );

			var viewModelType = anonymousTypeDefinition.CreateType();

			return viewModelType;
		}


		private static CustomAttributeData GetEntityDisplayAttributeData( Type dtoType, IEnumerable< Type > baseTypes )
		{
			 // TDto is searched first and then its bases from nearest to farthest, so the nearest
			 // declaration wins.
			 return new[] { dtoType }.Concat( baseTypes ).SelectMany( type => type.CustomAttributes ).FirstOrDefault( customAttribute => customAttribute.AttributeType == typeof(EntityDisplayAttribute) );
		}

		private static IEnumerable< PropertyDefinition > GetPropertyDefinitions( Type dtoType, bool isDerivedType )
		{
			var bindingFlags = BindingFlags.Public | BindingFlags.Instance;

			if( isDerivedType )
			{
				// DeclaredOnly excludes properties inherited from TDto or from intermediate types.
				bindingFlags |= BindingFlags.DeclaredOnly;
			}

			var propertyInfos = dtoType.GetProperties( bindingFlags );
			
			foreach( var propertyInfo in propertyInfos )
			{
				// An override redeclares a property that an ancestor already defines, so it is
				// skipped.
				if( isDerivedType && IsOverriddenProperty( propertyInfo ) )
				{
					continue;
				}

				var propertyType = propertyInfo.PropertyType;

				// For example, int becomes int? and bool becomes bool?, while reference types and
				// types that are already nullable are left unchanged.
				if( isDerivedType && propertyType.IsValueType && Nullable.GetUnderlyingType( propertyType ) == null )
				{
					propertyType = typeof(Nullable< > ).MakeGenericType( propertyType );
				}

				var customAttributes = propertyInfo.CustomAttributes.Where( CanUseCustomAttributeForProperty );

				yield return new PropertyDefinition( propertyInfo.Name, propertyType, customAttributes );
			}
		}

		private static bool IsOverriddenProperty( PropertyInfo property )
		{
			var getMethod = property.GetGetMethod( false );
			// GetBaseDefinition returns the first declaration in the hierarchy, so it differs from
			// the getter itself only when this getter overrides one.
			return getMethod.GetBaseDefinition() != getMethod;
		}

		private static IEnumerable< Type > GetBaseTypes( Type type )
		{
			// Yields the parent first and walks up the chain, including object.
			while( type.BaseType != null )
			{
				yield return type.BaseType;

				type = type.BaseType;
			}
		}

		
		private static bool CanUseCustomAttributeForType( CustomAttributeData customAttributeData )
		{
			return !ignoredCustomAttributesForType.Contains( customAttributeData.AttributeType );
		}

		private static bool CanUseCustomAttributeForProperty( CustomAttributeData customAttributeData )
		{
			return !ignoredCustomAttributesForProperty.Contains( customAttributeData.AttributeType );
		}

		private static bool CanUseInterface( Type interfaceType )
		{
			if( interfaceType == typeof(INotifyPropertyChanged) )
			{
				return false;
			}

			// Property and event accessors are special-name methods. Any ordinary method therefore
			// rules the interface out, so only interfaces made purely of properties and events are
			// kept.
			if( interfaceType.GetMethods().Any( m => !m.IsSpecialName ) )
			{
				return false;
			}

			return true;
		}
	}
}
