/*
 * Byte-backed scope whose Description attributes give German display text; None is 0, the default.
 */
using System.ComponentModel;
namespace Telrovik.DataModels.Rechnung
{
    public enum AufteilungScope : byte
    {
        [Description("für keine")]
        None,
        [Description("für eine")]
        Single,
        [Description("für alle")]
        All
    }
}
