/*
 * Menu handlers on the chemistry form run test routines against the loaded structures: mapping a
 * structure onto itself or a SMILES substructure onto a structure, a greedy torsion search for a
 * lower-energy conformer, torsional distances between two molecules, and ring flexibility reports.
 * Results go to ShowReport text, to selection marks on atoms or bonds, or to the editor display
 * via Refresh. The form also implements IMolecularMechanics by forwarding energy, gradient and
 * coordinate calls to molecularEditor and its MolecularModel. ShowCursor and RestoreCursor share
 * prevCursor and are meant to be called in pairs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Mathematics;
using Space3D;
using Base;

namespace Chemistry
{
	public partial class FrmChemSpace3D : System.Windows.Forms.Form, IMolecularMechanics
	{
		#region Menu

		#region Tests
		private void menuItemTests_StructureMapper_Click(object sender, System.EventArgs e)
		{
			string testDir = Path.Combine(testDirectory, "StructureMapping");
			// The flag picks the branch: true maps each listed structure onto itself and reports
			// the mappings; false maps one SMILES substructure onto a loaded structure and selects
			// the matched atoms.
			bool testAllStructures = false;
			if (testAllStructures)
			{
				StringBuilder sb = new StringBuilder();
				// Each entry pairs a structure file with the number of self-mappings expected,
				// e.g. 6 for benzene, against which the mapper's result count is compared.
				StructureMappingTest[] structureMappingTests =
					new StructureMappingTest[] {
					new StructureMappingTest(Path.Combine(testDir, "Tyr.hin"), 1),
					new StructureMappingTest(Path.Combine(testDir, "His.hin"), 1),
					new StructureMappingTest(Path.Combine(testDir, "Adenine.hin"), 1),
					new StructureMappingTest(Path.Combine(testDir, "Nutlin3a.hin"), 1),
					new StructureMappingTest(Path.Combine(testDir, "Benzene.hin"), 6),
					new StructureMappingTest(Path.Combine(testDir, "o-Xylole.hin"), 2),
					new StructureMappingTest(Path.Combine(testDir, "Naphtalene.hin"), 4),
					new StructureMappingTest(Path.Combine(testDir, "Naphtalene_Frame.hin"), 4),
					new StructureMappingTest(Path.Combine(testDir, "Phenantrene.hin"), 2)
						};
				foreach (StructureMappingTest smt in structureMappingTests)
				{
					MolecularSystem sys = new MolecularSystem();
					// The store is opened for reading, loaded into sys and closed before any
					// mapping, so the file is released even though the molecule stays in memory.
					ChemicalObjectStore store =
							 CreateChemicalObjectStore(smt.PathStructure);
					store.Open(ChemicalObjectStore.OpenMode.Read);
					store.Load(sys);
					store.Close();
					store = null;

					// Only the first molecule of each file is tested.
					Molecule mol = sys[0];

					sb.AppendLine("-------------------- " +
						Path.GetFileName(smt.PathStructure) + " --------------------");

					StructureMapper mapper = new StructureMapper();
					mapper.StrictAtomMatch = false;
					mapper.StrictBondTypeMatch = true;

					// Both start atoms are null, so the conditional report lines are skipped and
					// Map receives no starting atoms.
					Atom startAtom = null;
					Atom startTarget = null;
					if (startAtom != null)
						sb.AppendLine("Start mapping at query atom: " + startAtom.ToString());
					if (startTarget != null)
						sb.AppendLine("Start mapping at trial atom: " + startTarget.ToString());
					// The molecule is passed as both query and target; when exactly one mapping is
					// found, every pair must join an atom to itself, and the first pair that does
					// not is reported and ends the check.
					if (mapper.Map(mol, mol, startAtom, startTarget))
					{
						IList<StructureMapping> structureMappings = mapper.StructureMappings;
						bool wrongMapping = false;
						if (structureMappings.Count == smt.CountExpectedMappings)
						{
							if (structureMappings.Count == 1)
							{
								StructureMapping structureMapping = structureMappings[0];
								AtomPair[] atomMap = structureMapping.GetAtomMapAB();
								for (int i = 0; i < atomMap.Length; i++)
								{
									if (atomMap[i].ItemA != atomMap[i].ItemB)
									{
										sb.AppendLine("INVALID ATOM MAPPING: " + atomMap[i].ItemA.ToString() +
											"<>" + atomMap[i].ItemB.ToString());
										wrongMapping = true;
										break;
									}
								}
								if (!wrongMapping)
									sb.AppendLine("Structure was successfully mapped on itself!");
							}
							else
							{
								// With several expected mappings only their count is reported; the
								// identity check above applies only to the single-mapping case.
								sb.AppendLine("Expected number of structure mappings: " +
									structureMappings.Count);
							}
						}
						else
						{
							sb.AppendLine("UNEXPECTED NUMBER OF STRUCTURE MAPPINGS: " +
								structureMappings.Count +
								"<>" + smt.CountExpectedMappings);
						}

						// Every mapping is written to the report, whether or not the count
						// matched.
						foreach (StructureMapping sMapping in structureMappings)
						{
							sb.Append(sMapping.ToString() + "\n");
						}
					}
					else
					{
						sb.AppendLine("STRUCTURE MAPPING FAILED!");
					}
					sb.AppendLine(String.Empty);
				}
				ShowReport(sb.ToString(), "StructureMapper");
			}
			else
			{
				// Each entry holds a structure file, a SMILES query and an atom id in the
				// structure to start mapping at; an id that is not greater than zero means no
				// start target.
				SubStructureMappingTest[] subStructureMappingTests =
					new SubStructureMappingTest[] {
					new SubStructureMappingTest(Path.Combine(testDir, "Tyr.hin"),
						"*c1ccc(O)cc1", 7),
					new SubStructureMappingTest(Path.Combine(testDir, "Nutlin3a.hin"),
						"*c1ccc(Cl)cc1", -1),
					new SubStructureMappingTest(Path.Combine(testDir, "Adenine.hin"),
						"*1N***N1", 29),
					new SubStructureMappingTest(Path.Combine(testDir, "Nutlin3a.hin"),
						"*1*****1", -1),
					new SubStructureMappingTest(Path.Combine(testDir, "Nutlin3a.hin"),
						"C[Cl:3]", -1)
						};
				// Only the entry at index 4 is run; changing the index selects another test.
				SubStructureMappingTest testStructure = subStructureMappingTests[4];
				MolecularSystem sys = new MolecularSystem();
				ChemicalObjectStore store =
					CreateChemicalObjectStore(testStructure.PathStructure);
				store.Open(ChemicalObjectStore.OpenMode.Read);
				store.Load(sys);
				store.Close();
				store = null;

				CreateMolecularModel(sys);

				Molecule structure = sys[0];
				SmilesReader reader = new SmilesReader();
				reader.Smiles = testStructure.SmilesSubStructure;
				Molecule subStructure = new Molecule();
				// The SMILES text is parsed into a new, separate Molecule that serves as the
				// query.
				reader.Read(subStructure);
				Atom startAtom = null;
				// With AtomIdStructure 7, mapping starts at the structure atom FindAtom(7)
				// returns; with -1, startTarget stays null.
				Atom startTarget = testStructure.AtomIdStructure > 0 ?
					structure.FindAtom(testStructure.AtomIdStructure) : null;

				StructureMapper mapper = new StructureMapper();
				mapper.StrictAtomMatch = false;
				mapper.StrictBondTypeMatch = false;
				// The substructure is passed first and the structure second, so in each AtomPair
				// ItemA is a query atom and ItemB a structure atom.
				if (mapper.Map(subStructure, structure, startAtom, startTarget))
				{
					IList<StructureMapping> mappings = mapper.StructureMappings;
					// The warning only reports the count; every mapping found is still marked
					// below.
					if (mappings.Count > 1)
						MessageBoxes.ShowWarning("The substructure was detected " +
							mappings.Count.ToString() + "- times", "Substructure Mapping");
					for (int i=0; i< mappings.Count; i++)
					{
						StructureMapping mapping = mapper.StructureMappings[i];
						AtomPair[] atomPairs = mapping.GetAtomMapAB();
						foreach (AtomPair ap in atomPairs)
						{
							Atom atomOfStructure = ap.ItemB;
							// Marks accumulate across mappings, so an atom matched by several
							// mappings is simply selected once.
							atomOfStructure.Mark(AtomMarkers.Selected);
						}
					}

					molecularEditor.Refresh();
				}
			}
		}

		#endregion

		/// <summary>
		/// Holds the best single-torsion change found in one pass; TorsionIndex -1 means none was
		/// found, and DeltaEnergy stores the size of the energy drop, starting at 0 so any decrease
		/// beats it.
		/// </summary>
		public class TorsionVariation
		{
			public int TorsionIndex = -1;
			public double TorsionValue = 0.0;
			public double DeltaEnergy = 0.0;
		}
		private void menuItemTestConformerFinder_Click(object sender, EventArgs e)
		{
			MolecularSystem molSys = molecularEditor.MolecularModel.MolecularSystem;
			Molecule mol = molecularEditor.MolecularModel.MolecularSystem[0];

			ForceField forceField = molecularEditor.MolecularModel.ForceField;

			// The search starts from a random conformation; DoEvents lets the form repaint so it
			// stays visible during the one-second pause.
			MolecularModeller.SetRandomConformation(mol, true);

			this.ComputeTotalEnergy();

			molecularEditor.Refresh();
			Application.DoEvents();
			Thread.Sleep(1000);

			// Step sizes in radians, each tried in both directions, so every rotatable torsion
			// gets 8 trial values per pass.
			double[] torsionSteps = new double[] {
				MathExt.ToRadians(120),
				MathExt.ToRadians(60),
				MathExt.ToRadians(30),
				MathExt.ToRadians(15)
			};

			bool foundEnergyDecrease = true;
			do
			{
				TorsionVariation bestVariation = new TorsionVariation();
				// The energy at the start of the pass is the baseline for every trial in that
				// pass.
				double currEnergy = forceField.CalcEnergy();
				for (int i = 0; i < mol.CountDeterministicBondTorsions; i++)
				{
					if (mol.IsRotatableBondTorsion(i))
					{
						double initialTorsionValue = mol.GetBondTorsion(i).Value;
						for (int j = 0; j < torsionSteps.Length; j++)
						{
							for (int k = 0; k < 2; k++)
							{
								// E.g. a torsion at 170° with the 30° step gives 200° for k = 0
								// and 140° for k = 1, then GetSignedAngle normalizes the result.
								double newTorsionValue = initialTorsionValue + (k == 0 ? torsionSteps[j] : -torsionSteps[j]);
								newTorsionValue = MathExt.GetSignedAngle(newTorsionValue);
								mol.SetValueBondTorsion(i, newTorsionValue, false);
								// Cartesian coordinates are rebuilt from the changed internal
								// coordinates before each energy evaluation.
								mol.InternalToCartesian();
								double newEnergy = forceField.CalcEnergy();
								if (newEnergy < currEnergy)
								{
									double energyDiff = newEnergy - currEnergy;
									// energyDiff is negative here; e.g. currEnergy 10 and
									// newEnergy 7 give 3, which replaces a stored DeltaEnergy of
									// 2.
									if (Math.Abs(energyDiff) > bestVariation.DeltaEnergy)
									{
										bestVariation.TorsionIndex = i;
										bestVariation.TorsionValue = newTorsionValue;
										bestVariation.DeltaEnergy = Math.Abs(energyDiff);
									}
								}
							}
						}
						Application.DoEvents();
						// Restoring the torsion keeps each trial a change of one torsion relative
						// to the geometry at the start of the pass.
						mol.SetValueBondTorsion(i, initialTorsionValue, false);
					}
				}
				// Only the single best change is applied per pass; the loop ends once a full pass
				// finds no trial below the baseline energy.
				if (bestVariation.TorsionIndex != -1)
				{
					mol.SetValueBondTorsion(bestVariation.TorsionIndex, bestVariation.TorsionValue, false);
					mol.InternalToCartesian();
					this.ComputeTotalEnergy();
					molecularEditor.Refresh();
				}
				else
				{
					foundEnergyDecrease = false;
				}
			} while (foundEnergyDecrease);

			mol.InternalToCartesian();
			this.ComputeTotalEnergy();
			molecularEditor.Refresh();
		}

		private void menuItemTestConformationalDistance_Click(object sender, EventArgs e)
		{
			MolecularSystem molSys = molecularEditor.MolecularModel.MolecularSystem;
			// The test needs exactly two molecules; with any other count nothing happens.
			if (molSys.CountMolecules == 2)
			{
				Molecule molA = molSys[0];
				Molecule molB = molSys[1];

				MolecularDistanceCalculator3D distCalc =
					new MolecularDistanceCalculator3D();
				distCalc.MolecularSystemA = molA;
				distCalc.MolecularSystemB = molB;
				distCalc.MolecularDescriptorType = MolecularDescriptorType3D.Torsions;

				// One calculator is reused: setting Metric before each read of Distance yields
				// that metric's value for the same torsion descriptors.
				distCalc.Metric = Metric.Manhattan;
				double torsionalManhattanDistance = distCalc.Distance;
				distCalc.Metric = Metric.Euclidean;
				double torsionalEuclideanDistance = distCalc.Distance;
				distCalc.Metric = Metric.ManhattanMean;
				double torsionalMeanDistance = distCalc.Distance;
				distCalc.Metric = Metric.EuclideanRms;
				double torsionalRmsDistance = distCalc.Distance;

				StringBuilder sb = new StringBuilder();
				// Distances are converted with ToDegrees for display, so Distance comes back in
				// radians.
				sb.AppendLine("Torsional MANHATTAN Distance:" +
					"\t\t\t" + torsionalManhattanDistance.ToDegrees().ToString("F4") + "°");
				sb.AppendLine("Torsional EUCLIDEAN Distance:" +
					"\t\t\t" + torsionalEuclideanDistance.ToDegrees().ToString("F4") + "°");
				sb.AppendLine("Torsional MEAN Distance:" +
					"\t\t\t" + torsionalMeanDistance.ToDegrees().ToString("F4") + "°");
				sb.AppendLine("Torsional RMS Distance:" +
					"\t\t\t" + torsionalRmsDistance.ToDegrees().ToString("F4") + "°");
				ShowReport(sb.ToString(), "Test Conformational Distance");
			}
		}

		private void menuItemTestRingFlexibility_Click(object sender, EventArgs e)
		{
			// choice selects the report: 1 lists ring flexibilities, 2 selects flexible bonds in
			// the editor, 3 lists the central bond of each deterministic torsion.
			int choice = 1;
			if (choice == 1)
			{
				StringBuilder sb = new StringBuilder();

				MolecularSystem molSys = molecularEditor.MolecularModel.MolecularSystem;
				for(int i=0; i<molSys.CountMolecules; i++)
				{
					Molecule mol = molSys[i];
					sb.AppendLine(mol.Name.ToUpper());
					for(int j=0; j<mol.CountRings; j++)
					{
						Ring ring = mol.GetRing(j);
						double ringFlexibility = ring.GetFlexibility();
						sb.AppendLine(ring.ToString() + 
							" Flexibility: " + ringFlexibility.ToString("F3"));
					}
				}

				ShowReport(sb.ToString(), "Test Ring Flexibility");
			}

			if (choice == 2)
			{
				// The editor is switched to bond-level selection before bonds are marked.
				molecularEditor.SelectLevel = SelectLevel.Bonds;
				MolecularSystem molSys = molecularEditor.MolecularModel.MolecularSystem;
				for (int i = 0; i < molSys.CountMolecules; i++)
				{
					Molecule mol = molSys[i];
					for (int j = 0; j < mol.CountBonds; j++)
					{
						Bond bond = mol.GetBond(j);
						if (mol.IsFlexibleBond(bond))
							bond.Mark(BondMarkers.Selected);
					}
				}
				molecularEditor.Refresh();
			}

			if (choice == 3)
			{
				StringBuilder sb = new StringBuilder();
				MolecularSystem molSys = molecularEditor.MolecularModel.MolecularSystem;
				for (int i = 0; i < molSys.CountMolecules; i++)
				{
					Molecule mol = molSys[i];
					sb.AppendLine(mol.Name.ToUpper());
					for (int j = 0; j < mol.CountDeterministicBondTorsions; j++)
					{
						BondTorsion torsion = mol.GetBondTorsion(j);
						sb.AppendLine(torsion.BondB.ToString());
					}
				}

				ShowReport(sb.ToString(), "Geometric Torsions");
			}
		}

		/// <summary>
		/// Does nothing when no cursor was saved; clearing prevCursor lets the next ShowCursor pass
		/// its assertion.
		/// </summary>
		private void RestoreCursor()
		{
			if (prevCursor != null)
			{
				this.Cursor = prevCursor;
				prevCursor = null;
			}
		}
		private void ShowCursor(Cursor cursor)
		{
			// The assertion catches a second ShowCursor without a RestoreCursor in between, which
			// would overwrite the saved cursor.
			Debug.Assert(prevCursor == null, "Unexpected call of ShowCursor: Previous cursor was not restored");
			prevCursor = this.Cursor;
			this.Cursor = cursor;
		}

		private void UpdatePropertyGrid()
		{
			propertyGrid.Refresh();
		}

		/// <summary>
		/// Toggles the main interactive controls together, e.g. to block input while a calculation
		/// runs.
		/// </summary>
		private void EnableGui(bool enable)
    {
			menuStripMain.Enabled = enable;
			toolStripMouseTools.Enabled = enable;
			treeViewMolecularModels.Enabled = enable;
			propertyGrid.Enabled = enable;
			molecularEditor.Enabled = enable;
    }

		private void SetDefaultMouseTool()
		{
			// The cursor is looked up by casting the MouseToolStyle value to an index into
			// mouseToolCursors.
			molecularEditor.MouseTool = new RotationTool(molecularEditor, mouseToolCursors[(int)MouseToolStyle.CustomRotator]);
    }

		#region IMolecularMechanics Members
		public MolecularModel MolecularModel
		{
			get { return molecularEditor.MolecularModel; }
		}

		public void BeginOptimization(bool multiple)
		{
			 
		}

		public void EndOptimization(bool multiple)
		{
			 
		}

		public void CancelOptimization()
		{
			// Only sets optimizationCanceled; this method does not stop any running work itself.
			optimizationCanceled = true;
		}

		public bool DoOptimization()
		{
			return this.ComputeGeometryOptimization();
		}

		public double CalcSinglePoint()
		{
			return molecularEditor.CalcSinglePoint();
		}

		public double CalcEnergy()
		{
			return molecularEditor.CalcEnergy();
		}

		public double CalcRmsGradient()
		{
			return molecularEditor.CalcRmsGradient();
		}

		public void Perform(MolecularMechanicsCalculation calculation)
		{
			// The editor is refreshed before any calculation; both gradient cases run the same
			// ComputeSinglePoint, and NormalModeAnalysis or any unlisted value performs no
			// calculation.
			molecularEditor.Refresh();
			switch (calculation)
			{
				case MolecularMechanicsCalculation.SinglePoint:
					this.ComputeTotalEnergy();
					break;
				case MolecularMechanicsCalculation.InterMolecularEnergy:
					this.ComputeInterMolecularEnergy();
					break;
				case MolecularMechanicsCalculation.LigandTargetEnergy:
					this.ComputeLigandTargetEnergy();
					break;
			   case MolecularMechanicsCalculation.EnergyGradients:
					this.ComputeSinglePoint();
					break;
				case MolecularMechanicsCalculation.EnergyGradientsStressTensor:
					this.ComputeSinglePoint();
					break;
				case MolecularMechanicsCalculation.NormalModeAnalysis:
					break;
			}
		}

		public double[] GetCartesianCoordinates()
		{
			return molecularEditor.MolecularModel.MolecularSystem.GetCartesianCoordinates();
		}

		public void SetCartesianCoordinates(double[] xyz)
		{
			molecularEditor.MolecularModel.MolecularSystem.SetCartesianCoordinates(xyz);
			// Internal coordinates are rederived after the Cartesian update so both
			// representations describe the same geometry for later torsion edits.
			molecularEditor.MolecularModel.MolecularSystem.CartesianToInternal();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			// Container-held components are disposed only on an explicit Dispose, not during
			// finalization.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
