using System;
using Base;
using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Version of the Amberforcefield.
	/// </summary>
	public enum AmberVersion {
		/// <summary>
		/// Version 94
		/// </summary>
		Amber94,
		/// <summary>
		/// Version 96
		/// </summary>
		Amber96,
		/// <summary>
		/// Version 99
		/// </summary>
		Amber99,
		/// <summary>
		/// Version 99 with 18-Crown-6 parameters.
		/// </summary>
		Amber18Crown6
	}
}
