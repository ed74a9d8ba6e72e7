/*
 * Column definition for booking sums, tied to the "Buchungen" path, with an optional Planstand. It
 * round-trips through ColumnDefinitionSettingsItem, where the Planstand survives only as its id.
 * After the base class has handled the other placeholders, it fills the Planstand and last-import
 * placeholders from the additionalData dictionary. Planstand changes also notify DefaultHeader,
 * since the default text depends on it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Presentation;
using Telrovik.Utils;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
	[DisplayName("Buchungsspalte")]
	[AvailableHeaderPlaceholders("<Basis>", "<Typ>", "<Jahr>", "<Monate>", "<Monat-von>", "<Monat-bis>", "<Planstandsdatum>", "<Planstand>", "<LetzterImportDatum>")]
	internal class SumColumnDefinition : ColumnDefinitionWithMonth, IProvidesDefaultHeader
	{
	    public const string Path = "Buchungen";
		private const string planstandsdatumPlaceholder = "<Planstandsdatum>";
		private const string planstandPlaceholder = "<Planstand>";
		private const string lastImportDatePlaceholder = "<LetzterImportDatum>";

		public SumColumnDefinition()
		{
		}

		public SumColumnDefinition(ColumnDefinitionSettingsItem settingsItem) : base(settingsItem, settingsItem.MonthPeriod)
		{
			BasisType = settingsItem.BasisType;
			MonthPeriod = settingsItem.MonthPeriod;
			if (settingsItem.PlanstandId != null)
			{
				// Only the id is restored; name and date stay unset until header formatting finds
				// the full entry in additionalData.
				Planstand = new PlanstandDto { Id = settingsItem.PlanstandId.Value };
			}
		}

		public override ColumnDefinitionSettingsBaseItem GetSettingsItem()
		{
			var settingsItem = new ColumnDefinitionSettingsItem
			{
				Id = Id,
				Header = Header,
				BasisType = BasisType,
				SystemYearOffset = SystemYearOffset,
				MonthPeriod = MonthPeriod
			};

			if (Planstand != null)
			{
				settingsItem.PlanstandId = Planstand.Id;
			}

			return settingsItem;
		}

		public override string GetFormattedHeader(int systemYear, System.Collections.Generic.IDictionary<string, object> additionalData)
		{
			PlanstandDto planstand = null;
			if (Planstand != null)
			{
				// With a "Planstände" list, the full entry is looked up by id, and a missing id
				// yields null, so both Planstand placeholders become empty. Without the list, a
				// stub carrying only the id is used.
				if (additionalData != null && additionalData.TryGetValue("Planstände", out var i)
				    && i is System.Collections.Generic.IEnumerable<PlanstandDto> planstände)
				{
					planstand = planstände.FirstOrDefault(e => e.Id == Planstand.Id);
				}
				else
				{
					planstand = new PlanstandDto{ Id = Planstand.Id };
				}
			}

			DateTime? lastImportDate = default;
			if (additionalData != null && additionalData.TryGetValue("LastImportDate", out var o) && o is DateTime value)
			{
				lastImportDate = value;
			}

		    var formattedHeader = base.GetFormattedHeader(systemYear, additionalData);

		    // Placeholders are replaced case-insensitively, and Trim removes spaces left at either
		    // end when a placeholder resolves to an empty string.
		    return formattedHeader
				.ReplaceIgnoreCase(planstandsdatumPlaceholder, planstand?.Datum.ToShortDateString() ?? "")
				.ReplaceIgnoreCase(planstandPlaceholder, planstand?.Name ?? "")
				.ReplaceIgnoreCase(lastImportDatePlaceholder, GetLastImportDateString(lastImportDate))
				.Trim();
		}

		public string DefaultHeader
		{
			get
			{
				// With a named Planstand the default is "<Basis> <Monate> <Planstandsdatum> -
				// <Planstand>"; without a Planstand it is only "<Basis> <Monate>".
				var builder = new System.Text.StringBuilder("<Basis> <Monate>");
				if (Planstand != null)
				{
					builder.Append(" <Planstandsdatum>");
					if (Planstand.Name != null)
					{
						builder.Append(" - <Planstand>");
					}
				}

				return builder.ToString();
			}
		}

	    public override Uri GetUri(int systemYear)
		{
			// Without a Planstand, the query ends in an empty planstandId value.
			return new Uri($"{GetUri(Path, systemYear).AbsoluteUri}&planstandId={Planstand?.Id}");
		}

        public PlanstandDto Planstand
        {
            get => _planstand;
            set
            {
                if (Equals(_planstand, value))
                {
                    return;
                }

                _planstand = value;
                OnPropertyChanged(nameof(DefaultHeader));
                OnPropertyChanged(nameof(Planstand));
            }
        }

		private static string GetLastImportDateString(DateTime? value) => value != null ? value.Value.ToShortDateString() : string.Empty;

        public override bool IsCriteriaEqual(ColumnDefinitionWithMonth obj)
        {
            // Criteria also differ when the Planstand differs; the static Equals makes null match
            // only null.
            return base.IsCriteriaEqual(obj) && obj is SumColumnDefinition other && Equals(Planstand, other.Planstand);
        }

        private PlanstandDto _planstand;
	}
}
