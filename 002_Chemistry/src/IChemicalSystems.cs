/*
 * Declares the interfaces used to read molecular systems, look up force-field parameters, run
 * molecular mechanics, and walk through sequences of molecules or topological torsion descriptors.
 * IMolecularSystem gives indexed access to atoms, bonds and molecules, flat Cartesian coordinate
 * arrays, and torsion values. IMolecularMechanics works on a MolecularModel and uses the same
 * double-array coordinate form.
 */
using System;
using System.Collections.Generic;
using Space3D;
using Mathematics;

namespace Chemistry {
	public interface IChemicalDistanceCalculator {
		double  Distance     { get; }
		bool    IsNormalized { get; }
	}

	/// <summary>
	/// Each lookup maps one structural element to its parameters. Torsions return a list because
	/// one torsion may match several entries, while the other elements each return a single
	/// parameter object.
	/// </summary>
	public interface IForceFieldParamProvider {
		BondStretchParam   FindBondStretchParam(Bond bond);
		AngleBendParam     FindAngleBendParam(BondAngle bondAngle);
		IList<TorsionalParam> FindTorsionalParams(BondTorsion bondTorsion);
		VanDerWaalsParam   FindVanDerWaalsParam(Atom atom);
	}

	/// <summary>
	/// Begin and End both take a multiple flag, DoOptimization reports a bool result, and Perform
	/// runs one chosen MolecularMechanicsCalculation kind.
	/// </summary>
	public interface IMolecularMechanics {
		MolecularModel MolecularModel { get; }
		void    BeginOptimization(bool multiple);
		void    CancelOptimization();
		bool    DoOptimization();
		void    EndOptimization(bool multiple);
		double  CalcSinglePoint();
		double  CalcEnergy();
		double  CalcRmsGradient();
		void    Perform(MolecularMechanicsCalculation calculation);
		double[] GetCartesianCoordinates();
		void SetCartesianCoordinates(double[] xyz);
	}

	public interface IMolecularSystem {	// = space = Suroundings + Solutes
		int CountAtoms { get; }
		Atom GetAtom(int index);
		Atom[] GetAtoms();
		Atom[] GetAtomsExcept(PeriodicTable.Element element);
		int CountBonds { get; }
		Bond GetBond(int index);
		string Name { get; set; }
		int CountMolecules { get; }
		Molecule this[int index] { get; }
		Molecule GetMolecule(int index);
		Vector3D Center { get; }
		double[] GetCartesianCoordinates();
		void SetCartesianCoordinates(double[] xyz);
		void SetCenter(Vector3D position);
		int CountDeterministicBondTorsions { get; }
		/// <summary>
		/// The caller supplies the vector and the method fills it. The flag limits the values to
		/// deterministic torsions, and the bool return reports the outcome.
		/// </summary>
		bool GetBondTorsionValues(Vector<double> values, bool deterministicsOnly);
	}

	public enum AtomLabel {
		None,
		Symbol,
		Number,
		Charge,
		Mass,
		Hybridization,
		Type,
		HydrogenAcceptorDonor,
		ResidueIndex,
		Pivot,
		Stationary,
		Name,
		FormalCharge
	}

	/// <summary>
	/// Like IMoleculeEnumerator, this follows an Open, MoveNext/Current, Reset and Close cycle, and
	/// it also exposes a Smiles string.
	/// </summary>
	public interface ITotoDescriptorEnumerator {
		TopologicalTorsionDescriptor Current { get; }
		string Smiles { get; }
		void Close();
		bool MoveNext();
		void Open();
		void Reset();
	}

	/// <summary>
	/// Progress reports, as a double, how far the molecule enumeration has advanced.
	/// </summary>
	public interface IMoleculeEnumerator {
		Molecule Current { get; }
		double Progress { get; }
		void Close();
		bool MoveNext();
		void Open();
		void Reset();
	}
}
