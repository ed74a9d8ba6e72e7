/*
 * Bit flags for agent kinds that can be combined, stored as a short.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.BusinessLogicLayer.Authentication
{    
    [System.Flags]
    public enum AgentType : short
    {
        None = 0,
        RechnungCreator = 1,
        Notification = 2,
        Buchungsimport = 4,
        /// <summary>
        /// 32767 sets all 15 value bits of a short.
        /// </summary>
        All = 32767,
    }
}
