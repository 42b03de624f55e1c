/*
 * Holds one entry of a bond table: two elements, a bond type, the data source, energies, a length
 * and a usage counter. IsDefinedFor matches a query with the elements in either order, but the
 * bond type must match exactly.
 */
using static Chemistry.PeriodicTable;

namespace Chemistry.Chemesis
{
	/// <summary>
	/// This class represents information on a single bond between two
	/// elements of a given bond type, e.g. C=N.
	/// </summary>
	public class BondInfo
	{
		private Element        elementA             = Element.Unknown;
		private Element        elementB             = Element.Unknown;
		private BondType       bondType             = BondType.None;
		private BondDataSource bondDataSource       = BondDataSource.Thermodynamics;
		private double         energy               = 0.0;
		private double         energy2eBond         = 0.0;
		private double         energy2eBondRelative = 0.0;
		/// <summary>
		/// Defaults to 1.0, not 0, for entries built without energy and length data.
		/// </summary>
		private double         length               = 1.0;
		private int            frequency            = 0;

		#region Ctors

		/// <summary>
		/// Leaves energy, both per-bond energies and frequency at 0 and length at 1.0; only the
		/// setters can fill in Energy2eBond and Energy2eBondRelative afterwards.
		/// </summary>
		public BondInfo(Element elementA, Element elementB, BondType bondType, BondDataSource bondDataSource)
		{
			this.elementA       = elementA;
			this.elementB       = elementB;
			this.bondType       = bondType;
			this.bondDataSource = bondDataSource;
		}

		/// <summary>
		/// Always records Thermodynamics as the source, and derives Energy2eBond by dividing the
		/// total energy by the integer value of the bond type.
		/// </summary>
		public BondInfo(Element elementA, Element elementB, BondType bondType, double energy, double length)
		{
			this.elementA       = elementA;
			this.elementB       = elementB;
			this.bondType       = bondType;
			this.bondDataSource = BondDataSource.Thermodynamics;
			this.energy         = energy;
			this.length         = length;

			//  The energy per 2-electron bond...
			this.energy2eBond   = this.energy / (int) this.bondType;
		}

		#endregion

		public BondDataSource BondDataSource { get { return bondDataSource; } }
		public BondType       BondType       { get { return bondType;       } }
		public Element        ElementA       { get { return elementA;       } }
		public Element        ElementB       { get { return elementB;       } }

		public string Symbol
		{
			get { return Bond.GetSymbol(elementA, elementB, bondType); }
		}

		public double Energy { get { return energy; } }

		public double Energy2eBond
		{
			get { return energy2eBond; }
			set { energy2eBond = value; }
		}

		public double Energy2eBondRelative
		{
			get { return energy2eBondRelative; }
			set { energy2eBondRelative = value; }
		}

		public double Length    { get { return length;    } }
		public int    Frequency { get { return frequency; } }

		public void IncrementFrequency()
		{
			frequency++;
		}

		/// <summary>
		/// An entry for C and N also answers a query for N and C; a different bond type never
		/// matches.
		/// </summary>
		public bool IsDefinedFor(Element elementA, Element elementB, BondType bondType)
		{
			return (((this.elementA == elementA) && (this.elementB == elementB)) ||
					((this.elementA == elementB) && (this.elementB == elementA))) &&
				   (this.bondType == bondType);
		}
	}
}
