/*
 * Describes a path of four bonded atoms A-B-C-D by each atom's element code, pi electron count and
 * branch count, and packs these into two 32-bit keys, one for each reading direction. Calculate
 * fills the descriptors and both keys. IsEqual compares keys so that a path matches its own
 * reverse, and Save and Load persist only the multiplicity and the two keys. Calculate sets the
 * multiplicity to one; otherwise it changes only through its property or Load.
 */
#region Using directives
using System;
using System.IO;
using static Chemistry.PeriodicTable;
#endregion

namespace Chemistry
{
	#region TopologicalTorsion
	/// <summary>
	/// This class implements the utilities for fast structural comparison and file storage
	/// encoding of atomic topological torsion descriptions.
	/// </summary>
	public class TopologicalTorsion
	{
		#region Fields
		/// <summary>
		/// Element codes from GetBitMask, 0 to 11, one per path atom in the order A to D.
		/// </summary>
		private int[] atomType = new int[4];
		private int[] piElectrons = new int[4];
		/// <summary>
		/// Non-hydrogen neighbours beyond those on the path: end atoms subtract one and inner atoms
		/// subtract two.
		/// </summary>
		private int[] branches = new int[4];
		private int multiplicity = 0;
		/// <summary>
		/// Index 0 packs the path read from A to D, and index 1 the same fields read from D to A.
		/// </summary>
		private int[] hashIndex = new int[2];
		#endregion
		
		#region Instance constructors
		public TopologicalTorsion()
		{
		}
		#endregion

		#region Instance properties
		public int HashIndex
		{
			get { return this.hashIndex[0]; }
		}
		public int HashIndexReverse
		{
			get { return this.hashIndex[1]; }
		}
		public int Multiplicity
		{
			get { return this.multiplicity; }
			set
			{
				// Zero is accepted; only negative values are rejected.
				if (value < 0) throw new ArgumentOutOfRangeException("Multiplicity", "The multiplicity must satisfy condition: m ≥ 0");
				this.multiplicity = value;
			}
		}
		#endregion
		
