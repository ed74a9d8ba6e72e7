/*
 * Asks Windows through NetGetJoinInformation whether this machine is joined to a domain and
 * returns the domain or workgroup name.
 */
using System.Runtime.InteropServices;

namespace Telrovik.Client.Extensions
{
    internal static class SystemExtensions
    {
        public static bool TryGetNetJoinInfo(out string domainName, out bool inDomain)
        {
            var result = NativeMethods.NetGetJoinInformation(null, out var domainPtr, out var status);
            // Needs a zero return code and a known join status; otherwise both outputs are reset.
            if(result == 0 && status != NativeMethods.NetJoinStatus.NetSetupUnknownStatus)
            {
                domainName = Marshal.PtrToStringAuto(domainPtr);
                inDomain = status == NativeMethods.NetJoinStatus.NetSetupDomainName;

                return true;
            }

            domainName = null;
            inDomain = false;
            return false;
        }
    }
}
