using System;

namespace Telrovik.Client.Presentation.Print
{
    /// <summary>
    /// Names the <see cref="IControlItemPrinter{T}"/> that prints a kind of field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    internal sealed class ControlItemPrinterAttribute : Attribute
    {
        public ControlItemPrinterAttribute(Type customPrinterType)
        {
            CustomPrinterType = customPrinterType;
        }

        public Type CustomPrinterType { get; }
    }
}
