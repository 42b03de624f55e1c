using System;

namespace Base
{
	/// <summary>
	///	Supports convenient handling of data blocks. Provides block size constants. 
	/// </summary>
	public static class ByteBlock
	{
		/// <summary>
		/// Gets the size constant for bytes.
		/// </summary>
		public static long Byte { get { return 1; } }

		/// <summary>
		/// Gets the size constant for kilo bytes.
		/// </summary>
		public static long Kilo { get { return 1024; } }

		/// <summary>
		/// Gets the size constant for mega bytes.
		/// </summary>
		public static long Mega { get { return 1024 * 1024; } }
	}
}
