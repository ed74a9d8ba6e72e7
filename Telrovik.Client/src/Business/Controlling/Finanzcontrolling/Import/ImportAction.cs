/*
 * Immutable description of one import action: the text shown to the user, its action type and,
 * optionally, the property it applies to.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    public class ImportAction
    {
        /// <summary>
        /// PropertyName stays null when it is omitted.
        /// </summary>
        public ImportAction(string displayName, BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportActionType actionType, string propertyName = null)
        {
            DisplayName = displayName;
            ActionType = actionType;
            PropertyName = propertyName;
        }

        public string DisplayName { get; }

        public BusinessObjects.Controlling.Finanzcontrolling.Buchungen.ImportActionType ActionType { get; }

        public string PropertyName { get; }
    }
}
