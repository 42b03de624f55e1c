using System;
using Mathematics;

namespace Chemistry {
	/// <summary>
	/// Class StructureSelector for selecting a single structure from an array of structures.
	/// </summary>
	public abstract class StructureSelector {
		#region Constructors (1)
		protected StructureSelector() { }
		#endregion

		#region Public Methods
		/// <summary>
		/// Selects a structure from an array of structures.
		/// </summary>
		/// <param name="structures">An array of structures to selec results from.</param>
		/// <returns>The selected structure.</returns>
		public abstract StructureInfo SelectStructure(StructureInfo[] structures);
		#endregion
	}


	/// <summary>
	/// Class UsageDirectedStructureSelector selects a structure using an usage-directed schema.
	/// </summary>
	public class UsageDirectedStructureSelector : StructureSelector {
		#region Public Methods
		public override StructureInfo SelectStructure(StructureInfo[] structures) {
			// Check input of the method
			if (structures == null) throw new ArgumentNullException("structures");

			// Select a structure.
			StructureInfo selectedStructure = null;
			// Starting from int.MaxValue means any entry with a smaller count is taken. On ties
			// the earliest entry wins because the comparison is strict.
			int selectedStructureUsage = int.MaxValue;
			for (int k = 0; k < structures.Length; k++) {
				StructureInfo structureInfo = structures[k];

				// A null element in the array throws here.
				if (structureInfo.Used < selectedStructureUsage) {  // A candidate for a structure to optimize.
					selectedStructureUsage = structureInfo.Used;
					selectedStructure = structureInfo;
				}
			}

			// The result is null for an empty array, and also when every entry has Used equal to
			// int.MaxValue.
			return selectedStructure;
		}
		#endregion
	}
}
