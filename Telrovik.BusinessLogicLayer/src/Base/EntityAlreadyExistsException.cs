/*
 * Serializable exception that passes its caller's message straight to the base Exception.
 */
using System;

namespace Telrovik.BusinessLogicLayer.Base
{
	[Serializable]
	public class EntityAlreadyExistsException : Exception
	{
		public EntityAlreadyExistsException(string message) : base(message)
		{
		}
	}
}
