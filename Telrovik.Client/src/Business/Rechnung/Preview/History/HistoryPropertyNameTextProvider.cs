/*
 * Turns property names from the history of invoice and split DTOs into German display text. When
 * the class initializes, reflection reads each public property of RechnungDto and AufteilungDto,
 * together with its display, term and entity-display attributes, into a static cache keyed by the
 * isAufteilung flag. GetPropertyNameText yields accusative phrases and GetPropertyName yields
 * nominative names. Both accept compound names joined by '+' and join the resolved parts with "
 * und ". Both handle Skontogrenzen and Tags separately, choosing singular or plural by isSingle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Utils;

namespace Telrovik.Client.Business.Rechnung.Preview.History
{
    internal static class HistoryPropertyNameTextProvider
    {
        /// <summary>
        /// Maps each public property name of the type to its PropertyInfo and attributes; names
        /// must be unique, since ToDictionary throws on a duplicate key.
        /// </summary>
        private static IDictionary<string,
            (PropertyInfo PropertyInfo,
            DisplayAttribute DisplayAttribute,
            TermAttribute TermAttribute,
            EntityDisplayAttribute EntityDisplayAttribute)> GetPropertyAttributes(Type type)
        {
            return type
                .GetProperties()
                .ToDictionary(
                p => p.Name,
                p =>
                {
                    PropertyInfo propertyInfo = p;
                    DisplayAttribute displayAttribute = p.GetCustomAttribute<DisplayAttribute>();
                    TermAttribute termAttribute = p.GetCustomAttribute<TermAttribute>();

                    EntityDisplayAttribute entityDisplayAttribute;
                    // A string property is kept out of the collection lookup, because string
                    // itself implements IEnumerable<char>.
                    if (p.PropertyType == typeof(string))
                    {
                        entityDisplayAttribute = null;
                    }
                    else
                    {
                        // For collection properties the entity-display attribute is read from the
                        // type GetCollectionType returns; a null result leaves the attribute null.
                        var collectionTypes = p.PropertyType.GetCollectionType();
                        entityDisplayAttribute = collectionTypes?.GetAttribute<EntityDisplayAttribute>();
                    }

                    // Fallback for strings and for collections without the attribute: the property
                    // type's own attribute, which may still be null.
                    entityDisplayAttribute ??= p.PropertyType.GetAttribute<EntityDisplayAttribute>();

                    return (propertyInfo, displayAttribute, termAttribute, entityDisplayAttribute);
                });
        }

        /// <summary>
        /// Built once with the class; false selects RechnungDto properties and true selects
        /// AufteilungDto properties, and every lookup below indexes it by isAufteilung.
        /// </summary>
        private static readonly IDictionary<bool, IDictionary<string,
            (PropertyInfo PropertyInfo,
            DisplayAttribute DisplayAttribute,
            TermAttribute TermAttribute,
            EntityDisplayAttribute EntityDisplayAttribute)>> cache = new Dictionary<bool, IDictionary<string, (PropertyInfo, DisplayAttribute, TermAttribute, EntityDisplayAttribute)>>
            {
                [false] = GetPropertyAttributes(typeof(RechnungDto)),
                [true] = GetPropertyAttributes(typeof(AufteilungDto)),
            };

        public static string GetPropertyNameText(bool isAufteilung, string propertyName, bool isSingle = false)
        {
            switch (propertyName)
            {
                case "IdentNr":
                    return "Kreditornummer";
                case "Name":
                    return "Kreditorname";
                case "NameAndIdentNr":
                    return "den Kreditor";
                case "Skontogrenzen":
                case "Tags":
                    return GetTypeAccusative(isAufteilung, propertyName, isSingle);
                default:
                    // Each '+'-separated part is resolved on its own; a part that is not a
                    // property of the chosen DTO stays as written, so "X+Y" with neither found
                    // gives "X und Y".
                    return string.Join(" und ", propertyName.Split('+').Select(p => GetPropertyAccusative(isAufteilung, p) ?? p));
            }
        }

        /// <summary>
        /// Precedence is TermAttribute, then a non-empty display name, then the entity accusative,
        /// then the raw name; the result is null only when the property is unknown.
        /// </summary>
        private static string GetPropertyAccusative(bool isAufteilung, string propertyName)
        {
            if (!cache[isAufteilung].TryGetValue(propertyName, out var attributes))
            {
                return null;
            }

            if (attributes.TermAttribute != null)
            {
                return attributes.TermAttribute?.GetAccusative(attributes.PropertyInfo);
            }

            if (!string.IsNullOrEmpty(attributes.DisplayAttribute?.GetName()))
            {
                return attributes.DisplayAttribute.GetName();
            }

            return attributes.EntityDisplayAttribute?.Accusative ?? propertyName;
        }

        private static string GetTypeAccusative(bool isAufteilung, string propertyName, bool isSingle)
        {
            if (!cache[isAufteilung].TryGetValue(propertyName, out var attributes))
            {
                return null;
            }

            // Tags take their wording from TagDto rather than from the property; both paths expect
            // an EntityDisplayAttribute, since it is dereferenced below.
            var entityDisplayAttribute = propertyName == "Tags"
                ? typeof(TagDto).GetCustomAttribute<EntityDisplayAttribute>()
                : attributes.EntityDisplayAttribute;
            if (isSingle)
            {
                return entityDisplayAttribute.Accusative;
            }
            else
            {
                return "die " + entityDisplayAttribute.PluralName;
            }
        }

        public static string GetPropertyName(bool isAufteilung, string propertyName, bool isSingle = false)
        {
            if (propertyName == "Skontogrenzen")
            {
                if (isSingle)
                {
                    return "Skontogrenze";
                }
                else
                {
                    return "Skontogrenzen";
                }
            }
            else if (propertyName == "Tags")
            {
                if (isSingle)
                {
                    return "Tag";
                }
                else
                {
                    return "Tags";
                }
            }

            // Unlike the accusative path, TermAttribute is not consulted and an empty display name
            // is returned as is; an unknown part gives null, which string.Join writes as empty
            // text.
            return string.Join(" und ", propertyName.Split('+').Select(p =>
            {
                if (!cache[isAufteilung].TryGetValue(p, out var attributes))
                {
                    return null;
                }

                return attributes.DisplayAttribute?.GetName() ?? attributes.EntityDisplayAttribute?.Name ?? p;
            }));
        }
    }
}