		#region Instance methods
		public void Calculate(Atom atomA, Atom atomB, Atom atomC, Atom atomD)
		{
			if (atomA == null) throw new ArgumentNullException("atomA");
			if (atomB == null) throw new ArgumentNullException("atomB");
			if (atomC == null) throw new ArgumentNullException("atomC");
			if (atomD == null) throw new ArgumentNullException("atomD");
			// 1. Determine atomic type bit masks
			this.atomType[0] = TopologicalTorsion.GetBitMask(atomA.Element);
			this.atomType[1] = TopologicalTorsion.GetBitMask(atomB.Element);
			this.atomType[2] = TopologicalTorsion.GetBitMask(atomC.Element);
			this.atomType[3] = TopologicalTorsion.GetBitMask(atomD.Element);
			// 2. Determine pi electron counts
			this.piElectrons[0] = atomA.CountPiElectrons;
			this.piElectrons[1] = atomB.CountPiElectrons;
			this.piElectrons[2] = atomC.CountPiElectrons;
			this.piElectrons[3] = atomD.CountPiElectrons;
			// 3. Determine branch counts
			this.branches[0] = atomA.CountConnectedNonHydrogens - 1;
			this.branches[1] = atomB.CountConnectedNonHydrogens - 2;
			this.branches[2] = atomC.CountConnectedNonHydrogens - 2;
			this.branches[3] = atomD.CountConnectedNonHydrogens - 1;
			// 4. Calculate hashed bit indexes
			this.hashIndex[0] = this.atomType[0];
			this.hashIndex[0] |= this.atomType[1] << 4;
			this.hashIndex[0] |= this.atomType[2] << 8;
			this.hashIndex[0] |= this.atomType[3] << 12;
			this.hashIndex[0] |= this.piElectrons[0] << 16;
			this.hashIndex[0] |= this.piElectrons[1] << 18;
			this.hashIndex[0] |= this.piElectrons[2] << 20;
			this.hashIndex[0] |= this.piElectrons[3] << 22;
			this.hashIndex[0] |= this.branches[0] << 24;
			this.hashIndex[0] |= this.branches[1] << 26;
			this.hashIndex[0] |= this.branches[2] << 28;
			this.hashIndex[0] |= this.branches[3] << 30;
			// Same fields with the atom order reversed, so the reverse key of D-C-B-A equals the
			// forward key of A-B-C-D.
			this.hashIndex[1] = this.atomType[3];
			this.hashIndex[1] |= this.atomType[2] << 4;
			this.hashIndex[1] |= this.atomType[1] << 8;
			this.hashIndex[1] |= this.atomType[0] << 12;
			this.hashIndex[1] |= this.piElectrons[3] << 16;
			this.hashIndex[1] |= this.piElectrons[2] << 18;
			this.hashIndex[1] |= this.piElectrons[1] << 20;
			this.hashIndex[1] |= this.piElectrons[0] << 22;
			this.hashIndex[1] |= this.branches[3] << 24;
			this.hashIndex[1] |= this.branches[2] << 26;
			this.hashIndex[1] |= this.branches[1] << 28;
			this.hashIndex[1] |= this.branches[0] << 30;
			// 5. Initialize multiplicity counter
			this.multiplicity = 1;
		}
		public bool IsEqual(TopologicalTorsion toto)
		{
			// Only this torsion's forward key is compared, against both keys of toto. For O-C-C-N
			// against N-C-C-O, 8467 equals the other's reverse key, so the two match.
			if (toto == null) throw new ArgumentNullException("toto");
			if (this.hashIndex[0] == toto.hashIndex[0]) return true;
			return (this.hashIndex[0] == toto.hashIndex[1]);
		}
		#region Private methods
		/// <summary>
		/// Maps the twelve supported elements to codes 0 to 11, which fit the 4-bit type fields;
		/// any other element throws NotImplementedException.
		/// </summary>
		private static int GetBitMask(Element element)
		{
			int result = 0;
			switch (element)
			{
				case Element.B:
					result = 0;
					break;
				case Element.C:
					result = 1;
					break;
				case Element.N:
					result = 2;
					break;
				case Element.O:
					result = 3;
					break;
				case Element.F:
					result = 4;
					break;
				case Element.Si:
					result = 5;
					break;
				case Element.P:
					result = 6;
					break;
				case Element.S:
					result = 7;
					break;
				case Element.Cl:
					result = 8;
					break;
				case Element.Se:
					result = 9;
					break;
				case Element.Br:
					result = 10;
					break;
				case Element.I:
					result = 11;
					break;
				default:
					throw new NotImplementedException("TopologicalTorsion.GetBitMask: No bitmask is available for element: " + element.ToString());
			}
			return result;
		}
		/// <summary>
		/// Inverse of GetBitMask, used for display; codes outside 0 to 11 give Element.Unknown.
		/// </summary>
		private static Element GetElement(int bitMask)
		{
			Element result = Element.Unknown;
			switch (bitMask)
			{
				case 0:
					result = Element.B;
					break;
				case 1:
					result = Element.C;
					break;
				case 2:
					result = Element.N;
					break;
				case 3:
					result = Element.O;
					break;
				case 4:
					result = Element.F;
					break;
				case 5:
					result = Element.Si;
					break;
				case 6:
					result = Element.P;
					break;
				case 7:
					result = Element.S;
					break;
				case 8:
					result = Element.Cl;
					break;
				case 9:
					result = Element.Se;
					break;
				case 10:
					result = Element.Br;
					break;
				case 11:
					result = Element.I;
					break;
			}
			return result;
		}
		#endregion
		#region I/O methods
		/// <summary>
		/// Reads the three integers in the order Save writes them. The per-atom arrays are not
		/// restored, so ToString after Load shows their previous contents.
		/// </summary>
		public void Load(BinaryReader stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			this.multiplicity = stream.ReadInt32();
			this.hashIndex[0] = stream.ReadInt32();
			this.hashIndex[1] = stream.ReadInt32();
		}
		public void Save(BinaryWriter stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			stream.Write(multiplicity);
			stream.Write(hashIndex[0]);
			stream.Write(hashIndex[1]);
		}
		#endregion
		#region Debugging methods
		/// <summary>
		/// Shows the element, pi count and branch count of each path atom, taken from the arrays
		/// that Calculate fills.
		/// </summary>
		public override string ToString()
		{
			return "TOTO[" + GetElement(atomType[0]).ToString() + "," + piElectrons[0].ToString() + "," + branches[0].ToString() + "]-[" + GetElement(atomType[1]).ToString() + "," + piElectrons[1].ToString() + "," + branches[1].ToString() + "]-[" + GetElement(atomType[2]).ToString() + "," + piElectrons[2].ToString() + "," + branches[2].ToString() + "]-[" + GetElement(atomType[3]).ToString() + "," + piElectrons[3].ToString() + "," + branches[3].ToString() + "]";
		}
		public void DebugOut(StreamWriter outStream)
		{
			if (outStream == null) throw new ArgumentNullException("outStream");
			outStream.WriteLine(this.ToString() + "\t\tMultiplicity: " + Multiplicity.ToString());
		}
		#endregion
		#endregion
	}
	#endregion
}
