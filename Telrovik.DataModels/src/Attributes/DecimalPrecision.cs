using System;

namespace Telrovik.DataModels.Attributes
{
    /// <summary>
    /// Precision and scale of the column of a decimal property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DecimalPrecision : Attribute
    {
        public DecimalPrecision(byte precision, byte scale)
        {
            Precision = precision;
            Scale = scale;
        }

        public byte Precision { get; }

        public byte Scale { get; }
    }
}
