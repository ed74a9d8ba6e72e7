/*
 * Markup extension that returns the text "(Alle X)", where X is the plural name from the given
 * type's EntityDisplayAttribute.
 */
using System;
using System.Windows.Markup;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Extensions;

namespace Telrovik.Client.Extensions
{
    internal class AllPlaceholder : MarkupExtension
    {
        private readonly string placeholder;

        public AllPlaceholder(Type type)
        {
            // Built once here; a type without the attribute interpolates null as empty text,
            // giving "(Alle )".
            placeholder = $"(Alle {type.GetAttribute<EntityDisplayAttribute>()?.PluralName})";
        }

        public override object ProvideValue(IServiceProvider serviceProvider) => placeholder;
    }
}
