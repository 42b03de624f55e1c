using System;

namespace Base
{
	/// <summary>
	/// Thrown when an operation cannot be completed; Source names the method that gave up.
	/// </summary>
	public class OperationFailedException : Exception
	{
		public OperationFailedException(string message) : base(message)
		{
		}

		public OperationFailedException(string message, string source) : base(message)
		{
			this.Source = source;
		}
	}
}
