using System;

namespace Base
{
	/// <summary>
	/// Thrown when an object is added to a container that already holds it.
	/// </summary>
	public class DuplicateObjectException : ArgumentException
	{
		public DuplicateObjectException(string message, string paramName) : base(message, paramName)
		{
		}
	}
}
