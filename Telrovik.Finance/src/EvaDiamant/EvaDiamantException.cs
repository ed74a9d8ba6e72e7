using System;

namespace Telrovik.Finance.EvaDiamant
{
	/// <summary>
	/// An error reported by EVA-Diamant, with the service's error number where it gave one.
	/// </summary>
	public class EvaDiamantException : Exception
	{
		public int? Number { get; }

		public EvaDiamantException(string message, Exception innerException)
			: base(message, innerException)
		{ }

		public EvaDiamantException(string message, int? number, Exception innerException)
			: base(message, innerException)
		{
			Number = number;
		}
	}
}
