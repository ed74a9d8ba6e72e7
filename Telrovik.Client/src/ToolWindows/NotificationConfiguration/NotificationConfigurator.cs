/*
 * Turns the server's stored notification configuration into one editable entry per notification
 * event and saves the user's choices back. Construction loads the configuration and flags whether
 * the current person lacks an e-mail address. It then lists each NotificationEvents member that
 * carries a DescriptionAttribute, together with its current timing. The default action folds the
 * entries back into two flag sets, immediate and daily, saves them and closes the dialog. Entries
 * set to never go into neither set.
 */
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using System;
using System.Linq;
using System.Collections.Generic;
using static Telrovik.Client.Common.GlobalResources;

namespace Telrovik.Client.ToolWindows.NotificationConfiguration
{
    [CorrespondingView(typeof(NotificationConfiguratorWindow))]
    [HelpPage( "Benachrichtigungen" )]
    class NotificationConfigurator : DialogViewModel
    {
        private List<NotificationEntry> entries_;

        public NotificationConfigurator()
        {
            var eventType = typeof( NotificationEvents );
            var nc = Service.Instance.Client.GetNotificationConfiguration();
            Entries = new List<NotificationEntry>();
            // This is evaluated once at construction and is not refreshed if the address changes
            // while the dialog is open.
            MissingMailAddress = string.IsNullOrEmpty(CurrentPerson.EMail);

            foreach( NotificationEvents e in Enum.GetValues(eventType))
            {
                // Only enum members marked with a DescriptionAttribute become entries; every other
                // member is skipped and never sent back on save.
                if (eventType.GetField(e.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).Any())
                {
                    // Immediate takes precedence: an event set in both the immediate and daily
                    // flags shows as immediately.
                    Entries.Add(new NotificationEntry() { Event = e, Value = nc.ImmediateNotifications.HasFlag(e) ? NotificationTime.immediately : nc.DailyNotifications.HasFlag(e) ? NotificationTime.daily : NotificationTime.never });
                }
            }
        }

        #region properties

        public List<NotificationEntry> Entries
        {
            get => entries_;
            set
            {
                if (Equals(entries_, value)) return;
                entries_ = value;
                OnPropertyChanged();
            }
        }

        bool missingMailAddress_;
        public bool MissingMailAddress
        {
            get => missingMailAddress_;
            private set {
                if (missingMailAddress_ == value) return;
                missingMailAddress_ = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region command methods

        protected override void DefaultAction(object parameter)
        {
            // Both sets start empty and OR in each matching event; for example, A and B set to
            // immediately and C set to daily give immediate = A|B and daily = C.
            NotificationEvents immediate = 0;
            NotificationEvents daily = 0;
            foreach ( var e in Entries.Where(e => e.Value == NotificationTime.immediately ) )
                immediate |= e.Event;
            foreach (var e in Entries.Where(e => e.Value == NotificationTime.daily))
                daily |= e.Event;
            Service.Instance.Client.SaveNotificationConfiguration(immediate, daily);
            // Closing comes after the save, so if the save throws, the dialog stays open.
            CloseAction();
        }

        #endregion
    }

    /// <summary>
    /// Pairs an event with its chosen timing; DefaultAction reads Value back through its public
    /// setter after the user edits it.
    /// </summary>
    public class NotificationEntry
    {
        public NotificationEvents Event { get; set; }
        public NotificationTime Value { get; set; }
    }
}
