using System;

namespace Telrovik.DataAccessLayer
{
    /// <summary>
    /// Атрибут указывающий что класс является обработчиком события изменений по сущностям.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EventEntityHandlerAttribute : Attribute
    {
        /// <summary>
        /// Инициализирует экземпляр класса EventEntityHandlerAttribute.
        /// </summary>
        /// <param name="genericParameterOrdinal">Порядковый номер дженерик аргумента, задающего тип акционируемой сущности.</param>
        public EventEntityHandlerAttribute(int genericParameterOrdinal)
        {
            // The ordinal is zero-based and is not checked until GetEntityType is called.
            this.genericParameterOrdinal = genericParameterOrdinal;
        }

        private readonly int genericParameterOrdinal;

        /// <summary>
        /// Возвращает тип акционируемой сущности.
        /// </summary>
        /// <param name="type">Тип обработчика.</param>
        /// <returns>Тип акционируемой сущности.</returns>
        public Type GetEntityType(Type type)
        {
            // Reads the handler's closed generic arguments. For Handler<A, Entity> with ordinal 1
            // the result is Entity. An open type or an out-of-range ordinal throws
            // IndexOutOfRangeException.
            return type.GenericTypeArguments[genericParameterOrdinal];
        }

    }
}
