/*
 * Lists the three KapazitätUnit units; Vollzeitäquivalent is first and so the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Business.Controlling
{
    public enum KapazitätUnit
    {
        Vollzeitäquivalent,
        Arbeitswert,
        Stunde,
    }
}
