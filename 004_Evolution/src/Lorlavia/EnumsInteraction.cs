/*
 * Enumerations describing an interaction's direction, its outcome and how long it lasts.
 */
using System;

namespace Evolution.Lorlavia
{
	public enum InteractionDirection
	{
		Plus,

		Minus,

		Neutral
	}

	/// <summary>
	/// Results combine bitwise; for example, ChangesA | CreatesC has the value 5.
	/// </summary>
	[Flags]
	public enum InteractionResult
	{
		None = 0,

		ChangesA = 1,

		ChangesB = 2,

		CreatesC = 4
	}

	public enum InteractionType
	{
		Permanent,

		Temporary,

		Conditional
	}
}
