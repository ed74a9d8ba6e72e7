/*
 * Exception raised when the server's archive configuration is not of the Windream type, with the
 * received type's name in the message.
 */
using System;

namespace Telrovik.Agents.WindreamRechnungAgent
{
	[Serializable()]
	sealed class ConfigurationTypeMismatchException : ArgumentOutOfRangeException
	{
		public ConfigurationTypeMismatchException(Type receivedType) :
			base("Der Server ist nicht für ein Windream-Archiv konfiguriert (die Archivkonfiguration auf dem Server ist vom Typ " + receivedType.Name + ").", (Exception)null)
		{
		}
	}
}
