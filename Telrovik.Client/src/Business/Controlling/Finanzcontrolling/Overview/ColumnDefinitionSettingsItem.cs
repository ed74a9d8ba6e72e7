/*
 * Persisted settings of a booking column: basis type, optional month period and optional Planstand
 * id on top of the base fields. Equals requires this type and equal base fields, then compares the
 * added values, using MonthPeriod's own equality and nullable comparison for the id. GetHashCode
 * mixes the same values, so equal items hash equally.
 */
using System;
using System.Collections.Generic;
using static Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
	public class ColumnDefinitionSettingsItem : ColumnDefinitionSettingsBaseItem
	{
		public BasisType BasisType { get; set; }
		public MonthPeriod MonthPeriod { get; set; }
		public int? PlanstandId { get; set; }

		public override bool Equals(object obj) => obj is ColumnDefinitionSettingsItem other 
		                                           && base.Equals(obj) 
		                                           && BasisType == other.BasisType 
		                                           && EqualityComparer<MonthPeriod>.Default.Equals(MonthPeriod, other.MonthPeriod) 
		                                           && EqualityComparer<int?>.Default.Equals(PlanstandId, other.PlanstandId);

		public override int GetHashCode() => (((unchecked(-1468592259 * -1521134295) + base.GetHashCode()) * -1521134295 + BasisType.GetHashCode()) * -1521134295 + 
		                                       EqualityComparer<MonthPeriod>.Default.GetHashCode(MonthPeriod)) * -1521134295 + 
		                                     EqualityComparer<int?>.Default.GetHashCode(PlanstandId);
	}
}
