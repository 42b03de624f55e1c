using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Provides a basis class for atomic, molecular, and system (extensive) calculations.
	/// Derived classes should provide the calculation results in a generic T array. You can provide 
	/// arrays for both x- and y-values of function (vector) results. Last item of array (final x-value)
	/// is the total value for extensive system calculations;
	/// </summary>
	public abstract class ChemicalCalculator<TValue> : IChemicalCalculator<TValue>
	{
		#region Constructors [protected]
		protected ChemicalCalculator()
		{ }
		#endregion // Constructors [protected]

		#region Methods [public]
		public abstract string Name { get; }
		/// <summary>
		/// Returns a fresh instance of the same calculator type.
		/// </summary>
		public abstract IChemicalCalculator<TValue> CreateNew();
		public abstract void Calculate();
		public abstract TValue GetResult();
		public abstract void GetResult(Vector<TValue> x);
		public abstract void GetResult(Vector<TValue> x, Vector<TValue> y);
		/// <summary>
		/// Lists which GetResult overloads a subclass supports; the others throw.
		/// </summary>
		public abstract ResultType[] GetResultTypes();
		#endregion // Methods [public]

		#region Methods [protected]
		protected abstract void Initialize();
		#endregion // Methods [protected]

		#region Properties [public]
		public virtual string ChemicalObjectName
		{
			get { return "Chemical Object"; }
		}

		[System.ComponentModel.Browsable(false)]
		public virtual string LabelX
		{
			get { return "x"; }
		}

		[System.ComponentModel.Browsable(false)]
		public virtual string LabelY
		{
			get { return "y"; }
		}
		#endregion // Properties [public]

		#region Properties [protected]
		[System.ComponentModel.Browsable(false)]
		protected virtual int VectorDimension
		{
			// Zero by default; subclasses with vector results override it so EnsureVectorDimension
			// sizes vectors correctly.
			get { return 0; }
		}
		#endregion // Properties [protected]

		#region Utility methods
		protected void EnsureVectorDimension(Vector<TValue> vector)
        {
            if (vector == null)
                throw new System.ArgumentNullException("vector");

            // Adjusts the vector to VectorDimension; callers pass their own result vectors through
            // here before writing into them.
            Vector<TValue>.EnsureVectorDimension(vector, VectorDimension);
        }
		#endregion // Utility methods
	} // class ChemicalCalculator
} // namespace Chemistry
