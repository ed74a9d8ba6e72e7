/*
 * Wraps a daily schedule and describes it in German from its day interval and start time.
 */
namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    internal class DailyTrigger : Trigger
    {
        public DailyTrigger(IDailyTrigger trigger) : base(trigger)
        {
        }

        public short DaysInterval
        {
            get
            {
                return ((IDailyTrigger)trigger).DaysInterval;
            }
        }

        public string RandomDelay
        {
            get
            {
                return ((IDailyTrigger)trigger).RandomDelay;
            }
        }

        public override string ToString()
        {
            // An interval of 1 reads as every day, while 3 yields "jeden 3. Tag um … Uhr". The
            // time is formatted with the 't' specifier.
            if (this.DaysInterval == 1)
            {
                return string.Format("täglich um {0:t} Uhr", StartBoundary);
            }
            else
            {
                return string.Format("jeden {0}. Tag um {1:t} Uhr", DaysInterval, StartBoundary);
            }
        }
    }
}
