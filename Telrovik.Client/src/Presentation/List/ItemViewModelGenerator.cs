/*
 * Builds list item view models from DTOs, using a view model type generated at runtime. The
 * constructor generates the type and compiles a delegate that calls its first public constructor
 * with an object array. It also maps each constructor parameter name to its position.
 * GenerateItemViewModels fills that array from DTO properties whose names match parameters, calls
 * the delegate, and then sets the Dto member on the new instance.
 */
namespace Telrovik.Client.Presentation.List
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using FastMember;
	using Telrovik.BusinessObjects.Common;


	internal class ItemViewModelGenerator< TDto, TListItemViewModel > where TDto : Dto where TListItemViewModel : IListItemViewModel< TDto >
	{
		private readonly Func< object[], TListItemViewModel > constructorFunc;
		private readonly TypeAccessor typeAccessor;
		private readonly IDictionary< string, int > parameterToIndexMapping;


		public Type Type { get; }


		public ItemViewModelGenerator( Func< Type, bool > typeSelector = null )
		{
		    Type               = ItemViewModelTypeGenerator< TDto, TListItemViewModel >.GenerateItemViewModelType( typeSelector );
            // Only the first constructor is used, and its parameter order fixes the layout of the
            // argument array.
            var constructorInfo = Type.GetConstructors().First();
            constructorFunc           = CreateItemViewModelConstructorFunc( constructorInfo );
            typeAccessor              = TypeAccessor.Create( Type );
            // For example, constructor parameters (Id, Name) give the mapping {Id: 0, Name: 1}.
            parameterToIndexMapping = constructorInfo.GetParameters().Select( ( parameter, index ) => new { ParameterName = parameter.Name, Index = index } ).ToDictionary( x => x.ParameterName, x => x.Index );
        }


		public IEnumerable< TListItemViewModel > GenerateItemViewModels( IEnumerable< TDto > dtos )
		{
			// Grouping by runtime type means the property lookup and the TypeAccessor are built
			// once for each concrete DTO type, not once per DTO. Nothing runs until the result is
			// enumerated.
			var dtosGroupedByType = dtos.GroupBy( dto => dto.GetType() );

			foreach( var dtosOfSingleType in dtosGroupedByType )
			{
				var       type = dtosOfSingleType.Key;
				var targetTypeDtoArray = dtosOfSingleType.ToArray();

				string[]      propertyNames     = type.GetProperties().Select( p => p.Name ).ToArray();
				TypeAccessor dtoTypeAccessor = TypeAccessor.Create( type );

				foreach( var dto in targetTypeDtoArray )
				{
					// A parameter with no matching property on this DTO type stays null.
					var constructorParameters = new object[ this.parameterToIndexMapping.Keys.Count ];
					
					foreach( var propertyName in propertyNames )
					{
						if( this.parameterToIndexMapping.TryGetValue( propertyName, out var paramIndex ) )
						{
							// For example, property Name with index 1 fills
							// constructorParameters[1]. Properties that match no parameter are
							// ignored.
							constructorParameters[ paramIndex ] = dtoTypeAccessor[ dto, propertyName ];
						}
					}

					var viewModel = this.constructorFunc( constructorParameters );

					// The source DTO is assigned by member name after construction, not passed
					// through the constructor.
					typeAccessor[ viewModel, "Dto" ] = dto;

					yield return viewModel;
				}
			}
		}

		public TListItemViewModel GenerateItemViewModel( TDto dto )
		{
			// Single forces the lazy iterator to run for this one DTO.
			return GenerateItemViewModels( new[] { dto } ).Single();
		}

		/// <summary>
		/// Compiles args =&gt; new T((P0)args[0], (P1)args[1], ...), so creating each item avoids
		/// reflective constructor invocation. Convert unboxes or casts each element to its
		/// parameter type.
		/// </summary>
		private static Func< object[], TListItemViewModel > CreateItemViewModelConstructorFunc( ConstructorInfo constructor )
		{
			var paramsExp = System.Linq.Expressions.Expression.Parameter( typeof(object[]), "args" );
			var             args = constructor.GetParameters().Select( ( p, i ) => System.Linq.Expressions.Expression.Convert( System.Linq.Expressions.Expression.ArrayIndex( paramsExp, System.Linq.Expressions.Expression.Constant( i ) ), p.ParameterType ) );
			var        constructorExp = System.Linq.Expressions.Expression.New( constructor, args );
			return System.Linq.Expressions.Expression.Lambda< Func< object[], TListItemViewModel > >( constructorExp, paramsExp ).Compile();
		}
	}
}
