/*
 * Exception that carries the unlicensed module, so callers can tell which module was refused
 * without parsing the message.
 */
using Telrovik.Shared;
using System;

namespace Telrovik.BusinessLogicLayer.License
{
    [Serializable]
    internal class LicenseException : Exception
    {
        public LicenseException(LicenseModule licenseModule, string message) : base(message)
        {
            this.LicenseModule = licenseModule;
        }

        public LicenseModule LicenseModule { get; }
    }
}
