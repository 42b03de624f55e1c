/*
 * Models a chemical bond as a distance coordinate between two distinct atoms that also serves as a
 * graph edge, exposing its atoms as NodeA and NodeB. Besides a bond type and an optional
 * force-field parameter, it carries BondMarkers bit flags that callers set, test and clear. Static
 * GetSymbol methods turn bond types and element pairs into display text, which ToString reuses.
 */
using System;
using Mathematics;

namespace Chemistry
{
	public class Bond : DistanceCoordinate, IEdge
	{
		private BondType bondType = BondType.None;
		private BondStretchParam forceFieldParam = null;
		private BondMarkers bondMarkers = BondMarkers.Null;


		public Bond(Atom atomA, Atom atomB, BondType bondType)
		:
		base(atomA, atomB)
		{
			// Atoms are compared with ==, so only the same atom on both ends is rejected. The base
			// constructor has already run by this point.
			if (atomA == atomB)
				throw new ArgumentException("A chemical bond can only exist between a pair of different atoms A-B: Cyclic (recursive) bonds A@ are not feasible");

			this.bondType = bondType;
		}


		#region Properties

		public BondType BondType
		{
			get { return bondType; }
			set { bondType = value; }
		}

		public INode NodeA
		{
			get { return AtomA; }
		}

		public INode NodeB
		{
			get { return AtomB; }
		}

		public BondStretchParam ForceFieldParam
		{
			get { return forceFieldParam; }
			set { forceFieldParam = value; }
		}

		#endregion // Properties


		#region Methods

		#region [public] Connect methods

		/// <summary>
		/// Delegates entirely to the inherited IsDefinedBy.
		/// </summary>
		public bool Connects(Atom atomA, Atom atomB)
		{
			if (IsDefinedBy(atomA, atomB))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Matches the ids in either order, so (3, 7) and (7, 3) both match a bond between ids 3
		/// and 7.
		/// </summary>
		public bool Connects(int atomIdA, int atomIdB)
		{
			if (AtomA.Id == atomIdA && AtomB.Id == atomIdB)
				return true;
			if (AtomA.Id == atomIdB && AtomB.Id == atomIdA)
				return true;

			return false;
		}

		/// <summary>
		/// Order-independent like the id overload, so a C–O bond also matches (O, C).
		/// </summary>
		public bool Connects(PeriodicTable.Element elementA, PeriodicTable.Element elementB)
		{
			if (AtomA.Element == elementA && AtomB.Element == elementB)
				return true;
			if (AtomA.Element == elementB && AtomB.Element == elementA)
				return true;

			return false;
		}

		#endregion // Methods [public] Connect methods

		#region [public] GetAtomConnectedTo method

		/// <summary>
		/// Returns the atom that is connected to atom 'atom' by this bond
		/// </summary>
		public Atom GetAtomConnectedTo(Atom atom)
		{
			// Returns null rather than throwing when atom is neither end of this bond.
			if (atom == AtomA)
				return AtomB;
			else if (atom == AtomB)
				return AtomA;
			else // atom is not a parameter of this bond
				return null;
		}

		#endregion // Methods GetAtomConnectedTo method

		#region [public] Mark methods

        public BondMarkers BondMarkers
        {
            get { return bondMarkers; }
        }
        
        public bool HasMark(BondMarkers bondMarker)
        {
            // True if any flag in bondMarker is set, so after Mark(X), HasMark(X | Y) is true even
            // though Y was never set.
            return (bondMarkers & bondMarker) != 0;
        }

        public void Mark(BondMarkers bondMarker)
		{
			bondMarkers |= bondMarker;
		}

		public void ResetMarks()
		{
			bondMarkers = BondMarkers.Null;
		}
        
        public void Unmark(BondMarkers bondMarker)
        {
            // Clears only the given bits and leaves every other mark set.
            bondMarkers = bondMarkers & ~bondMarker;
        }

		#endregion // Methods [public] Mark methods

		#region [public] Static GetSymbol methods

		public static string GetSymbol(BondType bondType)
		{
			switch (bondType)
			{
				case BondType.None:
					return " ";
				case BondType.Single:
					return "-";
				case BondType.Double:
					return "=";
				case BondType.Triple:
					return "≡";
				case BondType.Aromatic:
					return "≈";
				case BondType.HBridge:
					return "┄";
				default:
					// Unlisted bond types throw, so ToString also throws for a bond holding such a
					// type.
					throw new NotImplementedException("Bond.GetSymbol: Cannot provide a textual symbol for the specified bond type: " + bondType.ToString());
			}
		}

		public static string GetSymbol(PeriodicTable.Element elementA, PeriodicTable.Element elementB,
			BondType bondType)
		{
			return elementA.ToString() + GetSymbol(bondType) + elementB.ToString();
		}

		#endregion // Methods [public] Static GetSymbol methods

		#region [public] ToString() method

		public override string ToString()
		{
			return "Bond(" + AtomA.ToString() + GetSymbol(this.bondType) + AtomB.ToString() + ")";
		}

		#endregion // Methods [public] ToString() method

		#endregion // Methods
	}
}
