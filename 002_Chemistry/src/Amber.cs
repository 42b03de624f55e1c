using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using Base;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Implements the Amber force field.
	/// </summary>
	public class Amber : ForceFieldBase
	{
		/// <summary>
		/// Indexed by the integer value of AmberVersion, so the enum values must stay within 0..3.
		/// Each slot holds the rules loaded for that version and is shared by all instances.
		/// </summary>
		static private List<TypeRule>[] staticTypeRules = new List<TypeRule>[4];
		/// <summary>
		/// Holds parameters loaded once per version and shared by all instances. Once a slot is
		/// filled, later instances reuse it even if AmberDirectory has changed.
		/// </summary>
		static private AmberParams[] staticForceFieldParams = new AmberParams[4]; //staticForceFieldParams array corresponds to the AmberVersioon eunmeration
		const double Epsilon0 = 0.003011576;
		private AmberVersion amberVersion = AmberVersion.Amber99;
		/// <summary>
		/// These field defaults only apply until SetupForceFieldTerms, which overwrites them with
		/// per-version values through SetScalingFactorsToDefault.
		/// </summary>
		private bool distanceDependendDielectric = true;
		private double dielectricScaleFactor = 1.0;
		private double electroStatic14ScaleFactor = 0.5;
		private double vanDerWaals14ScaleFactor = 0.5;
		private double vanDerWaalsRepulsiveScaleFactor = 1.0;
		/// <summary>
		/// Set only by SetupLigandTargetCache. When true, ligandAtoms and targetAtoms are filled
		/// and CalcLigandTargetEnergy reads them instead of walking the molecules.
		/// </summary>
		private bool useLigandTargetCache = false;
		private List<Molecule> ligands = new List<Molecule>();
		private List<Molecule> targets = new List<Molecule>();
		/// <summary>
		/// Null until PrepareLigandTargetCalculations runs. The grid and cached branches of
		/// CalcLigandTargetEnergy dereference these lists, so that call must come first.
		/// </summary>
		private List<Atom> ligandAtoms = null;
		private List<Atom> targetAtoms = null;
		private bool useEnergyGridLigandTarget = false;
		private EnergyGrid energyGridLigandTarget = null;
		/// <summary>
		/// Counters for grid points that were computed versus read back from the grid; they are
		/// incremented only in the grid branch.
		/// </summary>
		private long countEnergyCalculations = 0;
		private long countEnergyReusages = 0; 
		/// <summary>
		/// Static and shared by every instance. It must be set before the first
		/// LoadForceFieldParams for a version, because the files are read only once per version.
		/// </summary>
		private	static string amberDirectory = string.Empty;
		private List<TypeRule> typeRules = new List<TypeRule>(100);
		private AmberParams forceFieldParams = null;
		/// <summary>
		/// Creates an Amber force field instance for a given molecular system and Amber version.
		/// </summary>
		/// <param name="molecularSystem">MolecularSystem instance.</param>
		/// <param name="amberVersion">The version of the Amber force field: Amber94, Amber96 or Amber99.</param>
		public Amber (MolecularSystem molecularSystem, AmberVersion amberVersion) : base (molecularSystem)
		{
			// Parameters, rules and terms are not loaded here; that happens through the base
			// Initialize sequence.
			this.amberVersion = amberVersion;
		}

		/// <summary>
		/// Initializes a force field for a given molecular system.
		/// </summary>
		public override void Initialize() 
		{
			// The base initialization runs first so that the molecular system is prepared before
			// ligands and targets are looked up.
			base.Initialize ();
			// This can throw if the system is a ligand/target system but has no ligand or no
			// target molecule.
			GetLigandsAndTargets();
		}

		/// <summary>
		/// The directory containing Amber parameter and rule files.
		/// </summary>
		static public string AmberDirectory 
		{
			get 
			{
				return amberDirectory;
			}
			set 
			{
				amberDirectory = value;
			}
		}

		/// <summary>
		/// The name of the force field.
		/// </summary>
		[Description ("The name of the force field.")]
		[Category ("General")]
		public override string Name 
		{
			get 
			{
				return "Amber";
			}
		}
		
		/// <summary>
		/// The version of the force field.
		/// </summary>
		[Category ("General")]
		[Description ("The version of the force field.")]
		public override string VersionName 
		{
			get 
			{
				return amberVersion.ToString();
			}
		}

		/// <summary>
		/// Indicates whether to use a distance dependend dielectric for calculating the electrostatic energy.
		/// </summary>
		[Description ("Indicates whether to use a distance dependend dielectric for calculating the electrostatic energy.")]
		[Category ("Parameters")]
		public bool DistanceDependedDielectric 
		{
			get 
			{
				return distanceDependendDielectric;
			}
			set 
			{
				// The value is pushed to the terms only on an actual change, so setting the same
				// value does no work.
				if (distanceDependendDielectric != value) 
				{
					distanceDependendDielectric = value;
					// The energy terms keep their own copies of the scaling factors, so each
					// setter must forward the new value or the terms would keep using the old one.
					ProvideScalingFactorsToEnergyTerms();
				}
			}
		}

		/// <summary>
		/// The scaling factor used for calculating the dielectric shielding of the electrostatic energy.
		/// </summary>
		[Description ("The scaling factor used for calculating the dielectric shielding of the electrostatic energy.")]
		[Category ("Parameters")]
		public double DielectricScaleFactor 
		{
			get 
			{
				return dielectricScaleFactor;
			}
			set 
			{
				// Zero is accepted and switches the contribution off; only negative values are
				// rejected.
				if (value < 0.0)
					throw new ArgumentOutOfRangeException ("DielectricScaleFactor", "The dielectric scaling factor must satisfy condition: f ≥ 0");
				if (dielectricScaleFactor != value) 
				{
					dielectricScaleFactor = value;
					ProvideScalingFactorsToEnergyTerms();
				}
			}
		}

		/// <summary>
		/// The scaling factor used for calculating the 1-4 nonbonded contributions to the electrostatic energy.
		/// </summary>
		[Description ("The scaling factor used for calculating the 1-4 nonbonded contributions to the electrostatic energy.")]
		[Category ("Parameters")]
		public double ElectroStatic14ScaleFactor 
		{
			get 
			{
				return electroStatic14ScaleFactor;
			}
			set 
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException ("ElectroStatic14ScaleFactor", "The 1-4 electrostatic scaling factor must satisfy condition: f ≥ 0");

				if (electroStatic14ScaleFactor != value) 
				{
					electroStatic14ScaleFactor = value;
					ProvideScalingFactorsToEnergyTerms();
				}
			}
		}

		/// <summary>
		/// The scaling factor used for calculating the 1-4 nonbonded contributions to the van der Waals energy.
		/// </summary>
		[Description ("The scaling factor used for calculating the 1-4 nonbonded contributions to the van der Waals energy.")]
		[Category ("Parameters")]
		public double VanDerWaals14ScaleFactor 
		{
			get 
			{
				return vanDerWaals14ScaleFactor;
			}
			set 
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException ("VanDerWaals14ScaleFactor", "The 1-4 van der Waals scaling factor must satisfy condition: f ≥ 0");

				if (vanDerWaals14ScaleFactor != value) 
				{
					vanDerWaals14ScaleFactor = value;
					ProvideScalingFactorsToEnergyTerms();
				}
			}
		}

		/// <summary>
		/// The scaling factor used for calculating the repuslive contributions to the van der Waals energy.
		/// </summary>
		[Description ("The scaling factor used for calculating the repuslive contributions to the van der Waals energy.")]
		[Category ("Parameters")]
		public double VanDerWaalsRepulsiveScaleFactor 
		{
			get 
			{
				return vanDerWaalsRepulsiveScaleFactor;
			}
			set 
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException ("VanDerWaalsRepulsiveScaleFactor", "The scaling factor must satisfy condition: f ≥ 0");
				
				if (vanDerWaalsRepulsiveScaleFactor != value) 
				{
					vanDerWaalsRepulsiveScaleFactor = value;
					ProvideScalingFactorsToEnergyTerms();
				}
			}
		}

		/// <summary>
		/// Indicates whether to use an energy grid for ligand/target docking.
		/// </summary>
		[Description ("Indicates whether to use an energy grid for ligand/target docking.")]
		[Category ("Special")]
		public bool UseEnergyGridLigandTarget 
		{
			get 
			{
				return useEnergyGridLigandTarget;
			}
			set 
			{
				if (useEnergyGridLigandTarget != value) 
				{
					useEnergyGridLigandTarget = value;
					// Turning the option off drops the existing grid at once. Turning it on
					// creates no grid until PrepareLigandTargetCalculations is called.
					if (!useEnergyGridLigandTarget) 
					{
						energyGridLigandTarget = null;
					}
				}
			}
		}

		/// <summary>
		/// If true, AutoDock 4.0 parameters are used.
		/// </summary>
		[Description ("Indicates whether to use AutoDock 4 parameters.")]
		[Category ("Special")]
		public bool UseAutoDock 
		{
			get 
			{
				SolvationTerm term = GetForceFieldTerm(ForceField.EnergyType.Solvation) as SolvationTerm;
				// When there is no solvation term, the getter reports false and the setter does
				// nothing.
				return (term != null)? term.UseAutoDock: false;
			}
			set 
			{
				SolvationTerm term = GetForceFieldTerm(ForceField.EnergyType.Solvation) as SolvationTerm;
				if (term != null) 
				{
					term.UseAutoDock = value;
				}
			}
		}

		/// <summary>
		/// Calculates the ligand target energy (ligand/target interaction energy).
		/// </summary>
		/// <returns>The ligand/target interaction energy.</returns>
		public override double CalcLigandTargetEnergy() 
		{
			double energy = 0.0;

			// The enabled flags and terms are read once per call instead of once per atom pair.
			bool isEnabledVanDerWaals = IsEnabled(EnergyType.VanDerWaals);
			bool isEnabledElectroStatic = IsEnabled(EnergyType.ElectroStatic);
			bool isEnabledSolvation = IsEnabled(EnergyType.Solvation);

			// vdwTerm and solvationTerm are null when their term is disabled; every use below is
			// guarded by the matching flag.
			VanDerWaalsTerm vdwTerm = isEnabledVanDerWaals? GetForceFieldTerm(EnergyType.VanDerWaals) as VanDerWaalsTerm: null;
			SolvationTerm solvationTerm = isEnabledSolvation? GetForceFieldTerm(EnergyType.Solvation) as SolvationTerm: null;

			// Three strategies apply in order of precedence: the energy grid, then the cached atom
			// lists, then a full walk over the molecules.
			if (energyGridLigandTarget != null) 
			{
				// The grid stores one energy per ligand atom index k and grid point. Each ligand
				// atom's charge and parameters differ, so a grid point cannot be shared between
				// ligand atoms, and ligandAtoms must keep the order it had when the grid was
				// created.
				for (int k = 0; k < ligandAtoms.Count; k ++) 
				{
					Atom ligandAtom = ligandAtoms[k];
					// A ligand atom outside the grid gets no indexes and adds nothing to the
					// energy.
					int x = -1, y = -1, z = -1;
					//Check whether we have a precalculated energy grid defined and the atom is within the range of the energy grid.
					//If that is the case calculate the grid indices for the atom.
					if (energyGridLigandTarget.CoordinatesToGridIndexes(ligandAtom.X, ligandAtom.Y, ligandAtom.Z, ref x, ref y, ref z)) 
					{
						double gridEnergy = 0.0;
						//Found an energy value for a target atom at the grid position.
						if (energyGridLigandTarget.FindEnergy(k, x, y, z, out gridEnergy)) 
						{
							countEnergyReusages ++;
						} 
						else //Unable to find an energy for a target atom at this grid position; calculate it. 
						{
							double ax = 0.0, ay = 0.0, az = 0.0;
							// The energy is evaluated at the grid point rather than at the atom's
							// real position, so the result is quantized to the grid spacing.
							energyGridLigandTarget.GridIndexesToGridCoordinates(x, y, z, ref ax, ref ay, ref az);
							
							// A clone is moved instead of the ligand atom itself, so the real
							// coordinates stay unchanged.
							Atom atom = ligandAtom.Clone();
							atom.Set(ax, ay, az);
							
							for (int m = 0; m < targetAtoms.Count; m ++) 
							{
								Atom targetAtom = targetAtoms[m];
								double dist = Vector3D.CalcDistance(targetAtom, atom);
								if (isEnabledVanDerWaals) 
								{
									gridEnergy += vdwTerm.CalcVdwTerm (targetAtom.ForceFieldParam.RStar, atom.ForceFieldParam.RStar, targetAtom.ForceFieldParam.Epsilon, atom.ForceFieldParam.Epsilon, dist);
								}
								if (isEnabledElectroStatic) 
								{
									gridEnergy += ElectroStaticTerm.CalcElectroStaticTerm (targetAtom.Charge, atom.Charge, dist, dielectricScaleFactor, distanceDependendDielectric);
								}
								if (isEnabledSolvation) 
								{
									gridEnergy += solvationTerm.CalcSolvationTerm ( targetAtom, atom, dist);
								}
							}
							countEnergyCalculations ++;
							//Save calculated energy value for the grid position.
							energyGridLigandTarget.AddEnergy(k, x, y, z, gridEnergy);
						}
						//Accumulate energy values for all grid positions.
						energy += gridEnergy;
					}
				}
			}
			//Loop through the cached target/ligand atom pairs and calculate the interaction energy. 
			//This loop is only used if no energy grid is defined. 
			else if (useLigandTargetCache) 
			{
				// The cached lists already contain only marked atoms that have parameters, so no
				// filtering is needed here.
				for (int m = 0; m < targetAtoms.Count; m ++) 
				{
					for (int k = 0; k < ligandAtoms.Count; k ++) 
					{
						double dist = Vector3D.CalcDistance(targetAtoms[m], ligandAtoms[k]);
						if (isEnabledVanDerWaals) 
						{
							energy += vdwTerm.CalcVdwTerm (targetAtoms[m].ForceFieldParam.RStar, ligandAtoms[k].ForceFieldParam.RStar, targetAtoms[m].ForceFieldParam.Epsilon, ligandAtoms[k].ForceFieldParam.Epsilon, dist);
						}
						if (isEnabledElectroStatic) 
						{
							energy += ElectroStaticTerm.CalcElectroStaticTerm(targetAtoms[m].Charge, ligandAtoms[k].Charge, dist, dielectricScaleFactor, distanceDependendDielectric);
						}
						if (isEnabledSolvation) 
						{
							energy += solvationTerm.CalcSolvationTerm ( targetAtoms[m], ligandAtoms[k], dist);
						}
					}
				}
			} 
			else //This loop is only used if no energy grid is defined - this is the slowest way to calculate the energy. 
			{
				// Every marked target atom is paired with every marked ligand atom across all
				// molecules. Atoms without nonbonded parameters are skipped because their RStar
				// and Epsilon would be unavailable.
				for (int n = 0; n < targets.Count; n ++) 
				{
					Molecule target = targets[n];
					for (int p = 0; p < ligands.Count; p ++) 
					{
						Molecule ligand = ligands[p];
						for (int m = 0; m < target.CountAtoms; m ++) 
						{
							Atom targetAtom = target.GetAtom(m);
							if (targetAtom.HasMark(AtomMarkers.Target) && targetAtom.ForceFieldParam != null) 
							{
								for (int k = 0; k < ligand.CountAtoms; k ++) 
								{
									Atom ligandAtom = ligand.GetAtom(k);
									if (ligandAtom.HasMark(AtomMarkers.Ligand) && ligandAtom.ForceFieldParam != null) 
									{
										double dist = Vector3D.CalcDistance(targetAtom, ligandAtom);
										if (isEnabledVanDerWaals) 
										{
											energy += vdwTerm.CalcVdwTerm (targetAtom.ForceFieldParam.RStar, ligandAtom.ForceFieldParam.RStar, targetAtom.ForceFieldParam.Epsilon, ligandAtom.ForceFieldParam.Epsilon, dist);
										}
										if (isEnabledElectroStatic) 
										{
											energy += ElectroStaticTerm.CalcElectroStaticTerm(targetAtom.Charge, ligandAtom.Charge, dist, dielectricScaleFactor, distanceDependendDielectric);
										}
										if (isEnabledSolvation) 
										{
											energy += solvationTerm.CalcSolvationTerm ( targetAtom, ligandAtom, dist);
										}
									}
								}
							}
						}
					}
				}
			}

			return energy;
		}

		/// <summary>
		/// Gets and stores the ligands and targets.
		/// </summary>
		private void GetLigandsAndTargets() 
		{
			//Store ligands and targets.
			ligands.Clear();
			// Both lists are cleared first, so a system that is no longer a ligand/target system
			// ends up with empty lists, and the cache setup then turns the cache off.
			targets.Clear();
			
			if (MolecularSystem.IsLigandTargetSystem(false)) 
			{
				//Store ligands and targets.
				ligands.AddRange(MolecularSystem.GetMolecules(MoleculeType.Ligand));
				targets.AddRange(MolecularSystem.GetMolecules(MoleculeType.Target));
				// A ligand/target system must have at least one molecule of each kind, otherwise
				// initialization fails.
				if (ligands.Count == 0) 
				{
					throw new OperationFailedException ("Expected at least one ligand molecule, but cannot identify it", "Amber.GetLigandsAndTargets");
				}
				if (targets.Count == 0) 
				{
					throw new OperationFailedException ("Expected at least one target molecule, but cannot identify it", "Amber.GetLigandsAndTargets");
				}
			}
		}

		/// <summary>
		/// Prepares the ligand and target calculations.
		/// </summary>
		/// <param name="gridCenter">The center of the calculation grid.</param>
		/// <param name="gridRange">The range of the grid in angstrom (distance from ccenter to the boundaries of the grid).</param>
		/// <param name="gridDelta">The delta between the grid points in angstrom.</param>
		public override void PrepareLigandTargetCalculations(Vector3D gridCenter, double gridRange, double gridDelta) 
		{
			// The cast to object forces a reference comparison, so an overloaded == operator on
			// Vector3D is not used.
			if((object)gridCenter == null)
				throw new ArgumentNullException ("gridCenter");

			// The cache must be built before the grid because the grid is sized by
			// ligandAtoms.Count.
			SetupLigandTargetCache();
			// The grid origin is the center minus half the range on each axis. For example, center
			// (10, 0, 0) with range 20 gives origin (0, -10, -10), so the grid spans 20 Å per
			// axis.
			energyGridLigandTarget = useEnergyGridLigandTarget? new EnergyGrid (gridCenter.X - gridRange/2.0, gridCenter.Y -  gridRange/2.0, gridCenter.Z - gridRange/2.0, gridRange, gridDelta, ligandAtoms.Count): null;
		}

		/// <summary>
		/// Sets up a cache containing the target and ligand atoms.
		/// </summary>
		private void SetupLigandTargetCache() 
		{
			//Store ligand and target atoms if appropriate.
			if (ligands.Count > 0 && targets.Count > 0) 
			{
				//Initialize the ligand atom and target atom caches.
				ligandAtoms = new List<Atom>(ligands.Count * 100);
				// The capacities are only presizing guesses of 100 atoms per ligand and 500 per
				// target; the lists grow as needed.
				targetAtoms = new List<Atom>(targets.Count * 500);

				for (int i = 0; i < ligands.Count; i ++) 
				{
					Molecule ligand = ligands[i];
					for (int j = 0; j < ligand.CountAtoms; j ++) 
					{
						Atom ligandAtom = ligand.GetAtom(j);
						// Only atoms marked as ligand or target that also carry nonbonded
						// parameters are cached, which matches the filter used in the uncached
						// branch.
						if (ligandAtom.HasMark(AtomMarkers.Ligand) && ligandAtom.ForceFieldParam != null) 
							ligandAtoms.Add(ligandAtom);
					}
				}

				for (int i = 0; i < targets.Count; i ++) 
				{
					Molecule target = targets[i];
					for (int j = 0; j < target.CountAtoms; j ++) 
					{
						Atom targetAtom = target.GetAtom(j);
						if (targetAtom.HasMark(AtomMarkers.Target) && targetAtom.ForceFieldParam != null)
							targetAtoms.Add(targetAtom);
					}
				}
                // The cache is enabled only when there is at least one ligand and at least one
                // target; otherwise the molecule walk is used.
                useLigandTargetCache = true;
			} 
			else
                useLigandTargetCache = false;
		}

		/// <summary>
		/// Calculates the type of a particular atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="molecule">The molecule that contains the atom.</param>
		private void CalcAtomType (Atom atom, Molecule molecule) 
		{
			bool isTypeFound = false;
			// Rules are tried in list order and the first full match wins, so a more specific rule
			// must come before a more general one for the same element. A rule matches only when
			// its element, hybridization, all ring sizes and all substructures match.
			for (int i = 0; i < typeRules.Count; i ++) 
			{
				TypeRule rule = typeRules[i];
				bool isElementEqual = rule.Element == atom.Element;
				if (isElementEqual) 
				{
					// Hybridization.none in a rule means any hybridization is accepted.
					bool isHybridizationEqual = (rule.Hybridization != Hybridization.none)? IsHybridization(atom,rule.Hybridization): true;
					if (isHybridizationEqual) 
					{
						bool isRingSizeEqual = true;

						int[] ringSizes = rule.RingSizes;
						//If ring sizes are specified: 
						//Check whether a rule applies for the atom being in a ring of particular size.
						if (ringSizes.Length > 0) 
						{
							// Every listed ring size must apply: an atom must lie in a ring of
							// each given size, not just one of them.
							for (int k = 0; k < ringSizes.Length; k ++) 
							{
								if(!IsInRing(atom,molecule,ringSizes[k])) 
								{
									isRingSizeEqual = false;
									break;
								}
							}
						}

						if (isRingSizeEqual) 
						{
							bool isConnectedToEqual = true;

							//If substructures are specified: 
							//Check whether atom's neighbours are the specified substructures.
							Molecule[] subStructures = rule.SubStructures;
							if (subStructures.Length > 0) 
							{
								for (int k = 0; k < subStructures.Length; k ++) 
								{
									// The first atom of each substructure is anchored to the atom
									// being typed during the mapping.
									if (!IsConnectedTo(atom,molecule,subStructures[k].GetAtom(0),subStructures[k])) 
									{
										isConnectedToEqual = false;
										break;
									}
								}
							}

							if (isConnectedToEqual) 
							{
								atom.MechanicsType = rule.AtomType;
								isTypeFound = true;
								break;
							}
						}
					}
				}					
			}
			if (!isTypeFound) 
			{
				// "**" marks an atom that no rule matched. EnsureAtomTypes later replaces any type
				// that is not valid with the default type.
				atom.MechanicsType = "**";
			}
		}

		/// <summary>
		/// Checks whether a particular atom is connected to specified structure.
		/// </summary>
		/// <param name="atom">The base atom.</param>
		/// <param name="molecule">The molecule that contains the atom.</param>
		/// <param name="subStructureAtom">The base atom of the specified structure.</param>
		/// <param name="subStructure">The specified structure.</param>
		/// <returns>True, if the base atom is connected to the specified structure.</returns>
		private bool IsConnectedTo(Atom atom, Molecule molecule, Atom subStructureAtom, Molecule subStructure) 
		{
			StructureMapper mapper = new StructureMapper();
			// Relaxed atom and bond type matching lets substructures match without exact atom and
			// bond types.
			mapper.StrictAtomMatch = false;
			mapper.StrictBondTypeMatch = false;

			//Return true, if the atom is connected to the structure.
			return mapper.Map (subStructure, molecule, subStructureAtom, atom);
		}

		/// <summary>
		/// Checks whether an atom has a particular hybridization.
		/// </summary>
		/// <param name="atom">The atom to check.</param>
		/// <param name="hybridization">The hybridization type.</param>
		/// <returns>True if the atom has the particular hybridization, False if not.</returns>
		static private bool IsHybridization(Atom atom, Hybridization hybridization) 
		{
			// Hybridization is derived only from bond orders. For example, one triple bond gives
			// sp, two double bonds give sp, one double bond gives sp2, and two aromatic bonds give
			// sp2.
			int c2 =  atom.GetCountBonds(BondType.Double);
			int c3 = atom.GetCountBonds(BondType.Triple);
			int c4 = atom.GetCountBonds(BondType.Aromatic);

			switch (hybridization) 
			{
				case Hybridization.sp:
					// An atom with one double bond and one triple bond would pass the sp2 test
					// below as well as this sp test.
					return (c2 == 2 || c3 == 1);
				case Hybridization.sp2:
					return (c2 == 1 || c4 >= 2);
				case Hybridization.sp3: 
					// sp3 means the atom has no double, triple or aromatic bonds at all, whatever
					// the number of single bonds.
					return (c2 == 0 && c3 == 0 && c4 == 0);
			}
			// Hybridization.none and any other value not handled in the switch return false;
			// CalcAtomType never passes none here.
			return false;
		}

		/// <summary>
		/// Checks whether an atom is within a ring of particular size. 
		/// </summary>
		/// <param name="atom">The atom to check.</param>
		/// <param name="molecule">The molecule that contains the atom.</param>
		/// <param name="ringSize">The ring size to check against.</param>
		/// <returns>True, if the atom is within a ring of particular size, False if not.</returns>
		static private bool IsInRing (Atom atom, Molecule molecule, int ringSize) 
		{
			bool result = false;

			//Loop through all molecule rings.
			for (int i = 0; i < molecule.CountRings; i ++) 
			{
				Ring ring = molecule.GetRing(i);

				//Check whether the ring has a particular size.
				if (ring.Size == ringSize) 
				{
					//If the atom is a ring atom, return True.
					if (ring.IsRingAtom(atom)) 
					{
						result = true;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Assigns atom types for a given molecule.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		protected override void AssignAtomTypes (Molecule molecule) 
		{
			if (molecule == null) 
				throw new ArgumentNullException ("molecule");

			//Assign an atom type to each atom of the molecule by calling the CalcAtomType function. 
			//It is assumed that molecule part types are already calculated. 
			//The atom type is calculated using force field specific type rules.
			for (int i = 0; i < molecule.CountAtoms; i ++) 
			{
				Atom atom = molecule.GetAtom(i);
				CalcAtomType(atom, molecule);
			}
		}

		/// <summary>
		/// Assigns bond stretch parameters.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		protected override void AssignBondStretchParams(Molecule molecule) 
		{
			//Loop through all molecule bonds.
			if (molecule == null) 
				throw new ArgumentNullException ("molecule");
			
			for (int i = 0; i < molecule.CountBonds; i++) 
			{
				Bond bond = molecule.GetBond(i);
				// Each parameter is reset before the lookup, so a bond that can no longer be
				// assigned does not keep a stale parameter. The same reset happens for angles,
				// torsions and atoms below.
				bond.ForceFieldParam = null;

				//Check whether the bond stretch param can be assigned.
				if(CanAssignBondStretchParam(bond)) 
				{
					//Find the bond stretch parameter for the bond.
					//If the bond stretch parameter is found assign it to the bond. 
					//If not, throw an error.
					BondStretchParam bondStretchParam = forceFieldParams.FindBondStretchParam(bond);
					// A missing parameter aborts the whole assignment with an exception.
					// Parameters already assigned to earlier bonds stay in place.
					if (bondStretchParam != null) 
					{
						bond.ForceFieldParam = bondStretchParam;
					}
					else 
					{
						throw new OperationFailedException("Bond stretch parameter is not available: " + bond, "ForceFieldBase.AssignBondStretchParams");
					}
				}
			}
		}

		/// <summary>
		/// Assigns angle bend parameters.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		protected override void AssignAngleBendParams(Molecule molecule) 
		{
			//Loop through all molecule bond angels.
			if (molecule == null) 
				throw new ArgumentNullException ("molecule");
			
			for (int i = 0; i < molecule.CountBondAngles; i++) 
			{		
				BondAngle bondAngle =  molecule.GetBondAngle(i);
				bondAngle.ForceFieldParam = null;
				
				//Check whether the angle bend param can be assigned.
				if (CanAssignAngleBendParam(bondAngle)) 
				{
					//Find the angle bend parameter for the bond angle.
					//If the angle bend parameter is found assign it to the bond angle. 
					//If not, throw an error.
					AngleBendParam angleBendParam = forceFieldParams.FindAngleBendParam(bondAngle);
					if (angleBendParam != null) 
					{
						bondAngle.ForceFieldParam = angleBendParam;
					}
					else 
					{
						throw new OperationFailedException("Angle bend parameter is not available: "  + bondAngle, "ForceFieldBase.AssignAngleBendParams");
					}
				}
			}
		}

		/// <summary>
		/// Assigns torsional parameters.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		protected override void AssignTorsionalParams (Molecule molecule) 
		{
			//Loop through all molecule bond torsions.
			if (molecule == null) 
				throw new ArgumentNullException ("molecule");
			
			for (int i = 0; i < molecule.CountBondTorsions; i++) 
			{		
				BondTorsion bondTorsion =  molecule.GetBondTorsion(i);
				// A torsion may have several terms, which is why a list of parameters is stored.
				bondTorsion.ForceFieldParams = null;
				//Check whether the torsional params can be assigned.
				if (CanAssignTorsionalParams(bondTorsion)) 
				{
					//Find the torsional parameters for the bond torsion.
					//If the torsionl parameters are found assign it to the bond torsion. 
					//If not, throw an error.
					IList<TorsionalParam> torsionalParam = forceFieldParams.FindTorsionalParams(bondTorsion);
					if (torsionalParam != null) 
					{
						bondTorsion.ForceFieldParams = torsionalParam;
					}
					else 
					{
						throw new OperationFailedException("Torsional parameters are not available: "  + bondTorsion, "ForceFieldBase.AssignTorsionalParams");
					}
				}
			}
		}

		/// <summary>
		/// Assigns van der Waals parameters.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		protected override void AssignVanDerWaalsParams (Molecule molecule) 
		{
			//Loop through all atoms.
			if (molecule == null) 
				throw new ArgumentNullException ("molecule");

			for (int i = 0; i < molecule.CountAtoms; i++) 
			{
				Atom atom = molecule.GetAtom(i);
				// Clearing this also takes the atom out of the ligand/target energy, because every
				// branch there skips atoms with no ForceFieldParam.
				atom.ForceFieldParam = null;
				//Check whether the van der Waals params can be assigned.
				if (CanAssignVanDerWaalsParam(atom)) 
				{
					//Find the van der Waals parameters for the atom.
					//If the van der Waals parameters are found assign them to the atom. 
					//If not, throw an error.
					VanDerWaalsParam vanDerWaalsParam = forceFieldParams.FindVanDerWaalsParam (atom);
					if (vanDerWaalsParam != null) 
					{
						atom.ForceFieldParam = vanDerWaalsParam;
					}
					else 
					{
						throw new OperationFailedException("Nonbonded parameter is not available: "  + atom, "ForceFieldBase.AssignVanDerWaalsParams");
					}
				}
			}
		}

		/// <summary>
		/// H bonds are considered explicitely in Amber99 and no 
		/// extra params need to be assigned.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		protected override void AssignHBondParams (Molecule molecule) 
		{
		}

		/// <summary>
		/// Checks whether H bond parameters can be assigned.
		/// </summary>
		/// <param name="atomA">An H bond atom.</param>
		/// <param name="atomB">An H bond atom.</param>
		/// <returns>True if H bond parameters can be assigned.</returns>
		protected override bool CanAssignHBondParams (Atom atomA, Atom atomB) 
		{
			// Amber99 and Amber18Crown6 never get explicit H bond parameters. Other versions defer
			// to the base rule.
			return !(amberVersion == AmberVersion.Amber99 || amberVersion == AmberVersion.Amber18Crown6) && base.CanAssignHBondParams (atomA, atomB);
		}

		/// <summary>
		/// Checks whether mechanics atom types are valid and corrects them.
		/// </summary>
		/// <param name="molecule">The molecule to process.</param>
		protected override void EnsureAtomTypes (Molecule molecule) 
		{
			//Loop through all molecule atoms.
			for (int i = 0; i < molecule.CountAtoms; i ++) 
			{
				Atom atom = molecule.GetAtom(i);
				//If the atom type is incorrect use a default type.
				if (!forceFieldParams.IsValidAtomType(atom.MechanicsType)) 
				{
					// An empty type is replaced without a warning; only a type that is non-empty
					// but invalid is reported.
					if(atom.MechanicsType.Length > 0) 
					{
		                string warningText = "Invalid or unknown atom type: " + atom.MechanicsType + " at atom: " + atom + " - assigning a default type";
		                string title = string.Empty;
		                MessageHandler.Warning(warningText, title, false);
					}
					atom.MechanicsType = AmberParams.DefaultAtomType;
				}
			}
		}

		/// <summary>
		/// Loads force field parameters.
		/// </summary>
		/// <returns>True, if the force field parameters are successfully loaded.</returns>
		protected override bool LoadForceFieldParams() 
		{
            // Parameters and rules are loaded from disk only for the first instance of each
            // version. Later instances share the same objects, so changing them affects every
            // instance of that version.
            if (staticForceFieldParams[(int)amberVersion] == null) 
            {
                forceFieldParams = new AmberParams();
			    
				// All versions share the atom type file Am94_Typ.txt. Amber96 differs from Amber94
				// only in its torsion file.
				switch (amberVersion) 
			    {
				    case AmberVersion.Amber94:
					    forceFieldParams.LoadAtomTypes(Path.Combine(amberDirectory, "Am94_Typ.txt"));
					    forceFieldParams.LoadBondStretchParams(Path.Combine(amberDirectory, "Am94_Str.txt"));
					    forceFieldParams.LoadAngleBendParams(Path.Combine(amberDirectory, "Am94_Ben.txt"));
					    forceFieldParams.LoadTorsionalParams(Path.Combine(amberDirectory, "Am94_Tor.txt"));
					    forceFieldParams.LoadVanDerWaalsParams(Path.Combine(amberDirectory, "Am94_Nbd.txt"));
					    break;
				    case AmberVersion.Amber96:
					    forceFieldParams.LoadAtomTypes(Path.Combine(amberDirectory, "Am94_Typ.txt"));
					    forceFieldParams.LoadBondStretchParams(Path.Combine(amberDirectory, "Am94_Str.txt"));
					    forceFieldParams.LoadAngleBendParams(Path.Combine(amberDirectory, "Am94_Ben.txt"));
					    forceFieldParams.LoadTorsionalParams(Path.Combine(amberDirectory, "Am96_Tor.txt"));
					    forceFieldParams.LoadVanDerWaalsParams(Path.Combine(amberDirectory, "Am94_Nbd.txt"));
					    break;
				    case AmberVersion.Amber99:
					    forceFieldParams.LoadAtomTypes(Path.Combine(amberDirectory, "Am94_Typ.txt"));
					    forceFieldParams.LoadBondStretchParams(Path.Combine(amberDirectory, "Am99_Str.txt"));
					    forceFieldParams.LoadAngleBendParams(Path.Combine(amberDirectory, "Am99_Ben.txt"));
					    forceFieldParams.LoadTorsionalParams(Path.Combine(amberDirectory, "Am99_Tor.txt"));
					    forceFieldParams.LoadVanDerWaalsParams(Path.Combine(amberDirectory, "Am99_Nbd.txt"));
					    break;
				    case AmberVersion.Amber18Crown6:
					    forceFieldParams.LoadAtomTypes(Path.Combine(amberDirectory, "Am94_Typ.txt"));
					    forceFieldParams.LoadBondStretchParams(Path.Combine(amberDirectory, "Am18c6_Str.txt"));
					    forceFieldParams.LoadAngleBendParams(Path.Combine(amberDirectory, "Am18c6_Ben.txt"));
					    forceFieldParams.LoadTorsionalParams(Path.Combine(amberDirectory, "Am18c6_Tor.txt"));
					    forceFieldParams.LoadVanDerWaalsParams(Path.Combine(amberDirectory, "Am18c6_Nbd.txt"));
					    break;
			    }
                // One TypeRules.xml is used for every version, and it is read from the same
                // directory.
                typeRules = LoadTypeRulesFromXml(Path.Combine(amberDirectory, "TypeRules.xml"));

                // The shared slots are filled only after every load has succeeded; a load that
                // throws leaves the slot empty, so the next attempt loads again.
                staticForceFieldParams[(int)amberVersion] = forceFieldParams;
				staticTypeRules[(int)amberVersion] = typeRules;
            }
            else 
            {
                forceFieldParams = staticForceFieldParams[(int)amberVersion];
                typeRules = staticTypeRules[(int)amberVersion];
            }
			return true;
		}

		/// <summary>
		/// Loads type rules from an XML file.
		/// </summary>
		/// <param name="path">The path of the type rules XML file.</param>
		/// <returns>The loaded type rules.</returns>
		static public List<TypeRule> LoadTypeRulesFromXml(string path) 
		{
			List<TypeRule> typeRules = new List<TypeRule>(100);

			//Load the type rules from an XML substructures file.
			XmlDocument xmlSubstructures = new XmlDocument();
			// With no resolver, the document cannot fetch external DTDs or entities while it
			// loads.
			xmlSubstructures.XmlResolver = null;
			xmlSubstructures.Load(path);
						
			XmlNode rootNode = xmlSubstructures.DocumentElement;
			// A root element with any other name yields an empty rule list instead of an error.
			if (string.Compare(rootNode.Name, "TypeRules") == 0) 
			{
				//Loop through all ForceField nodes.
				foreach (XmlNode node in rootNode.ChildNodes) 
				{
					if (string.Compare(node.Name, "ForceField") == 0) 
					{
						//Loop through all Rules nodes.
						foreach (XmlNode childNode in node.ChildNodes) 
						{
							if (string.Compare(childNode.Name, "Rules") == 0) 
							{
								// Each Rules node must have an Element attribute, and each Rule
								// must contain AtomType, IsHybridization, IsInRing and
								// IsConnectedTo. A missing node causes a NullReferenceException.
								string elementSymbol = childNode.Attributes["Element"].InnerText;
								PeriodicTable.Element element = PeriodicTable.GetElement(elementSymbol);
								
								//Loop through all Rule nodes.
								foreach (XmlNode ruleNode in childNode) 
								{
									if (string.Compare(ruleNode.Name, "Rule") == 0) 
									{
										//Create a new type rule.
										TypeRule typeRule = new TypeRule();
										typeRule.Element = element;
										
										XmlNode atomTypeNode = ruleNode.SelectSingleNode("AtomType");
										typeRule.AtomType = atomTypeNode.InnerText;
										XmlNode isHybridizationNode = ruleNode.SelectSingleNode("IsHybridization");
										// The text must match a Hybridization enum name exactly,
										// including case, or Enum.Parse throws.
										typeRule.Hybridization = (Hybridization) Enum.Parse(typeof(Hybridization), isHybridizationNode.InnerText);
									
										XmlNode isInRingNode = ruleNode.SelectSingleNode("IsInRing");
										foreach (XmlNode ringSizeNode in isInRingNode) 
										{
											if (string.Compare(ringSizeNode.Name, "RingSize") == 0) 
											{
												typeRule.AddRingSize(int.Parse (ringSizeNode.InnerText));
											}
										}

										XmlNode isConnectedToNode = ruleNode.SelectSingleNode("IsConnectedTo");
										foreach (XmlNode subStructureNode in isConnectedToNode) 
										{
											if (string.Compare(subStructureNode.Name, "SubStructure") == 0) 
											{
												// Each substructure is stored from its SMILES text,
												// which SaveTypeRulesToXml writes back from the
												// "SMILES" property.
												typeRule.AddSubStructure(subStructureNode.InnerText);
											}
										}

										typeRules.Add(typeRule);
									}
								}
							}
						}
					}
				}
			}

			return typeRules;
		}

		/// <summary>
		/// Saves type rules to an XML file.
		/// </summary>
		/// <param name="path">The path of the type rules XML file.</param>
		public void SaveTypeRulesToXml (string path) 
		{
			//Create a new XML document to save the type rules.
			XmlDocument xmlSubstructures = new XmlDocument();
			XmlDeclaration dec = xmlSubstructures.CreateXmlDeclaration("1.0", "UTF-8", null);
			// The document is still empty here, so root is null and InsertBefore appends the
			// declaration as the first node.
			XmlElement root = xmlSubstructures.DocumentElement;
			xmlSubstructures.InsertBefore(dec, root);
		    
			XmlElement typeRulesNode = xmlSubstructures.CreateElement("TypeRules");
			xmlSubstructures.AppendChild(typeRulesNode);
			
			XmlElement forceFieldNode = xmlSubstructures.CreateElement("ForceField");
			XmlAttribute forceFieldAttribute = xmlSubstructures.CreateAttribute("Name");
			forceFieldAttribute.Value = "Amber";
			forceFieldNode.Attributes.Append(forceFieldAttribute);
			typeRulesNode.AppendChild(forceFieldNode);

			//Loop through all periodic table elements.
			for (int i = 0; i < PeriodicTable.CountElements; i ++) 
			{
				PeriodicTable.Element element = PeriodicTable.GetElement(i);
				TypeRule[] typeRules = GetTypeRules(element);
				//Check whether type rules exist for the element.
				if (typeRules.Length > 0) 
				{
					//Create a new element node.
					XmlElement rulesNode = xmlSubstructures.CreateElement("Rules");
					XmlAttribute elementAttribute = xmlSubstructures.CreateAttribute("Element");
					elementAttribute.Value = PeriodicTable.GetAtomicSymbol(element);
					rulesNode.Attributes.Append(elementAttribute);
					forceFieldNode.AppendChild(rulesNode);
				
					//Loop through all type rules fo the element.
					for (int j = 0; j < typeRules.Length; j ++) 
					{
						TypeRule rule = typeRules[j];
					
						XmlElement ruleNode = xmlSubstructures.CreateElement("Rule");
						rulesNode.AppendChild(ruleNode);
					
						// A placeholder comment node is written into every rule.
						XmlComment comment = xmlSubstructures.CreateComment("Comment");
						ruleNode.AppendChild(comment);

						XmlElement atomTypeNode = xmlSubstructures.CreateElement("AtomType");
						XmlText atomTypeText = xmlSubstructures.CreateTextNode(rule.AtomType);
						atomTypeNode.AppendChild(atomTypeText);
						ruleNode.AppendChild(atomTypeNode);

						XmlElement isHybridizationNode = xmlSubstructures.CreateElement("IsHybridization");
						XmlText isHybridizationTextNode = xmlSubstructures.CreateTextNode(rule.Hybridization.ToString());
						isHybridizationNode.AppendChild(isHybridizationTextNode);
						ruleNode.AppendChild(isHybridizationNode);
				
						XmlElement isInRingNode = xmlSubstructures.CreateElement("IsInRing");
						int[] ringSizes = rule.RingSizes;
						for (int k = 0; k < ringSizes.Length; k ++) 
						{
							XmlElement ringSizeNode = xmlSubstructures.CreateElement("RingSize");
							XmlText ringSizeText = xmlSubstructures.CreateTextNode(ringSizes[k].ToString());
							ringSizeNode.AppendChild(ringSizeText);
							isInRingNode.AppendChild(ringSizeNode);
						}
						ruleNode.AppendChild(isInRingNode);

						XmlElement isConnectedToNode = xmlSubstructures.CreateElement("IsConnectedTo");
						Molecule[] subStructures = rule.SubStructures;
						for (int k = 0; k < subStructures.Length; k ++) 
						{
							XmlElement subStructureNode = xmlSubstructures.CreateElement("SubStructure");
							XmlText subStructureText = xmlSubstructures.CreateTextNode(subStructures[k].Properties["SMILES"]);
							subStructureNode.AppendChild(subStructureText);
							isConnectedToNode.AppendChild(subStructureNode);
						}
						ruleNode.AppendChild(isConnectedToNode);
					}
				}
			}

			//Save the file to disk.
			xmlSubstructures.Save(path);
		}

		/// <summary>
		/// Gets type rules specific to a passed element.
		/// </summary>
		/// <param name="element">A periodic element.</param>
		/// <returns>The type rules specific to a passed element.</returns>
		private TypeRule[] GetTypeRules (PeriodicTable.Element element) 
		{
			List<TypeRule> rules = new List<TypeRule>();

			for (int i = 0; i < typeRules.Count; i ++) 
			{
				TypeRule rule = typeRules[i];
				if (rule.Element == element) 
				{
					rules.Add(rule);
				}
			}

			return rules.ToArray();
		}

		/// <summary>
		/// Setups force field terms.
		/// </summary>
		/// <returns>True, if the force field term setup was sucessful.</returns>
		protected override bool SetupForceFieldTerms() 
		{
			switch (amberVersion) 
			{
				case AmberVersion.Amber94:
				case AmberVersion.Amber96:
				case AmberVersion.Amber99:
				case AmberVersion.Amber18Crown6:
					BondStretchTerm bondStretchTerm = new BondStretchTerm();
					AngleBendTerm angleBendTern = new AngleBendTerm();
					TorsionalTerm torsionalTern = new TorsionalTerm();
					VanDerWaalsTerm vdwTerm = new VanDerWaalsTerm();
					ElectroStaticTerm electrostaticTerm = new ElectroStaticTerm();
					SolvationTerm solvationTerm = new SolvationTerm();
					// The solvation term is added but disabled by default, so it contributes only
					// when it is enabled explicitly.
					solvationTerm.Enabled = false;
					Add(bondStretchTerm);
					Add(angleBendTern);
					Add(torsionalTern);
					Add(vdwTerm);
					Add(electrostaticTerm);
					Add(solvationTerm);
					break;
			}

			//Setup default scaling factors.
			SetScalingFactorsToDefault();
			//Set the scaling factors to energy terms.
			ProvideScalingFactorsToEnergyTerms();
		
			return true;
		}

		/// <summary>
		/// Sets scaling factors to default values.
		/// </summary>
		private void SetScalingFactorsToDefault() 
		{
			switch (amberVersion) 
			{
				case AmberVersion.Amber94:
				case AmberVersion.Amber96:
				case AmberVersion.Amber99:
					distanceDependendDielectric = true;
					dielectricScaleFactor = 1.0;
					// Amber94 to Amber99 use a distance-dependent dielectric, 0.833 for 1-4
					// electrostatics and 0.5 for 1-4 van der Waals. Amber18Crown6 uses a constant
					// dielectric and does not scale 1-4 interactions.
					electroStatic14ScaleFactor = 0.833;
					vanDerWaals14ScaleFactor = 0.5;
					vanDerWaalsRepulsiveScaleFactor = 1.0;
					break;
				case AmberVersion.Amber18Crown6:
					distanceDependendDielectric = false;
					dielectricScaleFactor = 1.0;
					electroStatic14ScaleFactor = 1.0;
					vanDerWaals14ScaleFactor = 1.0;
					vanDerWaalsRepulsiveScaleFactor = 1.0;
					break;
			}
		}

		/// <summary>
		/// Provides scaling factors to energy terms.
		/// </summary>
		private void ProvideScalingFactorsToEnergyTerms () 
		{
			VanDerWaalsTerm vdwTerm = GetForceFieldTerm(EnergyType.VanDerWaals) as VanDerWaalsTerm;
			if (vdwTerm != null) 
			{
				vdwTerm.VanDerWaals14ScaleFactor = vanDerWaals14ScaleFactor;
				vdwTerm.VanDerWaalsRepulsiveScaleFactor = vanDerWaalsRepulsiveScaleFactor;
			}

			ElectroStaticTerm electroStaticTerm = GetForceFieldTerm(EnergyType.ElectroStatic) as ElectroStaticTerm;
			if (electroStaticTerm != null) 
			{
				electroStaticTerm.DistanceDependendDielectric = distanceDependendDielectric;
				electroStaticTerm.DielectricScaleFactor = dielectricScaleFactor;
				electroStaticTerm.ElectroStatic14ScaleFactor = electroStatic14ScaleFactor;
			}
		}
		
		/// <summary>
		/// Provides access to force field parameters.
		/// </summary>
		internal override IForceFieldParamProvider ForceFieldParamProvider 
		{
			get 
			{
				return forceFieldParams;
			}
		}

		/// <summary>
		/// Called in response to the MoleculeTypeChanged event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void HandleMoleculeTypeChanged(MoleculeEventArgs e) 
		{
			// After a molecule type change, the ligand and target lists are rebuilt. The atom
			// cache is rebuilt only if it was in use, and this may turn it off. The energy grid
			// holds energies by the old ligand atom indexes and targets, so it is dropped until
			// PrepareLigandTargetCalculations builds it again.
			base.HandleMoleculeTypeChanged(e);
			//Re-detect ligands and targets.
			GetLigandsAndTargets();
			//Re-initialize the ligand-target cache if it is used.
			if (useLigandTargetCache) 
				SetupLigandTargetCache();
			energyGridLigandTarget = null;
		}

		/// <summary>
		/// Sets formal charges for residues that may have the charge of -1, 0 or +1. 
		/// The ionization state of the residues is determined based on their mechanical atom types.
		/// </summary>
		/// <param name="peptide">The peptide.</param>
		static public void SetResidueFormalCharges(Peptide peptide) 
		{
			if (peptide == null) 
				throw new ArgumentNullException ("peptide");

			//Loop through all amino acids in the peptide.
			for (int i = 0; i < peptide.CountAminoAcids; i ++) 
			{
				AminoAcid aminoAcid = peptide[i];

				//Check the amino acid type and apply the specific procedure for ARG, GLU, ASP, HIS e LYS amino acids.
				switch (aminoAcid.AminoAcidCode) 
				{
						//Lys.
					case AminoAcidCode.Lys:
						for (int j = 0; j < aminoAcid.CountAtoms; j ++) 
						{
							Atom atom = aminoAcid[j];
							//Check whether the atom has a mechanical type N3, type for the protonated amine.
							if (string.Compare(atom.MechanicsType, "N3") == 0) 
							{
								// Only atoms of type N3 in a lysine get a charge of +1.
								atom.Charge = 1.0;
							}
						}
						break;
						//Arg.
					case AminoAcidCode.Arg:
						for (int j = 0; j < aminoAcid.CountAtoms; j ++) 
						{
							Atom atom = aminoAcid[j];
							//Check whether the atom has a mechanical type N2, type for the delocalized amine.
							if (string.Compare(atom.MechanicsType, "N2") == 0) 
							{
								// An N2 atom with exactly one aromatic bond is treated as part of
								// the delocalized group and gets +0.5, so two such nitrogens add
								// up to +1.
								if (atom.GetCountBonds(BondType.Aromatic) == 1) 
									atom.Charge = 0.5;
							}
						}
						break;
						//His.
					case AminoAcidCode.His:
						for (int j = 0; j < aminoAcid.CountAtoms; j ++) 
						{
							Atom atom = aminoAcid[j];
							//Check whether the atom has a mechanical type NA, type for the delocalized amine.
							if (string.Compare(atom.MechanicsType, "NA") == 0) 
							{
								// An NA atom with exactly two aromatic bonds gets +0.5, so two
								// such nitrogens add up to +1.
								if (atom.GetCountBonds(BondType.Aromatic) == 2) 
									atom.Charge = 0.5;
							}
						}
						break;
						//Asp.
					case AminoAcidCode.Asp:
						for (int j = 0; j < aminoAcid.CountAtoms; j ++) 
						{
							Atom atom = aminoAcid[j];
							//Check whether the atom has a mechanical type O2, type for the delocalized acid.
							if (string.Compare(atom.MechanicsType, "O2") == 0) 
							{
								// Each carboxylate O2 with one aromatic bond gets -0.5, so the two
								// oxygens add up to -1. The same rule is applied to Glu below.
								if (atom.GetCountBonds(BondType.Aromatic) == 1) 
									atom.Charge = -0.5;
							}
						}
						break;
						//Glu.
					case AminoAcidCode.Glu:
						for (int j = 0; j < aminoAcid.CountAtoms; j ++) 
						{
							Atom atom = aminoAcid[j];
							//Check whether the atom has a mechanical type O2, type for the delocalized acid.
							if (string.Compare(atom.MechanicsType, "O2") == 0) 
							{
								if (atom.GetCountBonds(BondType.Aromatic) == 1) 
									atom.Charge = -0.5;
							}
						}
						break;
				}
			}
		}
	}
}
