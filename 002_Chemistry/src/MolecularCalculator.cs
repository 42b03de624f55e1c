using System;

namespace Chemistry
{
	/// <summary>
	/// Synonym of 'molecular calculation' is 'molecular structure calculation'.
	/// In a molecular calculation, the value of the result is designated as 
	/// (last) index I of an array property which contains item values D[i],
	/// where the i-index refers to a certain substance. For example, the i-indices
	/// of a Molecule refer to the constituting Atoms.
	/// </summary>
	public abstract class MolecularCalculator<TValue> : ChemicalCalculator<TValue>
	{
        /// <summary>
        /// Occurs when something of calculation or results have changed.
        /// </summary>
        public event EventHandler PropertyChanged;

        /// <summary>
        /// Invoke this method to raise the PropertyChanged event
        /// </summary>
        protected void OnPropertyChanged()
        {
            // Raised when settings change, not when Calculate completes.
            if (PropertyChanged != null)
                PropertyChanged(this, EventArgs.Empty);
        }

		#region Constructors [protected]
		protected MolecularCalculator()
		{ }
		#endregion // Constructors [protected]

		#region Properties [public]
		[System.ComponentModel.Browsable(false)]
		public override string ChemicalObjectName
		{
			get { return molecularSystem == null ? base.ChemicalObjectName : molecularSystem.Name; }
		}

		[System.ComponentModel.Browsable(false)]
		public IMolecularSystem MolecularSystem
		{
			get	{ return molecularSystem; }
			set
			{
				if (value == null)
					throw new System.ArgumentNullException("MolecularSystem");

				molecularSystem = value;

				// Reinitialises on every assignment; subclasses build their atom caches here, so a
				// system edited in place needs reassigning.
				Initialize();
			}
		}
		#endregion // Properties [public]

		#region Methods [public]
		/// <summary>
		/// Overwrite this method for T = only (primitive) value types
		/// </summary>
		public override TValue GetResult()
		{
			throw new System.NotImplementedException("MolecularCalculator.GetResult: This molecular calculator cannot provide results as a scalar");
		}

		/// <summary>
		/// Overwrite this methods for T = vector<value types> only
		/// </summary>
		public override void GetResult(Mathematics.Vector<TValue> x)
		{
			throw new System.NotImplementedException("MolecularCalculator.GetResult: This molecular calculator cannot provide results as a vector");
		}

		/// <summary>
		/// Overwrite this methods for T = vector<value types> only
		/// </summary>
		public override void GetResult(Mathematics.Vector<TValue> x, Mathematics.Vector<TValue> y)
		{
			throw new System.NotImplementedException("MolecularCalculator.GetResult: This molecular calculator cannot provide results as a function");
		}
		#endregion // Methods [public]

		#region Fields
		private IMolecularSystem molecularSystem = null;
		#endregion // Fields
	} // class MolecularCalculator
} // namespace Chemistry
