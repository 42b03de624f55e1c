namespace Chemistry
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Text;

	using Space3D;
	using Mathematics;

	/// <summary>
	/// A ring in a molecule.
	/// The size of the ring must satisfy condition: n ≥ 3.
	/// In contrast to a molecule, all atoms of a ring structure are strictly
	/// primarily cyclic connected, e.g. atom i (i = 1...n) is connected with atoms
	/// (i - 1) and (i + 1) and so on.
	///	</summary>
	///
	///	<remarks>
	///	A ring must always be a non-branched structure.
	///	</remarks>
	///
	public class Ring
	{

		// -------------------------------------------------------------------
		// Members
		// -------------------------------------------------------------------

		public const double DefaultFlexibilityLimit = 0.25;

		private Molecule molecule = null;
		private List<Atom> atoms = null; //!< n ring atoms
		private List<Bond> bonds = null; //!< n endo ring bonds
		private List<BondAngle> bondAngles = null; //!< n endo ring bond angles
		private List<BondTorsion> bondTorsions = null; //!< n endo ring bond torsions
		// Required for calculating cartesian coordinates of substituents
		private List<Bond> exoBonds = null; //!< n exo ring bonds
		private List<BondAngle> exoBondAngles = null; //!< n exo ring bond angles
		private List<BondTorsion> exoBondTorsions = null; //!< n exo ring bond torsions

		// Ring coordinates of the ring
		private IRingCoordinates ringCoordinates = null;

		// Accessing ring internal coordinates:
		// - if true, uses the current force fields parameters for calculating cartesian coordinates
		// - if false, used the actual internal coordinate values for calculation
		private bool useForceFieldParameters = false;
		// Applied if ringCoordinatesType = RingCoordinatesType.LinearIterative:
		// - if true, removes close vdW contacts of an iterative ring structure, of possible
		// - if false, calculates an iterative ring structure with close vdW contacts
		private bool useRemovalOfCloseContacts = false;


		// -------------------------------------------------------------------
		// Object Lifecycle
		// -------------------------------------------------------------------

		public Ring(Molecule molecule, int[] ringAtomIds)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");
			if (ringAtomIds == null)
				throw new ArgumentNullException("ringAtomIds");
			if (ringAtomIds.Length < 3)
				throw new ArgumentException("The number of ring atoms must satisfy condition: n ≥ 3", "ringAtomIds");

			this.molecule = molecule;

			int n = ringAtomIds.Length;
			this.atoms = new List<Atom>(n);
			this.bonds = new List<Bond>(n);
			this.bondAngles = new List<BondAngle>(n);
			this.bondTorsions = new List<BondTorsion>(n);
			this.exoBonds = new List<Bond>(2 * n);
			this.exoBondAngles = new List<BondAngle>(5 * n);
			this.exoBondTorsions = new List<BondTorsion>(4 * n);

			// Get the ring atoms which copmprise the ring:
			for (int i = 0; i < n; i++)
			{
				Atom atom = this.molecule.FindAtom(ringAtomIds[i]);
				Debug.Assert(atom != null, "Ring atom not found: Id = " + ringAtomIds[i]);
				// The ring marker is set before any ordering; FindFirstRingBond relies on it to
				// recognise ring neighbours.
				atom.Mark(AtomMarkers.Ring); // !
				this.atoms.Add(atom);
			}

			// Get the ring bonds
			for (int i = 0; i < this.molecule.CountBonds; i++)
			{
				Bond bond = this.molecule.GetBond(i);
				// Any bond whose two atoms both lie in the ring counts, so a bond across the ring
				// would also be collected and then trip the count check below.
				if (this.atoms.Contains(bond.AtomA) && this.atoms.Contains(bond.AtomB))
				{
					bond.Mark(BondMarkers.Ring); // !
					this.bonds.Add(bond);
				}
			}

			// A simple cycle has exactly as many bonds as atoms; a mismatch means the given atoms
			// do not form one unbranched ring.
			if (this.atoms.Count != this.bonds.Count)
				throw new InvalidOperationException("Ring.Ring: The number of ring atoms differs from the number of ring bonds: " + atoms.Count + " <> " + bonds.Count);

			// Setup bonds, angles and torsions between ring atoms
			if (this.IsFlexible(Ring.DefaultFlexibilityLimit))
			{
				this.SetupInternalCoordinates();
			}
		}


		// -------------------------------------------------------------------
		// Private Methods
		// -------------------------------------------------------------------

		#region Methods / Private

		private void SetupInternalCoordinates()
		{
			// Order matters: SetupBonds reorders atoms and bonds, the endo lists are filled by
			// walking that order, and each exo setup excludes members of the endo lists, so those
			// lists must be complete first.
			this.SetupBonds();
			this.SetupBondAngles();
			this.SetupBondTorsions();
			this.SetupExoBonds();
			this.SetupExoBondAngles();
			this.SetupExoBondTorsions();
		}

		/// <summary>
		/// Picks the atom with the lowest Id so the ordering starts at the same atom whatever order
		/// the Ids were passed in.
		/// </summary>
		private Atom FindFirstRingAtom()
		{
			Atom firstRingAtom = null;
			int firstId = int.MaxValue;

			for (int i = 0; i < atoms.Count; i++)
			{
				Atom ringAtom = atoms[i];

				if (ringAtom.Id < firstId)
				{
					firstId = ringAtom.Id;
					firstRingAtom = ringAtom;
				}
			}

			return firstRingAtom;
		}

		/// <summary>
		/// Of the two ring neighbours, the one with the lower Id fixes the walking direction, which
		/// makes the ordering deterministic. Returns null if no ring bond touches the atom.
		/// </summary>
		private Bond FindFirstRingBond(Atom firstRingAtom)
		{
			Bond firstRingBond = null;
			int firstId = int.MaxValue;

			for (int i = 0; i < firstRingAtom.CountBonds; i++)
			{
				Bond bond = firstRingAtom.GetBond(i);
				if (bonds.Contains(bond))
				{
					Atom connectedWithFirst = bond.GetAtomConnectedTo(firstRingAtom);
					if (connectedWithFirst.HasMark(AtomMarkers.Ring))
					{
						if (connectedWithFirst.Id < firstId)
						{
							firstId = connectedWithFirst.Id;
							firstRingBond = bond;
						}
					}
				}
			}

			return firstRingBond;
		}

		/// <summary>
		/// Walks one step: the end of prevRingBond not yet in atomsProcessed is appended to it as a
		/// side effect, and the other ring bond at that atom is returned. Returns null when no such
		/// bond exists.
		/// </summary>
		private Bond FindNextRingBond(Bond prevRingBond, IList<Atom> atomsProcessed)
		{
			Bond nextRingBond = null;
			Atom nextUnprocessedAtom = null;

			// When both ends are unprocessed, as on the first step, AtomB wins; the first atom
			// must already be in atomsProcessed for the walk to leave from it.
			if (!atomsProcessed.Contains(prevRingBond.AtomA)) nextUnprocessedAtom = prevRingBond.AtomA;
			if (!atomsProcessed.Contains(prevRingBond.AtomB)) nextUnprocessedAtom = prevRingBond.AtomB;
			Debug.Assert(nextUnprocessedAtom != null, "Next unprocessed atom was not found: Ring.FindNextRingBond");

			for (int i = 0; i < bonds.Count; i++)
			{
				Bond nextBond = bonds[i];

				if (!nextBond.Equals(prevRingBond))
				{
					if (nextBond.AtomA.Equals(nextUnprocessedAtom))
					{
						nextRingBond = nextBond;
						atomsProcessed.Add(nextUnprocessedAtom);
					}
					if (nextBond.AtomB.Equals(nextUnprocessedAtom))
					{
						nextRingBond = nextBond;
						atomsProcessed.Add(nextUnprocessedAtom);
					}
				}

				if (nextRingBond != null)
				{
					break;
				}
			}

			return nextRingBond;
		}

		/// <summary>
		/// Orders the ring atoms (and bonds) in such a way, that for:
		/// - ring atom i: the index of the i-th atom is equal to i
		/// - ring bond i: bond i is connected with the atoms i (first) and (i + 1)mod n (second)
		/// </summary>
		private void SetupBonds()
		{
			List<Atom> orderedRingAtoms = new List<Atom>(this.atoms.Count);
			List<Bond> orderedRingBonds = new List<Bond>(this.bonds.Count);

			// Find the ring atom with the lowest Id
			Atom firstRingAtom = this.FindFirstRingAtom();
			Debug.Assert(firstRingAtom != null, "First ring atom was not found: Ring.SetupInternalCoordinates");
			orderedRingAtoms.Add(firstRingAtom);

			// Find the ring bond with exactly one atom equal to: firstRingAtom, and with the lowest Id
			Bond firstRingBond = this.FindFirstRingBond(firstRingAtom);
			Debug.Assert(firstRingBond != null, "First ring bond was not found: Ring.SetupInternalCoordinates");
			orderedRingBonds.Add(firstRingBond);

			//
			// Seek all other ring atoms connected in sequential order:
			//

			Bond prevRingBond = firstRingBond;
			bool finished = false;
			while (!finished)
			{
				Bond nextBond = this.FindNextRingBond(prevRingBond, orderedRingAtoms);

				if (nextBond != null)
				{
					// A bond back to the first atom closes the cycle; for a ring of n atoms this
					// happens after n bonds have been added.
					if (nextBond.Contains(firstRingAtom))
					{
						orderedRingBonds.Add(nextBond);
						finished = true;
					}
					else
					{
						orderedRingBonds.Add(nextBond);
						prevRingBond = nextBond;
					}
				}
				else
				{
					finished = true;
				}
			}

			// An incomplete walk means the bonds do not form one closed chain through every atom.
			if (orderedRingAtoms.Count != this.atoms.Count)
				throw new Base.OperationFailedException("The list of subsquently ordered ring atoms is incomplete", "Ring.SetupBonds");
			if (orderedRingBonds.Count != this.bonds.Count)
				throw new Base.OperationFailedException("The list of subsequently ordered ring bonds is incomplete", "Ring.SetupBonds");

			// Replaced only after both checks pass, so a failed ordering leaves the previous lists
			// untouched.
			this.atoms = orderedRingAtoms;
			this.bonds = orderedRingBonds;
		}

		private void SetupBondAngles()
		{
			// Get the ring bond angles:
			for (int i = 0; i < this.atoms.Count; i++)
			{
				Atom atom = this.atoms[i];

				for (int j = 0; j < this.molecule.CountBondAngles; j++)
				{
					BondAngle bondAngle = this.molecule.GetBondAngle(j);

					// Only angles whose two bonds are both ring bonds count as endo; one is
					// expected per atom, in atom order.
					if (bondAngle.IsCentralAtom(atom))
					{
						if (bonds.Contains(bondAngle.BondA) && bonds.Contains(bondAngle.BondB))
							this.bondAngles.Add(bondAngle);
					}
				}
			}

			if (this.bondAngles.Count != this.atoms.Count)
				throw new Base.OperationFailedException("The number of endo bond angles differs from the size of the ring", "Ring.SetupBondAngles");
		}

		private void SetupBondTorsions()
		{
			// Get the ring bond torsions:
			for (int i = 0; i < this.bonds.Count; i++)
			{
				Bond bond = this.bonds[i];

				for (int j = 0; j < this.molecule.CountBondTorsions; j++)
				{
					BondTorsion bondTorsion = this.molecule.GetBondTorsion(j);

					// We consider only bond torsions with a central bond for determining ring bond torsions:
					// (This interpretation is lost in macrocycle compounds!)
					if (bondTorsion.IsCentralBond(bond))
					{
						// Endo torsions have all three bonds in the ring; exactly one per ring
						// bond is required.
						if (bonds.Contains(bondTorsion.BondA) && bonds.Contains(bondTorsion.BondC))
							bondTorsions.Add(bondTorsion);
					}
				}
			}

			if (this.bondTorsions.Count != this.atoms.Count)
				throw new Base.OperationFailedException("The number of endo bond torsions differs from the size of the ring", "Ring.SetupBondTorsions");
		}

		private void SetupExoBondTorsions()
		{
			// Get the exo one-center bond torsions:
			for (int i = 0; i < bonds.Count; i++)
			{
				Bond bond = bonds[i];

				for (int j = 0; j < molecule.CountBondTorsions; j++)
				{
					BondTorsion bondTorsion = molecule.GetBondTorsion(j);

					// We consider only bond torsions with a central bond for determining exo bond torsions:
					// (This interpretation is lost in macrocycle compounds!)
					if (bondTorsion.IsCentralBond(bond))
					{
						// Everything around a ring bond that is not endo is kept as exo, for
						// example ring atom to substituent torsions.
						if (!this.bondTorsions.Contains(bondTorsion))
							this.exoBondTorsions.Add(bondTorsion);
					}
				}
			}
		}

		private void SetupExoBondAngles()
		{
			// Get the exo one-center bond angles:
			for (int i = 0; i < atoms.Count; i++)
			{
				Atom atom = atoms[i];

				for (int j = 0; j < molecule.CountBondAngles; j++)
				{
					BondAngle bondAngle = molecule.GetBondAngle(j);

					if(bondAngle.IsCentralAtom(atom))
					{
						if (!this.bondAngles.Contains(bondAngle))
							this.exoBondAngles.Add(bondAngle);
					}
				}
			}
		}

		private void SetupExoBonds()
		{
			// Get the exo bonds:
			for (int i = 0; i < atoms.Count; i++)
			{
				Atom atom = atoms[i];

				for (int j = 0; j < molecule.CountBonds; j++)
				{
					Bond bond = molecule.GetBond(j);

					if(bond.Contains(atom))
					{
						// Each exo bond is found once per ring atom it touches, so a bond linking
						// two ring atoms outside this ring is added twice.
						if (!this.bonds.Contains(bond))
							this.exoBonds.Add(bond);
					}
				}
			}
		}

		#endregion


		// -------------------------------------------------------------------
		// Public Methods
		// -------------------------------------------------------------------

		#region Methods / Public

		[Description("The size of the ring respective the number of ring atoms."),
		Category("General")]
		public int Size
		{
			get { return this.atoms.Count; }
		}

		public Atom GetAtom(int index)
		{
			return atoms[index];
		}

		public Bond GetBond(int index)
		{
			return bonds[index];
		}

		public int GetCountBonds(BondType bondType)
		{
			int count = 0;

			for (int i = 0; i < bonds.Count; i++)
			{
				if (bonds[i].BondType == bondType)
				{
					count++;
				}
			}

			return count;
		}

		public Bond[] GetRingBonds(Atom atom)
		{
			// Sized for the two ring bonds each ring atom has; an atom not in the ring yields two
			// nulls, and any third match would overflow the array.
			Bond[] ringBonds = new Bond[2];
			int count = 0;

			for (int j = 0; j < this.bonds.Count; j++)
			{
				Bond bond = bonds[j];
				if (bond.Contains(atom))
				{
					ringBonds[count++] = bond;
				}
			}

			return ringBonds;
		}

		/// <summary>
		/// Indicates whether the given atom is part of this ring.
		/// </summary>
		public bool IsRingAtom(Atom atom)
		{
			return atoms.Contains(atom);
		}

		/// <summary>
		/// Indicates whether the given bond is part of this ring.
		/// </summary>
		public bool IsRingBond(Bond bond)
		{
			return bonds.Contains(bond);
		}

		/// <summary>
		/// Calculates the flexibility [ f = 1 - 2 * (ncd / n) ] of this ring
		/// in terms of:
		/// - the numer of ring atoms: n
		/// - the a rather heuristic factor for conformational degrees of freedom: ncd
		/// </summary>
		/// <remarks>
		/// The flexibility: f ϵ [0, 1], where
		/// - f = 0.0: the ring can not be considered as flexible, i.e. the ring is very rigid, planar etc.
		/// - f = 1.0: ring is very flexible, since ring atoms are not involved in multiple bond pi-orbitals
		///
		/// The heuristic is as follows:
		/// - triple bond: plus two degrees of freedom
		/// - double or aromatic bond: plus one degree of freedom
		/// - ring atoms with no multiple bonds: no degree of freedom
		///
		/// In case of a two-center bond linked ring:
		/// - never interpret the linking bond as degree of freedom
		/// </remarks>
		public double GetFlexibility()
		{
			// Three-membered rings are treated as rigid whatever their bonds.
			if (this.atoms.Count == 3)
			{
				return 0.0;
			}
			else
			{
				if (this.IsAromatic())
				{
					return 0.0;
				}
				else
				{
					// Each multiple or aromatic bond counts once. For example, a six-ring with one
					// double bond gives 1 - 2 * (1/6) ≈ 0.67; three double bonds give 0.
					double ncd = GetCountBonds(BondType.Double) + GetCountBonds(BondType.Triple) + GetCountBonds(BondType.Aromatic);
					double n = this.bonds.Count;
					double flexibility = 1.0 - 2.0 * (ncd / n);
					// Clamped so that more than half unsaturated bonds still yields 0 and stays
					// inside [0, 1].
					if (flexibility < 0.0) flexibility = 0.0;
					return flexibility;
				}
			}
		}

		public bool IsAromatic()
		{
			// Every ring bond must be aromatic; a single non-aromatic bond makes the whole ring
			// non-aromatic.
			bool isAromatic = true;

			for (int i = 0; i < bonds.Count; i++)
			{
				if (bonds[i].BondType != BondType.Aromatic)
				{
					isAromatic = false;
					break;
				}
			}

			return isAromatic;
		}

		/// <summary>
		/// Indicates whether or not the ring is "flexible", in terms of the given
		/// limit of flexibility.
		/// A ring structure often can be considered as planar and rigid if flexibility
		/// is not greater than 0.25.
		/// </summary>
		public bool IsFlexible(double flexibility)
		{
			// The limit must lie in [0, 1]; the ring is flexible when its flexibility is at least
			// the limit, so a limit of 0 accepts every ring.
			if (flexibility < 0.0 || flexibility > 1.0)
				throw new ArgumentOutOfRangeException("flexibility", "The flexibility of a ring must satisfy condition: f ϵ [0, 1]");

			return (this.GetFlexibility() >= flexibility);
		}

		#endregion


		#region Methods / Properties - Public / Ring Coordinates

		[Description("The method to calculate cartesian coordinates X {x1, x2...x3N} of the N ring atoms " +
			"from a set of independend variables Q {q1, q2...qN*}."),
		Category("Ring Coordinates")]
		public RingCoordinatesType RingCoordinatesType
		{
			get { return this.HasRingCoordinates ? ringCoordinates.RingCoordinatesType : RingCoordinatesType.None; }
		}

		[Description("Indicates whether the cartesian coordinates of the ring atoms can be calculated via a specific kind of ring coordinates."),
		Category("Ring Coordinates")]
		public bool HasRingCoordinates
		{
			get { return this.ringCoordinates != null; }
		}

		[Description("The number of ring coordinates. This is equivalent to the number of (real) degrees of freedom of the ring."),
		Category("Ring Coordinates")]
		public int CountRingCoordinates
		{
			get { return this.HasRingCoordinates ? this.ringCoordinates.CountRingCoordinates : 0; }
		}

		public double GetRingCoordinate(int index)
		{
			if (HasRingCoordinates)
				return ringCoordinates.GetRingCoordinate(index);
			else
				throw new InvalidOperationException("Ring.GetRingCoordinate: No ring coordinates available");
		}

		public void SetRingCoordinate(int index, double value)
		{
			if (HasRingCoordinates)
				ringCoordinates.SetRingCoordinate(index, value);
			else
				throw new InvalidOperationException("Ring.SetRingCoordinate: No ring coordinates available");
		}

		public double[] GetRingCoordinateDomain(int index)
		{
			if (HasRingCoordinates)
				return ringCoordinates.GetRingCoordinateDomain(index);
			else
				throw new InvalidOperationException("Ring.GetRingCoordinateDomain: No ring coordinates available");
		}

		[Description("The number of pseudo ring coordinates. Pseudo ring coordinates are numerically not continuous. " +
			"They solely can occupy a concrete number of different states, e.g. corner flapping."),
		Category("Ring Coordinates")]
		public int CountPseudoRingCoordinates
		{
			get { return this.HasRingCoordinates ? this.ringCoordinates.CountPseudoRingCoordinates : 0; }
		}

		public double GetPseudoRingCoordinate(int index)
		{
			if (this.HasRingCoordinates)
				return this.ringCoordinates.GetPseudoRingCoordinate(index);
			else
				throw new InvalidOperationException("Ring.GetPseudoRingCoordinate: No ring coordinates available");
		}

		public void SetPseudoRingCoordinate(int index, double value)
		{
			if (this.HasRingCoordinates)
				this.ringCoordinates.SetPseudoRingCoordinate(index, value);
			else
				throw new InvalidOperationException("Ring.SetPseudoRingCoordinate: No ring coordinates available");
		}

		public double[] GetPseudoRingCoordinateDomain(int index)
		{
			if (this.HasRingCoordinates)
				return this.ringCoordinates.GetPseudoRingCoordinateDomain(index);
			else
				throw new InvalidOperationException("Ring.GetPseudoRingCoordinateDomain: No ring coordinates available");
		}

		/// <remarks>
		/// - Step 1: Get the cartesian coordinates of all ring atoms from the ring coordinates
		///			by IRingCoordinates.GetCartesianCoordinates(...).
		/// - Step 2: Get the cartesian coordinates of all exo ring atoms from the cartesian
		///			coordinates of the ring atoms by MolecularModeller.CalculateSubstituentCoordinates3D(...)
		/// - Step 3: Recalculate all deterministic bonds, bond angles and bond torsions
		/// </remarks>
		public void InternalToCartesian()
		{
			// --------
			// Step 1: Get the cartesian coordinates of all ring atoms
			// --------

			if (this.HasRingCoordinates)
				ringCoordinates.CalculateCartesianCoordinates();
			else
				throw new InvalidOperationException("Ring.CalculateCartesianCoordinates: No ring coordinates available");

			// Ring atoms receive their positions before the substituents, which are placed
			// relative to them.
			ringCoordinates.GetCartesianCoordinates(this.atoms);

			// --------
			// Step 2: Get the cartesian coordinates of all exo ring atoms
			// --------

			// Apply ring coordinates:
			for (int i = 0; i < atoms.Count; i++)
			{
				Atom atom = atoms[i];

				// Collects neighbours that do not carry the ring marker, i.e. the substituents of
				// this atom.
				Atom[] exoAtoms = atom.GetConnectedAtoms(AtomMarkers.Ring, true);

				MolecularModeller.CalculateSubstituentCoordinates3D(atom, exoAtoms);
			}

			// --------
			// Step 3: Recalculate all deterministic ring internal values
			// --------

			for (int i = 0; i < this.bonds.Count; i++)
				if (bonds[i].IsDeterministic)
					bonds[i].Recalculate();

			for (int i = 0; i < this.bondAngles.Count; i++)
				if (bondAngles[i].IsDeterministic)
					bondAngles[i].Recalculate();

			for (int i = 0; i < this.bondTorsions.Count; i++)
				if (bondTorsions[i].IsDeterministic)
					bondTorsions[i].Recalculate();

			for (int i = 0; i < this.exoBonds.Count; i++)
				if (exoBonds[i].IsDeterministic)
					exoBonds[i].Recalculate();

			for (int i = 0; i < this.exoBondAngles.Count; i++)
				if (exoBondAngles[i].IsDeterministic)
					exoBondAngles[i].Recalculate();

			for (int i = 0; i < this.exoBondTorsions.Count; i++)
				if (exoBondTorsions[i].IsDeterministic)
					exoBondTorsions[i].Recalculate();
		}

		public void GetCartesianCoordinates(IList<Point3D> ringVertices)
		{
			if (this.HasRingCoordinates)
				ringCoordinates.GetCartesianCoordinates(ringVertices);
			else
				throw new InvalidOperationException("Ring.GetCartesianCoordinates: No ring coordinates available");
		}

		public void SetCartesianCoordinates(IList<Point3D> ringVertices)
		{
			if (this.HasRingCoordinates)
				ringCoordinates.SetCartesianCoordinates(ringVertices);
			else
				throw new InvalidOperationException("Ring.SetCartesianCoordinates: No ring coordinates available");
		}

		public void SetRingCoordinates(RingCoordinatesType ringCoordinatesType)
		{
			if (ringCoordinatesType == RingCoordinatesType.None)
			{
				this.ringCoordinates = null;
			}
			else if (
				ringCoordinatesType == RingCoordinatesType.FractalRecursive ||
				ringCoordinatesType == RingCoordinatesType.LinearIterative
				)
			{
				// Entry i is the length of bond i and the angle at atom i, so this relies on the
				// ordering done by SetupBonds and on one endo angle per atom.
				double[] param_r = new double[this.Size];
				double[] param_theta = new double[this.Size];

				if (this.useForceFieldParameters)
				{
					for (int i = 0; i < this.Size; i++)
					{
						param_r[i] = this.bonds[i].ForceFieldParam.EqDistance;
						param_theta[i] = this.bondAngles[i].ForceFieldParam.EqAngle;
					}
				}
				else
				{
					for (int i = 0; i < this.Size; i++)
					{
						param_r[i] = this.bonds[i].Value;
						param_theta[i] = this.bondAngles[i].Value;
					}
				}

				if (ringCoordinatesType == RingCoordinatesType.FractalRecursive)
				{
					this.ringCoordinates = new FractalRingCoordinates3D(this.Size, param_r, param_theta);
				}
				else if (ringCoordinatesType == RingCoordinatesType.LinearIterative)
				{
					// The current flag is copied on creation because the setter only reaches an
					// instance that already exists.
					this.ringCoordinates = new IterativeRingCoordinates3D(this.Size, param_r, param_theta);
					((IterativeRingCoordinates3D)this.ringCoordinates).UseRemovalOfCloseContacts = this.useRemovalOfCloseContacts;
				}
			}
			else
				throw new ArgumentException("Unable to create ring coordinates of type: " + ringCoordinatesType, "ringCoordinatesType");
		}

		public void CalculateRingCoordinates()
		{
			if (ringCoordinates != null)
			{
				// Ring coordinates are derived from the atoms' present cartesian positions;
				// without ring coordinates this call does nothing, unlike most members here, which
				// throw.
				ringCoordinates.SetCartesianCoordinates(atoms);
				ringCoordinates.CalculateRingCoordinates();
			}
		}

		[Browsable(false)]
		public RingCoordinateType GetRingCoordinateType(int index)
		{
			if (this.HasRingCoordinates)
			{
				// Only fractal ring coordinates provide coordinate types; any other kind throws
				// here.
				if (this.ringCoordinates is FractalRingCoordinates)
					return ((FractalRingCoordinates)this.ringCoordinates).GetRingCoordinateType(index);
				else
					throw new InvalidOperationException("A ring coordinate type is not available: " +
						"Current ring coordinates are not of type: " + RingCoordinatesType.FractalRecursive);
			}
			else
				throw new InvalidOperationException("Ring.GetRingCoordinateType: No ring coordinates available");
		}

		public RingCoordinateType GetPseudoRingCoordinateType(int index)
		{
			if (this.HasRingCoordinates)
			{
				if (this.ringCoordinates is FractalRingCoordinates)
					return ((FractalRingCoordinates)this.ringCoordinates).GetPseudoRingCoordinateType(index);
				else
					throw new InvalidOperationException("A ring coordinate type is not available: " +
						"Current ring coordinates are not of type: " + RingCoordinatesType.FractalRecursive);
			}
			else
				throw new InvalidOperationException("Ring.GetPseudoRingCoordinateType: No ring coordinates available");
		}

		public double GetInternalRingCoordinate(int index)
		{
			if (HasRingCoordinates)
				return ringCoordinates.GetInternalRingCoordinate(index);
			else
				throw new InvalidOperationException("Ring.GetRingCoordinate: No ring coordinates available");
		}

		[Description("Defines whether to use the optimal values for bond lengths and bond angles " +
			"of the current force field."),
		Category("Ring Coordinates")]
		public bool UseForceFieldParameters
		{
			get { return this.useForceFieldParameters; }
			set { this.useForceFieldParameters = value; }
		}

		[Description("Defines whether the method for calculating the cartesian coordinates of the ring atoms " +
				"should remove close v. d. Waals contacts, if possible."),
		Category("Ring Coordinates")]
		public bool UseRemovalOfCloseContacts
		{
			get { return this.useRemovalOfCloseContacts; }
			set
			{
				// The field is always stored, and the flag is forwarded only to an existing
				// iterative instance.
				if (this.useRemovalOfCloseContacts != value)
					this.useRemovalOfCloseContacts = value;

				if(this.ringCoordinates is IterativeRingCoordinates3D)
					((IterativeRingCoordinates3D)this.ringCoordinates).UseRemovalOfCloseContacts = value;
			}
		}

		#endregion


		#region Methods / Public - Output

		public void DebugOut()
		{
			DebugOutAtoms();
			DebugOutBonds(false);
			DebugOutBonds(true);
			DebugOutBondAngles(false);
			DebugOutBondAngles(true);
			DebugOutBondTorsions(false);
			DebugOutBondTorsions(true);
		}

		public void DebugOut(TextWriter outStream)
		{
			if (outStream == null)
				throw new ArgumentNullException("outStream");

			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < this.atoms.Count; i++)
				sb.Append(this.atoms[i] + " ");

			outStream.WriteLine(sb.ToString());
		}

		private void DebugOutAtoms()
		{
			Debug.WriteLine("Ring Atoms: " + atoms.Count);
			for (int i = 0; i < atoms.Count; i++)
			{
				Atom atom = atoms[i];
				Debug.WriteLine(atom);
			}
		}

		private void DebugOutBonds(bool exo)
		{
			Debug.WriteLine(exo ? "Exo Ring Bonds: " + this.exoBonds.Count : "Ring Bonds: " + this.bonds.Count);

			if (exo)
			{
				for (int i = 0; i < this.exoBonds.Count; i++)
				{
					Bond bond = this.exoBonds[i];
					Debug.WriteLine(bond);
					Debug.WriteLine("β(" + (i + 1) + ") = " + bond.Value.ToString("F4") + "Å");
				}
			}
			else
			{
				for (int i = 0; i < this.bonds.Count; i++)
				{
					Bond bond = this.bonds[i];
					Debug.WriteLine(bond);
					Debug.WriteLine("β(" + (i + 1) + ") = " + bond.Value.ToString("F4") + "Å");
				}
			}
		}

		private void DebugOutBondAngles(bool exo)
		{
			Debug.WriteLine(exo ? "Exo Ring Angles: " + this.exoBondAngles.Count : "Ring Angles: " + this.bondAngles.Count);

			if (exo)
			{
				for (int i = 0; i < this.exoBondAngles.Count; i++)
				{
					BondAngle bondAngle = this.exoBondAngles[i];
					Debug.WriteLine(bondAngle);
					Debug.WriteLine("α(" + (i + 1) + ") = " + MathExt.ToDegrees(bondAngle.Value).ToString("F2") + "°");
				}
			}
			else
			{
				for (int i = 0; i < this.bondAngles.Count; i++)
				{
					BondAngle bondAngle = this.bondAngles[i];
					Debug.WriteLine(bondAngle);
					Debug.WriteLine("α(" + (i + 1) + ") = " + MathExt.ToDegrees(bondAngle.Value).ToString("F2") + "°");
				}
			}
		}

		private void DebugOutBondTorsions(bool exo)
		{
			Debug.WriteLine(exo ? "Exo Ring Torsions: " + this.exoBondTorsions.Count : "Ring Torsions: " + this.bondTorsions.Count);

			if (exo)
			{
				for (int i = 0; i < this.exoBondTorsions.Count; i++)
				{
					BondTorsion bondTorsion = this.exoBondTorsions[i];

					if (bondTorsion.IsDeterministic)
					{
						Debug.WriteLine(bondTorsion);
						Debug.WriteLine("φ(" + (i + 1) + ") = " + MathExt.ToDegrees(bondTorsion.Value).ToString("F2") + "°");
					}
				}
			}
			else
			{
				for (int i = 0; i < this.bondTorsions.Count; i++)
				{
					BondTorsion bondTorsion = this.bondTorsions[i];

					if (bondTorsion.IsDeterministic)
					{
						Debug.WriteLine(bondTorsion);
						Debug.WriteLine("φ(" + (i + 1) + ") = " + MathExt.ToDegrees(bondTorsion.Value).ToString("F2") + "°");
					}
				}
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("Ring(");
			for (int i = 0; i < this.atoms.Count; i++)
			{
				if (i == 0)
					sb.Append(atoms[i]);
				else
					sb.Append(", " + atoms[i]);
			}
			sb.Append(")");

			return sb.ToString();
		}

		#endregion

	}
}
