using Telrovik.Finance.Common;
using System.Collections.Generic;

namespace Telrovik.Finance.EvaDiamant
{
	/// <summary>
	/// Login data for EVA-Diamant; equality compares every property.
	/// </summary>
	public class EvaDiamantConfiguration : FiBuConfiguration
	{
		/// <summary>
		/// Customer number; it also prefixes the user name at login.
		/// </summary>
		public int KNr { get; set; }
		public string User { get; set; }
		public string Password { get; set; }
		public string Mandant { get; set; }

		public override bool Equals(object obj)
		{
			return obj is EvaDiamantConfiguration configuration &&
				   KNr == configuration.KNr &&
				   User == configuration.User &&
				   Password == configuration.Password &&
				   Mandant == configuration.Mandant;
		}

		public override int GetHashCode()
		{
			var hashCode = -1370735925;
			hashCode = hashCode * -1521134295 + KNr.GetHashCode();
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(User);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Password);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Mandant);
			return hashCode;
		}
	}
}
