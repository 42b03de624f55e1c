/*
 * Defines combinable flags for classes of compounds. Any is zero, so it means that no class bit is
 * set, and HasFlag(Any) is true for every value.
 */
using System;

namespace Chemistry.Chemesis {
	[Flags]
	public enum CompoundClass : long {
		Any                 = 0x0000000000000000,
		Hydrocarbons        = 0x0000000000000001,
		Aromatics           = 0x0000000000000002,
		HeteroAromatics     = 0x0000000000000004,
		AminoAcids          = 0x0000000000000008,
		NucleoBases         = 0x0000000000000010,
		DesoxyNucleosides   = 0x0000000000000020
	}
}
