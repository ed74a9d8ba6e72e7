/*
 * Describes a logon trigger in German and names the user when one is set.
 */
namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    internal class LogonTrigger : Trigger
    {
        public LogonTrigger(ILogonTrigger trigger) : base(trigger)
        {
        }

        public string UserId
        {
            get
            {
                return ((ILogonTrigger)this.trigger).UserId;
            }
        }

        public override string ToString()
        {
            // A null or empty user id is treated as no specific user, so no name is appended.
            if (string.IsNullOrEmpty(UserId))
            {
                return "bei der Anmeldung";
            }
            else
            {
                return "bei der Anmeldung von " + UserId;
            }
        }
    }
}
