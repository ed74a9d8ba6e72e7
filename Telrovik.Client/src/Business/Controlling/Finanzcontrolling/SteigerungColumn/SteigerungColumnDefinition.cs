/*
 * Builds a financial-controlling column for the system year shifted by SystemYearOffset. It reads
 * the plan basis of that year and puts the same year into the year placeholder of its header. Its
 * settings are stored in a ColumnSteigerungDefinitionSettingsItem and read back from one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Utils;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.SteigerungColumn
{
    /// <summary>
    /// Column of the planned increases of one year; the service keys them by the plan basis.
    /// </summary>
    [DisplayName("Steigerungsspalte")]
    [DefaultHeader("Steigerung <Jahr>")]
    [AvailableHeaderPlaceholders("<Jahr>")]
    internal class SteigerungColumnDefinition : ColumnDefinition
    {
        public SteigerungColumnDefinition()
        {
        }

        /// <summary>
        /// Rebuilds the column from saved settings by handing the settings item to the base class.
        /// </summary>
        public SteigerungColumnDefinition(ColumnSteigerungDefinitionSettingsItem settingsItem) : base(settingsItem)
        {
        }

        /// <summary>
        /// Only Id, Header and SystemYearOffset are stored, so these three are all that a column
        /// restored through the second constructor gets back.
        /// </summary>
        public override ColumnDefinitionSettingsBaseItem GetSettingsItem() => new ColumnSteigerungDefinitionSettingsItem
        {
            Id = Id,
            Header = Header,
            SystemYearOffset = SystemYearOffset
        };

        /// <summary>
        /// A system year Y with offset 1 reads the plan basis of Y+1. An offset of -1 reads the
        /// plan of the year before.
        /// </summary>
        public override BasisDto GetBasis(int systemYear) => new BasisDto(BasisDto.BasisType.Plan, systemYear + SystemYearOffset);

        /// <summary>
        /// A null header is treated as empty. The placeholder is matched regardless of case and
        /// filled with the same shifted year as GetBasis, and the result is trimmed.
        /// </summary>
        public override string GetFormattedHeader(int systemYear, IDictionary<string, object> additionalData)
            => (Header ?? string.Empty).ReplaceIgnoreCase(yearPlaceholder, (systemYear + SystemYearOffset).ToString()).Trim();

        /// <summary>
        /// Increases are edited in place and link nowhere.
        /// </summary>
        public override Uri GetUri(int systemYear) => null;
    }
}
