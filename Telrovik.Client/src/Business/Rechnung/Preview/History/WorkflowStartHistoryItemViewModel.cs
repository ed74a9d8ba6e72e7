/*
 * History entry that marks a workflow start and carries only its date.
 */
using System;

namespace Telrovik.Client.Business.Rechnung.Preview.History
{
    internal class WorkflowStartHistoryItemViewModel : HistoryItemViewModel
    {
        public WorkflowStartHistoryItemViewModel(DateTime date)
        {
            Date = date;
        }
    }
}
