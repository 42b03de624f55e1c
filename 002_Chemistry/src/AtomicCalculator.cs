using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Base class of calculations that obtain results as a value of type T for a single atom.
	/// Synonym of 'atomic calculation' is 'atomic structure calculation'. For example 'atomic
	/// structure charge calculation' yields the valence electron charges for all atoms of a 
	/// chemical system.
	/// </summary>
	public abstract class AtomicCalculator<TValue> : ChemicalCalculator<TValue>
	{
		#region Constructors [protected]
		/// <summary>
		/// Subclasses must implement Initialize so that it works from the Atom property.
		/// </summary>
		protected AtomicCalculator()
		{ }
		#endregion // Constructors [protected]

		#region Properties [public]
		[System.ComponentModel.Browsable(false)]
		public Atom Atom
		{
			get { return atom; }
			set
			{
				if (value == null)
					throw new System.ArgumentNullException("Atom");

				atom = value;

				// Every assignment reinitialises, even when the same atom is assigned again.
				Initialize();
			}
		}
		#endregion // Properties [public]

		#region Methods [public]

		/// <summary>
		/// Overwrite this method for T = value types only
		/// </summary>
		public override TValue GetResult()
		{
			// Subclasses override only the result shapes they actually produce.
			throw new System.NotImplementedException("AtomicCalculator.GetResult: This atomic calculator cannot provide results as a scalar");
		}

		/// <summary>
		/// Overwrite this methods for T = vector<value types> only
		/// </summary>
		public override void GetResult(Vector<TValue> x, Vector<TValue> y)
		{
			throw new System.NotImplementedException("AtomicCalculator.GetResult: This atomic calculator cannot provide results as a function");
		}

		/// <summary>
		/// Overwrite this methods for T = Vector
		/// </summary>
		public override void GetResult(Vector<TValue> x)
		{
			throw new System.NotImplementedException("AtomicCalculator.GetResult: This atomic calculator cannot provide results as a vector");
		}

		#endregion // Methods [public]

		#region Fields
		private Atom atom = null;
		#endregion // Fields
	} // class AtomicCalculator
} // namespace Chemistry
