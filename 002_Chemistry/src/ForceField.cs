namespace Chemistry
{
	using System;
	using Space3D;

	/// <summary>
	/// Represents the template implementation of a force field in computational chemistry. A force field is an empirical
	/// method that can be used to consider interatomic forces of a given molecular system by describing energy
	/// contributions in the form of analytical functions. The general energy function is presented as the summarized
	/// sum of the energy terms. A force field is expected to duplicate the energy profile of a molecular system, both
	/// conformationally and energetically.
	/// </summary>
	public abstract class ForceField
	{
		/// <summary>
		/// The numeric values are used as indices into the arrays of GetEnabledEnergyTerms and
		/// EnableEnergyTerms, so they must stay 0 to 6.
		/// </summary>
		public enum EnergyType
		{
			BondStretch = 0,

			AngleBend = 1,

			Torsional = 2,

			VanDerWaals = 3,

			ElectroStatic = 4,

			HBond = 5,

			Solvation = 6
		}

		public abstract void Initialize();

		public abstract void PrepareLigandTargetCalculations(Vector3D gridCenter, double gridRange, double gridDelta);

		public abstract void CalcMechanicsParameters();

		public abstract string Name { get; }

		public abstract string VersionName { get; }

		public abstract double CalcEnergy();

		public abstract double CalcInterMolecularEnergy();

		public abstract double CalcLigandTargetEnergy();

		public abstract double CalcLigandEnergy();

		public abstract void CalcForces();

		public abstract double CalcSinglePoint();

		public abstract double CalcRmsGradient();

		internal abstract AtomVector MovableAtoms { get; }

		internal abstract MolecularSystem MolecularSystem { get; }

		internal abstract void UpdateMolecularSystem();

		public abstract void Enable(EnergyType energyType, bool enabled);

		public abstract bool IsEnabled(EnergyType energyType);

		internal abstract IForceFieldParamProvider ForceFieldParamProvider { get; }

		/// <summary>
		/// Any unlisted value gives an empty string rather than an exception.
		/// </summary>
		public static string EnergyTypeToString(EnergyType energyType)
		{
			switch (energyType)
			{
			case EnergyType.BondStretch:
				return "Stretch Energy";

			case EnergyType.AngleBend:
				return "Bend Energy";

			case EnergyType.Torsional:
				return "Torsional Energy";

			case EnergyType.VanDerWaals:
				return "Van der Waals Energy";

			case EnergyType.ElectroStatic:
				return "Electrostatic Energy";

			case EnergyType.HBond:
				return "H-Bond Energy";

			case EnergyType.Solvation:
				return "Solvation Energy";

			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// The three bonded terms and unlisted values return false; the four nonbonded terms return
		/// true.
		/// </summary>
		public static bool IsNonBondedEnergyType(EnergyType energyType)
		{
			switch (energyType)
			{
			case EnergyType.BondStretch:
				return false;

			case EnergyType.AngleBend:
				return false;

			case EnergyType.Torsional:
				return false;

			case EnergyType.VanDerWaals:
				return true;

			case EnergyType.ElectroStatic:
				return true;

			case EnergyType.HBond:
				return true;

			case EnergyType.Solvation:
				return true;

			default:
				return false;
			}
		}

		protected ForceField() { }

		/// <summary>
		/// Indicates whether a force field or other computational method calculates the bond stretch energy or not.
		/// </summary>
		[System.ComponentModel.Description("Indicates whether to calculate the bond stretching energy.")]
		[System.ComponentModel.Category("Energy terms")]
		public bool BondStretchEnergy
		{
			get { return IsEnabled(EnergyType.BondStretch); }
			set { Enable(EnergyType.BondStretch, value); }
		}

		/// <summary>
		/// Indicates whether a force field or other computational method calculates the angle bend energy or not.
		/// </summary>
		[System.ComponentModel.Description("Indicates whether to calculate the angle bending energy.")]
		[System.ComponentModel.Category("Energy terms")]
		public bool AngleBendEnergy
		{
			get { return IsEnabled(EnergyType.AngleBend); }
			set { Enable(EnergyType.AngleBend, value); }
		}

		/// <summary>
		/// Indicates whether a force field or other computational method calculates the torsional energy or not.
		/// </summary>
		[System.ComponentModel.Description("Indicates whether to calculate the torsional energy.")]
		[System.ComponentModel.Category("Energy terms")]
		public bool TorsionalEnergy
		{
			get { return IsEnabled(EnergyType.Torsional); }
			set { Enable(EnergyType.Torsional, value); }
		}

		/// <summary>
		/// Indicates whether a force field or other computational method calculates the van der Waals (dispersion)
		/// energy or not.
		/// </summary>
		[System.ComponentModel.Description("Indicates whether to calculate the Van der Waals energy.")]
		[System.ComponentModel.Category("Energy terms")]
		public bool VanDerWaalsEnergy
		{
			get { return IsEnabled(EnergyType.VanDerWaals); }
			set { Enable(EnergyType.VanDerWaals, value); }
		}

		/// <summary>
		/// Indicates whether a force field or other computational method calculates the electrostatic (Coulomb) energy
		/// or not.
		/// </summary>
		[System.ComponentModel.Description("Indicates whether to calculate the electrostatic energy.")]
		[System.ComponentModel.Category("Energy terms")]
		public bool ElectroStaticEnergy
		{
			get { return IsEnabled(EnergyType.ElectroStatic); }
			set { Enable(EnergyType.ElectroStatic, value); }
		}

		/// <summary>
		/// Indicates whether a force field or other computational method calculates the hydrogen bond energy or not.
		/// </summary>
		[System.ComponentModel.Description("Indicates whether to calculate the H-bond energy.")]
		[System.ComponentModel.Category("Energy terms")]
		public bool HBondEnergy
		{
			get { return IsEnabled(EnergyType.HBond); }
			set { Enable(EnergyType.HBond, value); }
		}

		/// <summary>
		/// Indicates whether a force field or other computational method calculates the solvation energy or not.
		/// </summary>
		[System.ComponentModel.Description("Indicates whether to calculate the solvation energy.")]
		[System.ComponentModel.Category("Energy terms")]
		public bool SolvationEnergy
		{
			get { return IsEnabled(EnergyType.Solvation); }
			set { Enable(EnergyType.Solvation, value); }
		}

		public bool[] GetEnabledEnergyTerms()
		{
			// Index i holds the flag for the energy type whose value is i; the length 7 must match
			// the number of enum members.
			bool[] enabled = new bool[7];
			enabled[0] = IsEnabled(EnergyType.BondStretch);
			enabled[1] = IsEnabled(EnergyType.AngleBend);
			enabled[2] = IsEnabled(EnergyType.Torsional);
			enabled[3] = IsEnabled(EnergyType.VanDerWaals);
			enabled[4] = IsEnabled(EnergyType.ElectroStatic);
			enabled[5] = IsEnabled(EnergyType.HBond);
			enabled[6] = IsEnabled(EnergyType.Solvation);
			return enabled;
		}

		/// <summary>
		/// The array must have at least 7 elements or this throws IndexOutOfRangeException; the
		/// terms before the failing index are already changed by then. Extra elements are ignored.
		/// </summary>
		public void EnableEnergyTerms(bool[] enabled)
		{
			if (enabled == null)
				throw new ArgumentNullException("enabled");

			Enable(EnergyType.BondStretch, enabled[0]);
			Enable(EnergyType.AngleBend, enabled[1]);
			Enable(EnergyType.Torsional, enabled[2]);
			Enable(EnergyType.VanDerWaals, enabled[3]);
			Enable(EnergyType.ElectroStatic, enabled[4]);
			Enable(EnergyType.HBond, enabled[5]);
			Enable(EnergyType.Solvation, enabled[6]);
		}

		/// <summary>
		/// Turns all seven terms on or off together by going through Enable, so a derived class
		/// sees seven separate calls.
		/// </summary>
		public void EnableEnergyTerms(bool enabled)
		{
			Enable(EnergyType.BondStretch, enabled);
			Enable(EnergyType.AngleBend, enabled);
			Enable(EnergyType.Torsional, enabled);
			Enable(EnergyType.VanDerWaals, enabled);
			Enable(EnergyType.ElectroStatic, enabled);
			Enable(EnergyType.HBond, enabled);
			Enable(EnergyType.Solvation, enabled);
		}

	}

}
