namespace Chemistry
{
	using System;
	using System.IO;

	using Space3D;

	/// <summary>
	/// Initializes data libraries and all necessary engines.
	/// </summary>
	public static class ChemistryKernel
	{
		/// <summary>
		/// Reads all data needed for Chemistry kernel and initializes all engines.
		/// </summary>
		public static void Initialize()
		{
			// Runs the loading only once; later calls do nothing. The flag is set only after every
			// step succeeds, so an exception leaves it false and the next call repeats the whole
			// sequence, registering the calculators again.
			if (!initialized)
			{
				// The data folder is shipped beside this assembly (its original location, also when
				// the assembly runs from a shadow copy).
				programDataDirectory = Path.Combine(
					Path.GetDirectoryName(new Uri(typeof(ChemistryKernel).Assembly.CodeBase).LocalPath), "Data");

				// The force-field directory is assigned before the data files are read, and all
				// paths are under the data folder.
				Amber.AmberDirectory = Path.Combine(
					programDataDirectory, "ChemistryKernel\\ForceFields\\Amber");

				ChemicalData.Load(Path.Combine(programDataDirectory, "ChemistryKernel\\ChemicalData"));
				AminoAcid.LoadAminoAcidTemplates(Path.Combine(programDataDirectory, "ChemistryKernel\\Templates\\AminoAcids"));

				// Registering the calculators
				ChemicalCalculatorFactory.Instance.Register(new VanDerWaalsVolumeCalculatorVABC());
				// The same factory instance receives every calculator; these registrations run
				// only once because of the flag above.
				ChemicalCalculatorFactory.Instance.Register(new VanDerWaalsVolumeCalculatorSAC());
				ChemicalCalculatorFactory.Instance.Register(new SigmaChargeCalculator());
				ChemicalCalculatorFactory.Instance.Register(new ArdfDescriptor());
				ChemicalCalculatorFactory.Instance.Register(new UsrShapeDescriptor());

				initialized = true;
			}
		}

		private static string programDataDirectory = string.Empty;

		private static bool initialized = false;

	}

}
