// Stand-in for AutoMapper.Collection: the object mapper that maps a collection onto an existing one by equivalency.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper.EquivalencyExpression;

namespace AutoMapper.Collection
{
    public class EquivalentCollectionMapper : IObjectMapper
    {
        private static readonly MethodInfo mapMethod = typeof(EquivalentCollectionMapper).GetMethod(nameof(Map), BindingFlags.NonPublic | BindingFlags.Static);

        public bool IsMatch(TypePair context)
        {
            var sourceItem = GetElementType(context.SourceType);
            var destinationItem = GetCollectionItemType(context.DestinationType);
            return sourceItem != null && destinationItem != null && !context.DestinationType.IsArray
                && CollectionMappingExtensions.HasComparison(sourceItem, destinationItem);
        }

        public Expression MapExpression(IConfigurationProvider configurationProvider, ProfileMap profileMap, IMemberMap memberMap,
            Expression sourceExpression, Expression destExpression, Expression contextExpression)
        {
            var sourceItem = GetElementType(sourceExpression.Type);
            var destinationItem = GetCollectionItemType(destExpression.Type);
            var method = mapMethod.MakeGenericMethod(sourceItem, destinationItem);
            var call = Expression.Call(method,
                Expression.Convert(sourceExpression, typeof(IEnumerable<>).MakeGenericType(sourceItem)),
                Expression.Convert(destExpression, typeof(ICollection<>).MakeGenericType(destinationItem)),
                Expression.Constant(destExpression.Type, typeof(Type)),
                contextExpression);
            return Expression.Convert(call, destExpression.Type);
        }

        private static ICollection<TDestination> Map<TSource, TDestination>(IEnumerable<TSource> source, ICollection<TDestination> destination,
            Type destinationType, ResolutionContext context)
        {
            if (source == null)
                return destination;

            // When the destination is null, this stub builds the collection itself and then adds
            // each source item as a new mapped item. For an interface or abstract type it builds a
            // List; otherwise it calls the type's parameterless constructor. AutoMapper.Collection
            // instead passes a null destination to AutoMapper's ordinary collection mapper.
            if (destination == null)
                destination = destinationType.IsInterface || destinationType.IsAbstract
                    ? new List<TDestination>()
                    : (ICollection<TDestination>)Activator.CreateInstance(destinationType);

            var comparison = CollectionMappingExtensions.GetComparison<TSource, TDestination>();
            var unmatched = destination.ToList();
            var added = new List<TDestination>();
            foreach (var sourceItem in source)
            {
                var match = unmatched.FirstOrDefault(d => comparison(sourceItem, d));
                if (match != null)
                {
                    unmatched.Remove(match);
                    context.Mapper.Map(sourceItem, match);
                }
                else
                {
                    added.Add(context.Mapper.Map<TSource, TDestination>(sourceItem));
                }
            }

            foreach (var item in unmatched)
                destination.Remove(item);
            foreach (var item in added)
                destination.Add(item);
            return destination;
        }

        private static Type GetElementType(Type type)
        {
            if (type == typeof(string))
                return null;
            if (type.IsArray)
                return type.GetElementType();
            var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0];
        }

        private static Type GetCollectionItemType(Type type)
        {
            var collection = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ICollection<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>));
            return collection?.GetGenericArguments()[0];
        }
    }
}
