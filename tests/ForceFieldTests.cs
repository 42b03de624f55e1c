/*
 * Checks the molecular mechanics layer on small test structures from TestData: atom typing rules,
 * energy terms and their totals, gradients against finite differences, the energy minimizer, sigma
 * charges, the calculator factory, default parameters, merging and 1-4 scaling. OpenModel loads
 * .pdb and .hin files into one MolecularSystem. OpenTypedModel then assigns force-field types and
 * sigma charges, which the energy tests need first. After moving atoms by hand, the tests call
 * CartesianToInternal before asking for energy again. Private force-field members are reached
 * through Priv.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Chemistry;
using Xunit;
using static Tests.TestData;

namespace Tests
{
	public class ForceFieldTests
	{

		// Reads the files into one system and builds the model, as the workbench does on opening them.
		private static MolecularModel OpenModel(params string[] files)
		{
			ChemistryKernel.Initialize();
			MolecularSystem system = new MolecularSystem();
			foreach (string file in files)
			{
				// The extension picks the reader: ".pdb" uses PdbFile and any other name HinFile.
				// Every file loads into the same system, so with "peptide.pdb", "methanol.hin" the
				// tests expect the peptide at index 0 and methanol at index 1.
				ChemicalFile chemicalFile = file.EndsWith(".pdb") ? (ChemicalFile)new PdbFile(DataPath(file)) : new HinFile(DataPath(file));
				using (chemicalFile)
				{
					chemicalFile.Open(ChemicalObjectStore.OpenMode.Read);
					chemicalFile.Load(system);
				}
			}
			// The model is created only after all files are loaded, so it sees every molecule.
			return new MolecularModel(system);
		}

		// Atom types by the rules (Build > Calculate Atom Types) and sigma charges, as the workbench offers them.
		private static MolecularModel OpenTypedModel(params string[] files)
		{
			MolecularModel model = OpenModel(files);
			// Types are assigned before charges; sigma charges are then computed molecule by
			// molecule.
			model.ForceField.CalcMechanicsParameters();
			for (int i = 0; i < model.MolecularSystem.CountMolecules; i++)
				ChemistryCalculator.CalcPartialCharges(model.MolecularSystem[i], PartialChargeType.Sigma);
			return model;
		}

		private static Atom FindAtom(Molecule molecule, string name)
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
				if (molecule.GetAtom(i).Name == name)
					return molecule.GetAtom(i);
			// Returns the first atom with the name, and throws with the name as message when none
			// has it.
			throw new ArgumentException(name);
		}

		private static Atom FindAtom(Peptide peptide, int residue, string name)
		{
			// Residue index counts from 0 within the peptide.
			return peptide[residue].FindAtom(name);
		}

		[Fact]
		public void TypeRulesTypeEveryAtomOfAnOrganicMoleculeAndOfAPeptide()
		{
			MolecularModel model = OpenModel("paracetamol.hin");
			model.ForceField.CalcMechanicsParameters();
			Molecule molecule = model.MolecularSystem[0];
			string types = string.Empty;
			for (int i = 0; i < molecule.CountAtoms; i++)
				types += molecule.GetAtom(i).MechanicsType + " ";
			// Types in file order, each followed by a space, so the expected string ends with one.
			Assert.Equal("CA CA CA CA CA CA OH N C O CT HO H HA HA HA HA HC HC HC ", types);

			// The residues come from the templates with their AMBER types; the rules must give the
			// same types, except to the free amino group of the first residue.
			model = OpenModel("peptide.pdb");
			Peptide peptide = (Peptide)model.MolecularSystem[0];
			// The template types are copied first, because CalcMechanicsParameters overwrites
			// MechanicsType.
			string[] templateTypes = new string[peptide.CountAtoms];
			for (int i = 0; i < peptide.CountAtoms; i++)
				templateTypes[i] = peptide.GetAtom(i).MechanicsType;
			model.ForceField.CalcMechanicsParameters();
			for (int i = 0; i < peptide.CountAtoms; i++)
			{
				Atom atom = peptide.GetAtom(i);
				// The only atom allowed to differ is the amino N of residue 0, which the rules
				// type N3.
				Assert.Equal(atom == peptide[0].AminoN ? "N3" : templateTypes[i], atom.MechanicsType);
			}
			// Spot checks of ring, imidazole, hydroxyl-hydrogen and carboxylate types that the
			// rules must assign.
			Assert.Equal("C*", FindAtom(peptide, 1, "CG").MechanicsType);
			Assert.Equal("CN", FindAtom(peptide, 1, "CE2").MechanicsType);
			Assert.Equal("CR", FindAtom(peptide, 2, "CE1").MechanicsType);
			Assert.Equal("HP", FindAtom(peptide, 0, "HE2").MechanicsType);
			Assert.Equal("O2", FindAtom(peptide, 3, "OD1").MechanicsType);
		}

		[Fact]
		public void TermsAddUpAndLigandTargetEnergyIsTheEnergyBetweenLigandAndTarget()
		{
			MolecularModel model = OpenTypedModel("peptide.pdb", "methanol.hin");
			MolecularSystem system = model.MolecularSystem;
			Assert.Equal(MoleculeType.Target, system[0].MoleculeType);
			Assert.Equal(MoleculeType.Ligand, system[1].MoleculeType);
			// With solvation on, the test expects every energy term except HBond to be nonzero for
			// this system.
			model.ForceField.SolvationEnergy = true;

			double sum = 0.0, interSum = 0.0;
			// For each term, the intermolecular part must be nonzero only for non-bonded types
			// other than HBond; bonded terms give nothing between molecules.
			foreach (ForceField.EnergyType type in Enum.GetValues(typeof(ForceField.EnergyType)))
			{
				double energy = model.CalcEnergy(type);
				Assert.Equal(type != ForceField.EnergyType.HBond, energy != 0.0);
				sum += energy;
				double inter = model.CalcInterMolecularEnergy(type);
				Assert.Equal(ForceField.IsNonBondedEnergyType(type) && type != ForceField.EnergyType.HBond, inter != 0.0);
				interSum += inter;
			}
			// The per-type values must add up to the totals within 1e-9, and the negative
			// intermolecular sum means peptide and methanol attract.
			Assert.Equal(sum, model.CalcEnergy(), 1e-9);
			Assert.Equal(interSum, model.CalcInterMolecularEnergy(), 1e-9);
			Assert.True(interSum < 0.0);

			// Atoms take part in the ligand-target energy once the user marks them as target atoms.
			Assert.Equal(0.0, model.CalcLigandTargetEnergy());
			// With only two molecules, marking every peptide atom as target makes the
			// ligand-target energy equal the intermolecular energy. Before marking it is 0 even
			// though a ligand exists.
			system[0].MarkAtoms(AtomMarkers.Target, true);
			Assert.Equal(interSum, model.CalcLigandTargetEnergy(), 1e-9);
			// Preparing the exact calculation around the ligand center must leave the value
			// unchanged.
			model.PrepareLigandTargetCalculations(system[1].Center, 20.0, 0.375);
			Assert.Equal(interSum, model.CalcLigandTargetEnergy(), 1e-9);

			// On the energy grid each ligand atom sits on its nearest grid point.
			((Amber)model.ForceField).UseEnergyGridLigandTarget = true;
			// With the grid on, the energy must agree with the exact sum within 0.05, and repeated
			// calls must return the identical value.
			model.PrepareLigandTargetCalculations(system[1].Center, 20.0, 0.01);
			double gridEnergy = model.CalcLigandTargetEnergy();
			Assert.Equal(interSum, gridEnergy, 0.05);
			Assert.Equal(gridEnergy, model.CalcLigandTargetEnergy());

			// A molecule that is no longer the ligand leaves no energy behind on the grid.
			system[1].MoleculeType = MoleculeType.Molecule;
			// Once methanol is no longer a Ligand, the grid calculation yields 0.
			Assert.Equal(0.0, model.CalcLigandTargetEnergy());
		}

		[Fact]
		public void SinglePointGradientMatchesFiniteDifferences()
		{
			MolecularModel model = OpenTypedModel("paracetamol.hin");
			model.ForceField.SolvationEnergy = true;
			MolecularSystem system = model.MolecularSystem;
			Molecule molecule = system[0];
			// CalcSinglePoint returns the same energy as CalcEnergy and also fills each atom's
			// Force, which the loop reads.
			double energy = model.CalcSinglePoint();
			Assert.Equal(model.CalcEnergy(), energy, 1e-9);

			double sumSquares = 0.0;
			const double h = 1e-5;
			// Central difference per atom: X is moved by +h and -h, with CartesianToInternal after
			// each move so the energy sees it. Force X must equal -(E+ − E−)/(2h) within 1e-4; for
			// example E+ − E− = 2e-5 gives a force of -1.
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				sumSquares += atom.Force.SquareLength;
				double x = atom.X;
				atom.X = x + h;
				system.CartesianToInternal();
				double plus = model.CalcEnergy();
				atom.X = x - h;
				system.CartesianToInternal();
				double minus = model.CalcEnergy();
				atom.X = x;
				Assert.Equal(-(plus - minus) / (2 * h), atom.Force.X, 1e-4);
			}
			system.CartesianToInternal();
			// RMS gradient is the root of the summed squared force components over 3N components,
			// for example 60 for 20 atoms. The squares were summed from the forces CalcSinglePoint
			// set before any atom moved.
			Assert.Equal(Math.Sqrt(sumSquares / (3 * molecule.CountAtoms)), model.CalcRmsGradient(), 1e-9);
			// A value above 1 shows that the geometry as loaded is not at this force field's
			// minimum.
			Assert.True(model.CalcRmsGradient() > 1.0);
		}

		[Fact]
		public void OptimizationRelaxesAStretchedBondAndConverges()
		{
			MolecularModel model = OpenTypedModel("paracetamol.hin");
			Molecule molecule = model.MolecularSystem[0];
			Atom carbonyl = FindAtom(molecule, "C9"), methyl = FindAtom(molecule, "C11");
			// The shift points from C9 to C11 and Stretch scales it by 0.4/Length to 0.4 long.
			// Moving C11 and its three hydrogens together lengthens the C9-C11 bond by 0.4.
			Space3D.Vector3D shift = new Space3D.Vector3D(methyl);
			shift.Subtract(carbonyl);
			shift.Stretch(0.4 / shift.Length);
			foreach (string name in new[] { "C11", "H11a", "H11b", "H11c" })
				FindAtom(molecule, name).Add(shift);
			model.MolecularSystem.CartesianToInternal();
			double strained = model.CalcEnergy();

			// As the workbench runs it: one cycle per call until converged, aborted or out of cycles.
			EnergyMinimizer minimizer = model.EnergyMinimizer;
			bool minimumFound = false;
			// The second argument is false only on the first call. The loop stops when a minimum
			// is reported, the minimizer aborts, or Iterations reaches MaxIterations.
			for (int cycles = 0; !minimumFound && !minimizer.Aborted && minimizer.Iterations < minimizer.MaxIterations; cycles++)
				minimumFound = minimizer.Minimize(1, cycles > 0);

			Assert.True(minimumFound && minimizer.IsConverged);
			Assert.True(minimizer.RmsGradient < 0.1);
			// The energy must drop more than 20 below the strained value, and the C9-C11 distance
			// must return within 0.03 of 1.522. More single points than iterations means
			// iterations evaluate the energy more than once.
			Assert.True(minimizer.CurrentEnergy < strained - 20.0);
			Assert.Equal(model.CalcEnergy(), minimizer.CurrentEnergy, 1e-6);
			Assert.Equal(1.522, Space3D.Vector3D.CalcDistance(carbonyl, methyl), 0.03);
			Assert.True(minimizer.NumberOfSinglePoints > minimizer.Iterations);
		}

		[Fact]
		public void OptimizationAbortsOnAnUndefinedEnergyAndStaysStopped()
		{
			MolecularModel model = OpenTypedModel("paracetamol.hin", "methanol.hin");
			// Putting the methanol carbon exactly on paracetamol's C1 gives a zero distance and an
			// undefined energy.
			Atom clash = FindAtom(model.MolecularSystem[1], "C");
			clash.Set(FindAtom(model.MolecularSystem[0], "C1"));
			Space3D.Vector3D position = new Space3D.Vector3D(clash);

			EnergyMinimizer minimizer = model.EnergyMinimizer;
			// The first call fails and sets Aborted; a later continuing call with 10 cycles also
			// fails, performs no iteration and leaves the clashing atom where it was.
			Assert.False(minimizer.Minimize(1, false));
			Assert.True(minimizer.Aborted);
			Assert.False(minimizer.Minimize(10, true));
			Assert.Equal(0, minimizer.Iterations);
			Assert.Equal(0.0, Space3D.Vector3D.CalcDistance(position, clash));
		}

		[Fact]
		public void SigmaChargesSumToTheNetCharge()
		{
			ChemistryKernel.Initialize();
			// A single lysine residue must carry a net charge of +1. Its carbonyl O must be below
			// -0.2, and the side-chain amino H HZ1 must be more positive than HB2.
			Peptide lysine = AminoAcid.CreateAminoAcid(AminoAcidCode.Lys);
			ChemistryCalculator.CalcPartialCharges(lysine, PartialChargeType.Sigma);
			double sum = 0.0;
			for (int i = 0; i < lysine.CountAtoms; i++)
				sum += lysine.GetAtom(i).Charge;
			Assert.Equal(1.0, sum, 1e-9);
			Assert.True(lysine[0].FindAtom("O").Charge < -0.2);
			Assert.True(lysine[0].FindAtom("HZ1").Charge > lysine[0].FindAtom("HB2").Charge);
		}

		[Fact]
		public void KernelRegistersTheCalculatorsThatTheWorkbenchCreatesByName()
		{
			ChemistryKernel.Initialize();
			ChemicalCalculatorFactory factory = ChemicalCalculatorFactory.Instance;
			// Five calculators are registered, and each name round-trips through
			// CreateMolecularCalculator. Every call returns a new instance. An unknown name
			// throws, and registering the sigma calculator a second time also throws
			// ArgumentException.
			Assert.Equal(5, factory.CountMolecularCalculators);
			for (int i = 0; i < factory.CountMolecularCalculators; i++)
			{
				string name = factory.GetMolecularCalculatorName(i);
				Assert.Equal(name, factory.CreateMolecularCalculator(name).Name);
			}
			MolecularCalculator<double> charges = factory.CreateMolecularCalculator("Sigma Charges (Gasteiger-Marsili)");
			Assert.NotSame(charges, factory.CreateMolecularCalculator("Sigma Charges (Gasteiger-Marsili)"));
			Assert.Throws<ArgumentException>(() => factory.CreateMolecularCalculator("Unknown"));
			Assert.Throws<ArgumentException>(() => factory.Register(new SigmaChargeCalculator()));
		}

		[Fact]
		public void MissingParametersFallBackToTheDefaults()
		{
			MolecularModel model = OpenTypedModel("paracetamol.hin");
			Molecule molecule = model.MolecularSystem[0];
			// The C4-N8 bond is matched in both atom orders, since either atom can be AtomA.
			Atom ring = FindAtom(molecule, "C4"), amide = FindAtom(molecule, "N8");
			for (int i = 0; i < molecule.CountBonds; i++)
			{
				Bond bond = molecule.GetBond(i);
				bool isCaN = (bond.AtomA == ring && bond.AtomB == amide) || (bond.AtomA == amide && bond.AtomB == ring);
				// No CA-N bond in the AMBER 94 table: a single bond gets k = 700 / 2 and covalent radii.
				Assert.Equal(isCaN, bond.ForceFieldParam.IsDefault);
				if (isCaN)
				{
					// The equilibrium distance of the default must fall between 1.3 and 1.5.
					Assert.Equal(350.0, bond.ForceFieldParam.ForceConstant);
					Assert.InRange(bond.ForceFieldParam.EqDistance, 1.3, 1.5);
				}
			}
			for (int i = 0; i < molecule.CountBondAngles; i++)
			{
				BondAngle angle = molecule.GetBondAngle(i);
				if (angle.ForceFieldParam.IsDefault)
					Assert.Equal(50.0, angle.ForceFieldParam.ForceConstant);
			}
			Assert.False(ring.ForceFieldParam.IsDefault);
			// The ring carbon's van der Waals parameter comes from the table, with RStar 1.908.
			Assert.Equal(1.908, ring.ForceFieldParam.RStar);

			// The S-O single bond of an aryl sulfonate has no table entry either; its O next to the ring counts as sp2.
			SmilesReader reader = new SmilesReader();
			Molecule sulfonate = new Molecule();
			reader.Smiles = "CS(=O)(=O)Oc1ccccc1";
			reader.Read(sulfonate);
			MolecularSystem system = new MolecularSystem();
			system.Add(sulfonate);
			new MolecularModel(system).ForceField.CalcMechanicsParameters();
			// Atoms 1 and 4 in the order the SMILES string lists them, the S and the O bound to
			// the ring. Their default length must lie between 1.5 and 1.8.
			BondStretchParam sulfurOxygen = sulfonate.GetAtom(1).FindBondTo(sulfonate.GetAtom(4)).ForceFieldParam;
			Assert.True(sulfurOxygen.IsDefault);
			Assert.InRange(sulfurOxygen.EqDistance, 1.5, 1.8);
		}

		[Fact]
		public void MergingATargetKeepsTheLigandEnergyAndTheForceFieldSettings()
		{
			MolecularModel model = OpenModel("methanol.hin");
			((Amber)model.ForceField).DielectricScaleFactor = 2.0;
			// The dielectric factor set before Merge must survive it. The merged ligand energy
			// must match a fresh model on the same system with the same factor to 9 digits.
			MolecularSystem peptide = new MolecularSystem();
			using (PdbFile file = new PdbFile(DataPath("peptide.pdb")))
			{
				file.Open(ChemicalObjectStore.OpenMode.Read);
				file.Load(peptide);
			}
			model.Merge(peptide);
			Assert.Equal(2.0, ((Amber)model.ForceField).DielectricScaleFactor);
			double ligandEnergy = model.CalcLigandEnergy();
			MolecularModel fresh = new MolecularModel(model.MolecularSystem);
			((Amber)fresh.ForceField).DielectricScaleFactor = 2.0;
			Assert.Equal(fresh.CalcLigandEnergy(), ligandEnergy, 9);

			// The merged molecule is followed like the first one: made stationary, its atoms no longer move.
			Assert.Equal(model.MolecularSystem.CountAtoms, Priv.Get<AtomVector>(model.ForceField, "MovableAtoms").Length);
			// Before this, every atom of the system is movable; once methanol at index 0 is
			// stationary, only the peptide's atoms remain.
			model.MolecularSystem[0].MechanicsStationary = true;
			Assert.Equal(model.MolecularSystem[1].CountAtoms, Priv.Get<AtomVector>(model.ForceField, "MovableAtoms").Length);
		}

		[Fact]
		public void AMoleculeOfTensOfThousandsOfAtomsJoinsTheModelWithoutAPairCache()
		{
			MolecularModel model = OpenModel("methanol.hin");
			Molecule protein = new Molecule();
			// Its n(n-1)/2 atom pairs are more than an int holds.
			for (int i = 0; i < 46400; i++)
			{
				Atom atom = new Atom(PeriodicTable.Element.C);
				atom.Id = i + 1;
				atom.Set(2.0 * i, 0.0, 0.0);
				protein.Add(atom);
			}
			model.MolecularSystem.Add(protein);
			// For 46400 atoms n(n-1) = 2,152,913,600, above int.MaxValue 2,147,483,647. The atoms
			// lie 2 apart on the x axis with ids from 1. The force field must give this molecule
			// no pair cache.
			Assert.Null(Priv.Call(model.ForceField, "GetNonBondedCache", protein));
		}

		[Fact]
		public void OneFourPairsAreScaledAsAmberScalesThem()
		{
			MolecularModel model = OpenTypedModel("paracetamol.hin");
			Amber amber = (Amber)model.ForceField;
			// The energy is taken with the default factors and then with 0 and 1. It must lie
			// linearly between the last two: for example, E0 = -10 and E1 = -6 with factor 0.5
			// give -8.
			Assert.Equal(0.5, amber.VanDerWaals14ScaleFactor);
			Assert.Equal(0.833, amber.ElectroStatic14ScaleFactor);

			double vdw = model.CalcEnergy(ForceField.EnergyType.VanDerWaals);
			double electrostatic = model.CalcEnergy(ForceField.EnergyType.ElectroStatic);
			amber.VanDerWaals14ScaleFactor = 0.0;
			amber.ElectroStatic14ScaleFactor = 0.0;
			double vdwNo14 = model.CalcEnergy(ForceField.EnergyType.VanDerWaals);
			double electrostaticNo14 = model.CalcEnergy(ForceField.EnergyType.ElectroStatic);
			amber.VanDerWaals14ScaleFactor = 1.0;
			amber.ElectroStatic14ScaleFactor = 1.0;
			double vdwFull14 = model.CalcEnergy(ForceField.EnergyType.VanDerWaals);
			double electrostaticFull14 = model.CalcEnergy(ForceField.EnergyType.ElectroStatic);

			Assert.NotEqual(vdwNo14, vdwFull14);
			Assert.NotEqual(electrostaticNo14, electrostaticFull14);
			Assert.Equal(vdwNo14 + 0.5 * (vdwFull14 - vdwNo14), vdw, 1e-9);
			Assert.Equal(electrostaticNo14 + 0.833 * (electrostaticFull14 - electrostaticNo14), electrostatic, 1e-9);
		}
	}
}
