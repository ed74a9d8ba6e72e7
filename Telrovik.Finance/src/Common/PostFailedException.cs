using System;

namespace Telrovik.Finance.Common
{
	/// <summary>
	/// An invoice could not be posted to the accounting system; the cause is the inner exception.
	/// </summary>
	public class PostFailedException : Exception
	{
		public PostFailedException(Exception innerException)
			: base("Die Rechnung konnte nicht an die FiBu übermittelt werden: " + innerException.Message, innerException)
		{ }
	}
}
