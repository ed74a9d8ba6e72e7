/*
 * Bit flags that combine, so Name | Ort gives 18.
 */
using System;

namespace Telrovik.Finance.Common
{
	[Flags]
	public enum KreditorSearchField
	{
		None = 0,
		IdentNr = 1,
		Name = 2,
		Straße = 4,
		PLZ = 8,
		Ort = 16,
		Land = 32
	}
}
