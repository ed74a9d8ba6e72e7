/*
 * Gives a German description for a trigger known only through its generic interface, choosing the
 * text from the trigger's type alone.
 */
using System;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    internal class OtherTrigger : Trigger
    {
        public OtherTrigger(ITrigger trigger) : base(trigger)
        {
        }

        public override string ToString()
        {
            // No schedule details such as times or event filters are read, so two triggers of the
            // same type describe identically. Types not listed fall to "unbekannt".
            switch (trigger.Type)
            {
                case TaskTriggerType.Boot:
                    return "beim Start des Systems";
                case TaskTriggerType.Custom:
                    return "benutzerdefiniert";
                case TaskTriggerType.Event:
                    return "bei einem bestimmten Ereignis";
                case TaskTriggerType.Idle:
                    return "im Leerlauf";
                case TaskTriggerType.Registration:
                    return "bei der Registrierung";
                case TaskTriggerType.SessionStateChange:
                    return "bei Verbindung oder Trennung der Benutzersitzung";
                case TaskTriggerType.Time:
                    return "zu einer bestimmten Uhrzeit";
                default:
                    return "unbekannt";
            }
        }
    }
}
