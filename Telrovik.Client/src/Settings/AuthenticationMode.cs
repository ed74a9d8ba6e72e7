/*
 * Lists three client authentication modes: Windows, user, or anonymous.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Settings
{
    internal enum AuthenticationMode
    {
        WindowsAuthentication,
        UserAuthentication,
        Anonymous
    }
}
