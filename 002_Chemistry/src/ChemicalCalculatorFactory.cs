namespace Chemistry
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Creates molecular calculators by name from registered prototypes.
	/// </summary>
	public class ChemicalCalculatorFactory
	{
		/// <summary>
		/// Created on first access to Instance.
		/// </summary>
		private static ChemicalCalculatorFactory instance = null;

		/// <summary>
		/// Kept in registration order, one prototype per calculator name.
		/// </summary>
		private List<MolecularCalculator<double>> prototypes = new List<MolecularCalculator<double>>();

		private ChemicalCalculatorFactory()
		{
		}

		/// <summary>
		/// Returns the singleton instance of the factory.
		/// </summary>
		public static ChemicalCalculatorFactory Instance
		{
			get
			{
				if (instance == null)
					instance = new ChemicalCalculatorFactory();

				return instance;
			}
		}

		/// <summary>
		/// The number of registered calculators.
		/// </summary>
		public int CountMolecularCalculators
		{
			get { return prototypes.Count; }
		}

		/// <summary>
		/// Registers a prototype calculator under its name.
		/// </summary>
		/// <exception cref="ArgumentException">A calculator of the same name is already registered.</exception>
		public void Register(MolecularCalculator<double> molecularCalculator)
		{
			if (molecularCalculator == null)
				throw new ArgumentNullException("molecularCalculator");

			if (FindPrototype(molecularCalculator.Name) != null)
				throw new ArgumentException("A molecular calculator of the specified name is already registered: " +
					molecularCalculator.Name, "molecularCalculator");

			prototypes.Add(molecularCalculator);
		}

		public string GetMolecularCalculatorName(int index)
		{
			return prototypes[index].Name;
		}

		/// <summary>
		/// Creates a new calculator of the kind registered under the specified name.
		/// </summary>
		/// <exception cref="ArgumentException">No calculator is registered under the name.</exception>
		public MolecularCalculator<double> CreateMolecularCalculator(string name)
		{
			MolecularCalculator<double> prototype = FindPrototype(name);

			if (prototype == null)
				throw new ArgumentException("No molecular calculator is registered under the specified name: " + name, "name");

			return prototype.CreateNew() as MolecularCalculator<double>;
		}

		private MolecularCalculator<double> FindPrototype(string name)
		{
			for (int i = 0; i < prototypes.Count; i++)
			{
				if (string.Compare(prototypes[i].Name, name) == 0)
					return prototypes[i];
			}

			return null;
		}
	}
}
