using System;
using System.ComponentModel;
using System.Collections.Generic;
using Space3D;
using Mathematics;
using Base;
using static Chemistry.PeriodicTable;

namespace Chemistry
{
	/// <summary>Represents one or more discrete molecules.</summary>
	public class MolecularSystem : IMolecularSystem
	{

		#region Fields

		private string name = string.Empty;
		private List<Molecule> molecules = new List<Molecule>();

		#endregion

		#region MolecularSystem()

		/// <summary>Initializes a new instance of the <see cref="MolecularSystem"/> class.</summary>
		public MolecularSystem()
		{
		}

		#endregion

		#region MolecularSystem(MolecularSystem toCopy)

		/// <summary>
		/// Private copy constructor reached only through Clone. Each molecule is cloned, so the
		/// copy shares no Molecule instances with the source; event subscribers are not carried
		/// over.
		/// </summary>
		private MolecularSystem(MolecularSystem toCopy)
		{
			if (toCopy == null) throw new ArgumentNullException("toCopy");

			this.name = toCopy.name;
			for (int i = 0; i < toCopy.molecules.Count; i++) this.molecules.Add(toCopy.molecules[i].Clone());
		}

		#endregion

		#region Clone()

		/// <summary>Returns a deep copy of this <see cref="MolecularSystem"/>.</summary>
		public MolecularSystem Clone()
		{
			return new MolecularSystem(this);
		}

		#endregion


		#region Event - MoleculeAdded

		private EventHandler<MoleculeAddedEventArgs> _MoleculeAdded = null;

		/// <summary>Occurs when a molecule is added to the molecular system.</summary>
		public event EventHandler<MoleculeAddedEventArgs> MoleculeAdded
		{
			add
			{
				EventHandler<MoleculeAddedEventArgs> oldHandler;
				EventHandler<MoleculeAddedEventArgs> newHander;

				do
				{
					// Lock-free subscribe: read the current invocation list, build a combined one,
					// and publish it only if no other thread replaced the field in between;
					// otherwise retry with the newer list.
					oldHandler = this._MoleculeAdded;
					newHander = (EventHandler<MoleculeAddedEventArgs>)Delegate.Combine(oldHandler, value);
				}
				while (oldHandler != System.Threading.Interlocked.CompareExchange<EventHandler<MoleculeAddedEventArgs>>(ref this._MoleculeAdded, newHander, oldHandler));
			}
			remove
			{
				EventHandler<MoleculeAddedEventArgs> oldHandler;
				EventHandler<MoleculeAddedEventArgs> newHander;

				do
				{
					// Same compare-and-swap retry as in add, so a concurrent subscribe or
					// unsubscribe is never lost.
					oldHandler = this._MoleculeAdded;
					newHander = (EventHandler<MoleculeAddedEventArgs>)Delegate.Remove(oldHandler, value);
				}
				while (oldHandler != System.Threading.Interlocked.CompareExchange<EventHandler<MoleculeAddedEventArgs>>(ref this._MoleculeAdded, newHander, oldHandler));
			}
		}

		#endregion

		#region Event - MoleculeRemoved

		private EventHandler<MoleculeRemovedEventArgs> _MoleculeRemoved = null;

		/// <summary>Occurs when a molecule is removed from the molecular system.</summary>
		public event EventHandler<MoleculeRemovedEventArgs> MoleculeRemoved
		{
			add
			{
				EventHandler<MoleculeRemovedEventArgs> oldHandler;
				EventHandler<MoleculeRemovedEventArgs> newHander;

				do
				{
					oldHandler = this._MoleculeRemoved;
					newHander = (EventHandler<MoleculeRemovedEventArgs>)Delegate.Combine(oldHandler, value);
				}
				while (oldHandler != System.Threading.Interlocked.CompareExchange<EventHandler<MoleculeRemovedEventArgs>>(ref this._MoleculeRemoved, newHander, oldHandler));
			}
			remove
			{
				EventHandler<MoleculeRemovedEventArgs> oldHandler;
				EventHandler<MoleculeRemovedEventArgs> newHander;

				do
				{
					oldHandler = this._MoleculeRemoved;
					newHander = (EventHandler<MoleculeRemovedEventArgs>)Delegate.Remove(oldHandler, value);
				}
				while (oldHandler != System.Threading.Interlocked.CompareExchange<EventHandler<MoleculeRemovedEventArgs>>(ref this._MoleculeRemoved, newHander, oldHandler));
			}
		}

		#endregion

		#region Event - MoleculesRemoved

		private EventHandler<MoleculesRemovedEventArgs> _MoleculesRemoved = null;

		/// <summary>Occurs when multiple molecules are removed from the molecular system.</summary>
		public event EventHandler<MoleculesRemovedEventArgs> MoleculesRemoved
		{
			add
			{
				EventHandler<MoleculesRemovedEventArgs> oldHandler;
				EventHandler<MoleculesRemovedEventArgs> newHander;

				do
				{
					oldHandler = this._MoleculesRemoved;
					newHander = (EventHandler<MoleculesRemovedEventArgs>)Delegate.Combine(oldHandler, value);
				}
				while (oldHandler != System.Threading.Interlocked.CompareExchange<EventHandler<MoleculesRemovedEventArgs>>(ref this._MoleculesRemoved, newHander, oldHandler));
			}
			remove
			{
				EventHandler<MoleculesRemovedEventArgs> oldHandler;
				EventHandler<MoleculesRemovedEventArgs> newHander;

				do
				{
					oldHandler = this._MoleculesRemoved;
					newHander = (EventHandler<MoleculesRemovedEventArgs>)Delegate.Remove(oldHandler, value);
				}
				while (oldHandler != System.Threading.Interlocked.CompareExchange<EventHandler<MoleculesRemovedEventArgs>>(ref this._MoleculesRemoved, newHander, oldHandler));
			}
		}

		#endregion

		#region Event - NameChanged

		private EventHandler _NameChanged = null;

		/// <summary>Occurs when the <see cref="Name"/> property changed of the molecular system.</summary>
		public event EventHandler NameChanged
		{
			add
			{
				EventHandler oldHandler;
				EventHandler newHander;

				do
				{
					oldHandler = this._NameChanged;
					newHander = (EventHandler)Delegate.Combine(oldHandler, value);
				}
				while (oldHandler != System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._NameChanged, newHander, oldHandler));
			}
			remove
			{
				EventHandler oldHandler;
				EventHandler newHander;

				do
				{
					oldHandler = this._NameChanged;
					newHander = (EventHandler)Delegate.Remove(oldHandler, value);
				}
				while (oldHandler != System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._NameChanged, newHander, oldHandler));
			}
		}

		#endregion


		#region Property - Center

		/// <summary>Gets the <see cref="Vector3D"/> representing the center of this microstate.</summary>
		[Browsable(false)]
		public Vector3D Center
		{
			get { return CalcCenter(); }
		}

		#endregion

		#region Property - CountMolecules

		/// <summary>Gets the number of DISCRET molecules in this molecular system.</summary>
		[Category("Molecules"), Description("The number of discrete molecules building up the molecular system.")]
		public int CountMolecules
		{
			get { return molecules.Count; }
		}

		#endregion

		#region Property - this[int index] : Molecule

		/// <summary>Gets the molecule at the specified index.</summary>
		[Browsable(false)]
		public Molecule this[int index]
		{
			get { return molecules[index]; }
		}

		#endregion

		#region Property - Name

		/// <summary>Gets or sets the name of this instance.</summary>
		/// <exception cref="ArgumentNullException">value is null.</exception>
		[Category("General"), Description("The name of the molecular system.")]
		public string Name
		{
			get { return this.name; }
			set
			{
				if (value == null) throw new ArgumentNullException("Name");
				// An ordinal comparison decides the change, so NameChanged fires only when the
				// text really differs; assigning the same name raises no event.
				if (String.Compare(this.name, value) != 0)
				{
					this.name = value;
					if (this._NameChanged != null) this._NameChanged(this, new EventArgs());
				}
			}
		}

		#endregion

		#region Property - CountCartesianCoordinates

		/// <summary>Gets the number of 3N cartesian coordinates according to the number of atoms building up the molecule.</summary>
		[Description("The number of the 3N cartesian coordinates.")]
		[Category("Geometry")]
		public int CountCartesianCoordinates
		{
			// Three coordinates per atom, for example 10 atoms give 30 values.
			get { return 3 * this.CountAtoms; }
		}

		#endregion

		#region function - GetCartesianCoordinates() : double[]

		/// <summary>Constructs a <see cref="Double"/> array which represents the cartesian cooridnates of the molecule.</summary>
		/// <remarks>The returned array has a length of 3 * <see cref="CountAtoms">CountAtoms</see> (3N). Each atom is
		/// represented by three consecutive values, its X-, Y- and Z-coordinate.</remarks>
		public double[] GetCartesianCoordinates()
		{
			// The array is filled molecule by molecule in list order, so coordinate positions
			// depend on the current molecule order; ReorderByMoleculeTypes changes that mapping.
			int xyzCount = this.CountCartesianCoordinates;
			if (xyzCount > 0)
			{
				double[] xyz = new double[xyzCount];
				int index = 0;
				for (int i = 0; i < molecules.Count; i++)
				{
					Molecule molecule = molecules[i];
					for (int j = 0; j < molecule.CountAtoms; j++)
					{
						Atom atom = molecule.GetAtom(j);
						xyz[index++] = atom.X;
						xyz[index++] = atom.Y;
						xyz[index++] = atom.Z;
					}
				}
				return xyz;
			}
			else
				return new double[0];
		}

		#endregion

		#region function - SetCartesianCoordinates(double[] xyz)

		/// <summary>Sets the cartesian cooridnates of the molecule.</summary>
		/// <param name="xyz"><see cref="Double">Double</see> array with 3N coordinates which represents the cooridnates.</param>
		/// <remarks>The specified array must must have length of 3 * <see cref="CountAtoms">CountAtoms</see> (3N). Each atom is
		/// represented by three consecutive values, its X-, Y- and Z-coordinate.</remarks>
		/// <exception cref="ArgumentNullException">xyz is null.</exception>
		/// <exception cref="ArgumentException">The length of xyz is not 3N, where N is <see cref="CountAtoms"/>.</exception>
		public void SetCartesianCoordinates(double[] xyz)
		{
			if (xyz == null) throw new ArgumentNullException("xyz");

			// When the system has no atoms the length check is skipped, so any array, even a
			// non-empty one, is accepted and ignored.
			int xyzCount = this.CountCartesianCoordinates;
			if (xyzCount > 0)
			{
				// The array must use the same molecule and atom order as GetCartesianCoordinates,
				// otherwise coordinates land on the wrong atoms.
				if (xyz.Length != xyzCount) throw new ArgumentException("The number of the specified cartesian coordinates is incorrent", "xyz");

				int index = 0;
				for (int i = 0; i < molecules.Count; i++)
				{
					Molecule molecule = molecules[i];
					for (int j = 0; j < molecule.CountAtoms; j++)
					{
						Atom atom = molecule.GetAtom(j);
						atom.X = xyz[index++];
						atom.Y = xyz[index++];
						atom.Z = xyz[index++];
					}
				}
			}
		}

		#endregion


		#region function - CartesianToInternal()

		/// <summary>Recreates the internal coordinate system on the current cartesian atomic coordinates.</summary>
		/// <remarks>The molecule must have an internal coordinate system setuped via the <see cref="SetupInternalCoordinates">SetupInternalCoordinates</see> method
		/// or using a file format (*.hin), which supports internal coordiantes.</remarks>
		/// <exception cref="InvalidOperationException">No internal coordinate system has been setuped.</exception>
		public void CartesianToInternal()
		{
			for (int i = 0; i < molecules.Count; i++) molecules[i].CartesianToInternal();
		}

		#endregion

		#region function - InternalToCartesian()

		/// <summary>Recreates the current atomic cartesian coordinates on the current internal coordinate system.</summary>
		/// <remarks>The molecule must have an internal coordinate system setuped via the <see cref="SetupInternalCoordinates">SetupInternalCoordinates</see> method
		/// or using a file format (*.hin), which supports internal coordiantes.</remarks>
		/// <exception cref="InvalidOperationException">No internal coordinate system has been setuped.</exception>
		public void InternalToCartesian()
		{
			for (int i = 0; i < molecules.Count; i++) molecules[i].InternalToCartesian();
		}

		#endregion


		#region function - SetupInternalCoordinates()

		/// <summary>Setups an internal coordinate system for this geometry.</summary>
		public void SetupInternalCoordinates()
		{
			for (int i = 0; i < molecules.Count; i++) molecules[i].SetupInternalCoordinates();
		}

		#endregion


		#region Property - CountBondTorsions

		/// <summary>Gets the number of <see cref="BondTorsion"/> instances of the molecule.</summary>
		[Browsable(false)]
		public int CountBondTorsions
		{
			get
			{
				int count = 0;

				for (int i = 0; i < molecules.Count; i++)
				{
					Molecule molecule = molecules[i];
					count += molecule.CountBondTorsions;
				}

				return count;
			}
		}

		#endregion

		#region Property - CountDeterministicBondTorsions

		/// <summary>Gets the number of deterministic <see cref="BondTorsion"/> instances of the molecule.</summary>
		[Browsable(false)]
		public int CountDeterministicBondTorsions
		{
			get
			{
				int count = 0;

				for (int i = 0; i < molecules.Count; i++)
				{
					Molecule molecule = molecules[i];
					count += molecule.CountDeterministicBondTorsions;
				}

				return count;
			}
		}

		#endregion

		#region function - GetBondTorsionValues(Vector<double> values)

		public bool GetBondTorsionValues(Vector<double> values, bool deterministicsOnly)
		{
			bool changed = false;
			// N is the total across all molecules; per-molecule counts below are written back to
			// back, so the first torsion of molecule k follows the last of molecule k-1.
			int N = deterministicsOnly ? this.CountDeterministicBondTorsions : this.CountBondTorsions;

			if (N > 0)
			{
				// Grows the vector to at least N entries before indexed writes.
				Vector<double>.EnsureVectorDimension(values, N);
				int index = 0;
				for (int i = 0; i < molecules.Count; i++)
				{
					Molecule molecule = molecules[i];
					int barriersCount = deterministicsOnly ? molecule.CountDeterministicBondTorsions : molecule.CountBondTorsions;
					for (int j = 0; j < barriersCount; j++) values[index++] = molecule.GetValueBondTorsion(j);
				}
			}

			// Always returns false; values is filled in place.
			return changed;
		}

		#endregion


		#region Property - CountAtoms

		/// <summary>Gets the number of <see cref="Atom"/> instances building up the molecule.</summary>
		[Browsable(false)]
		public int CountAtoms
		{
			get
			{
				int count = 0;
				for (int i = 0; i < molecules.Count; i++) count += molecules[i].CountAtoms;

				return count;
			}
		}

		#endregion

		#region function - GetAtom(int index) : Atom

		public Atom GetAtom(int index)
		{
			throw new System.NotImplementedException("MolecularSystem.GetAtom");
		}

		#endregion

		#region function - GetAtoms() : Atom[]

		/// <summary>Gets all atoms within this molecular system.</summary>
		public Atom[] GetAtoms()
		{
			int atomsCount = this.CountAtoms;
			if (atomsCount > 0)
			{
				Atom[] atoms = new Atom[atomsCount];
				int index = 0;
				for (int i = 0; i < molecules.Count; i++)
				{
					Molecule molecule = molecules[i];
					for (int j = 0; j < molecule.CountAtoms; j++)
					{
						atoms[index++] = molecule.GetAtom(j);
					}
				}

				return atoms;
			}
			else
				return new Atom[0];
		}

		#endregion

		#region function - GetAtomsExcept(Element element) : Atom[]

		/// <summary>Gets all atoms within this molecular system, except it own is of the specified <see cref="Element">Element</see>.</summary>
		public Atom[] GetAtomsExcept(Element element)
		{
			// Capacity is the full atom count, the upper bound when no atom matches the excluded
			// element.
			List<Atom> atoms = new List<Atom>(this.CountAtoms);
			for (int i = 0; i < molecules.Count; i++)
			{
				Molecule molecule = molecules[i];
				for (int j = 0; j < molecule.CountAtoms; j++)
				{
					Atom atom = molecule.GetAtom(j);
					if (atom.Element != element) atoms.Add(atom);
				}
			}

			return atoms.ToArray();
		}

		#endregion

		#region function - GetMovableAtoms() : Atom[]

		/// <summary>Gets all movable atoms within this molecular system.</summary>
		public Atom[] GetMovableAtoms()
		{
			List<Atom> atoms = new List<Atom>(this.CountAtoms);
			for (int i = 0; i < molecules.Count; i++)
			{
				Molecule molecule = molecules[i];
				// Atoms of a molecule with mechanics switched off never count as movable, whatever
				// their own marks.
				if (molecule.MechanicsActive)
				{
					for (int j = 0; j < molecule.CountAtoms; j++)
					{
						Atom atom = molecule.GetAtom(j);
						// Within an active molecule, only atoms without the Stationary mark are
						// movable. CountMovableAtoms applies the same two rules, so the two must
						// be kept in step.
						if (atom.HasMark(AtomMarkers.Stationary) == false)
						{
							atoms.Add(atom);
						}
					}
				}
			}

			return atoms.ToArray();
		}

		#endregion


		#region Property - CountMovableAtoms

		/// <summary>Gets the number of movable atoms within this molecular system.</summary>
		[Browsable(false)]
		public int CountMovableAtoms
		{
			get
			{
				int count = 0;
				for (int k = 0; k < molecules.Count; k++)
				{
					Molecule molecule = molecules[k];
					if (molecule.MechanicsActive)
					{
						for (int j = 0; j < molecule.CountAtoms; j++)
						{
							Atom atom = molecule.GetAtom(j);

							if (atom.HasMark(AtomMarkers.Stationary) == false)
							{
								count++;
							}
						}
					}
				}

				return count;
			}
		}

		#endregion

		#region Property - HasLonePairs

		/// <summary>Gets if the molecular system has lone pairs.</summary>
		[Browsable(false)]
		internal bool HasLonePairs
		{
			get
			{
				bool hasLonePairs = false;
				for (int k = 0; k < molecules.Count; k++)
				{
					if (molecules[k].HasLonePairs)
					{
						hasLonePairs = true;
						break;
					}
				}

				return hasLonePairs;
			}
		}

		#endregion


		#region function - RemoveLonePairs()

		internal void RemoveLonePairs()
		{
			for (int i = 0; i < molecules.Count; i++) molecules[i].RemoveLonePairs();
		}

		#endregion


		#region function - ResetAtomicForces()

		/// <summary>Resets the forces to zero acting on each <see cref="Atom">atom</see>.</summary>
		public void ResetAtomicForces()
		{
			for (int i = 0; i < molecules.Count; i++) molecules[i].ResetAtomicForces();
		}

		#endregion


		#region Property - CountBonds

		/// <summary>Gets the number of <see cref="Bond"/> instances of the molecular system.</summary>
		[Browsable(false)]
		public int CountBonds
		{
			get { throw new System.NotImplementedException("MolecularSystem.CountBonds"); }
		}

		#endregion

		#region function - GetBond(int) : Bond

		public Bond GetBond(int index)
		{
			throw new System.NotImplementedException("MolecularSystem.GetBond");
		}

		#endregion


		#region function - Add(Molecule molecule)

		/// <summary>Adds the specified molecule to this molecular system.</summary>
		/// <param name="molecule">The molecule to add.</param>
		/// <exception cref="ArgumentNullException"><i>molecule</i> is a null reference.</exception>
		/// <exception cref="DuplicateObjectException">The specified molecule already exists in this molecular system.</exception>
		public void Add(Molecule molecule)
		{
			if (molecule == null) throw new ArgumentNullException("molecule");
			// Duplicates are found by List.Contains, which uses the molecule's equality, so the
			// same instance cannot be added twice.
			if (this.Contains(molecule)) throw new DuplicateObjectException("Molecule is already part of the molecular system: " + molecule.Name, "molecule");

			this.molecules.Add(molecule);

			// MoleculeAdded is raised only after the molecule is in the list, so handlers already
			// see it as part of the system.
			if (this._MoleculeAdded != null)
				this._MoleculeAdded(this, new MoleculeAddedEventArgs(this, molecule));
		}

		#endregion

		#region function - Clear()

		/// <summary>Removes all molecules from the molecular system.</summary>
		public void Clear()
		{
			// Raises no removal event and leaves hydrogen bonds between the cleared molecules
			// untouched, unlike Remove.
			this.molecules.Clear();
		}

		#endregion

		#region function - Contains(Molecule molecule) : bool

		/// <summary>Returns if the specified molecule is part of this molecular system.</summary>
		/// <param name="molecule">The molecule to check.</param>
		public bool Contains(Molecule molecule)
		{
			return this.molecules.Contains(molecule);
		}

		#endregion

		#region function - Contains(MoleculeType type) : bool

		/// <summary>Returns if at least one molecule of the specified type is part of this molecular system exists.</summary>
		/// <param name="moleculeType">The molecule type to check.</param>
		public bool Contains(MoleculeType moleculeType)
		{
			return this.GetCountMolecules(moleculeType) > 0;
		}

		#endregion


		#region function - GetCountMolecules(MoleculeType moleculeType) : int

		/// <summary>Gets the numer of molecules of the specified type.</summary>
		/// <param name="moleculeType">The type of the molecules to count.</param>
		private int GetCountMolecules(MoleculeType moleculeType)
		{
			int count = 0;
			for (int i = 0; i < this.molecules.Count; i++)
				if (this.molecules[i].MoleculeType == moleculeType) count++;
			return count;
		}

		#endregion


		#region function - GetMolecule(int index, MoleculeType moleculeType) : Molecule

		/// <summary>Gets a <see cref="Molecule"/> of the specified type at the specified index.</summary>
		/// <param name="index">The index of the molecule in question.</param>
		/// <param name="moleculeType">One of the enumeration members <see cref="MoleculeType"/> which representes the kind of the molecule.</param>
		private Molecule GetMolecule(int index, MoleculeType moleculeType)
		{
			// Returns null when there is no molecule of the type or the index is past the last one
			// of that type; a negative index also yields null.
			Molecule molecule = null;

			int count = this.GetCountMolecules(moleculeType);
			if (count > 0)
			{
				int k = 0;
				// index counts only molecules of the given type, for example index 1 with type
				// Ligand gives the second ligand in list order.
				for (int i = 0; i < this.molecules.Count; i++)
				{
					Molecule m = this.molecules[i];
					if (m.MoleculeType == moleculeType)
					{
						if (k == index)
						{
							molecule = m;
							break;
						}
						else
							k++;
					}
				}
			}

			return molecule;
		}

		#endregion

		#region function - GetMolecule(int index) : Molecule

		/// <summary>Gets the molecule at the specified index.</summary>
		/// <param name="index">The index of the molecule to get. Must be in the range from zero to <see cref="CountMolecules">CountMolecules</see> minus one.</param>
		/// <exception cref="ArgumentOutOfRangeException">Specified index is not in the valid range.</exception>
		public Molecule GetMolecule(int index)
		{
			return molecules[index];
		}

		#endregion

		#region function - GetMolecules() : Molecule[]

		/// <summary>Returns a array which containes all molecules of the molecular system.</summary>
		public Molecule[] GetMolecules()
		{
			return this.molecules.ToArray();
		}

		#endregion

		#region function - GetMolecules(MoleculeType moleculeType) : Molecule

		/// <summary>Returns a array which containes all molecules of the molecular system with the specified <see cref="MoleculeType">type</see>.</summary>
		public Molecule[] GetMolecules(MoleculeType moleculeType)
		{
			List<Molecule> molecules = new List<Molecule>(this.molecules.Count);
			for (int i = 0; i < this.molecules.Count; i++)
			{
				if (this.molecules[i].MoleculeType == moleculeType) molecules.Add(this.molecules[i]);
			}

			return molecules.ToArray();
		}

		#endregion


		#region function - IndexOf(Molecule molecule) : int

		/// <summary>Gets the index value of the specified molecule within the molecular system.</summary>
		/// <param name="molecule">The molecule in question.</param>
		public int IndexOf(Molecule molecule)
		{
			return molecules.IndexOf(molecule);
		}

		#endregion


		#region function - Remove(Molecule molecule)

		/// <summary>Removes the specified molecule from this molecular system.</summary>
		/// <param name="molecule">The molecule to remove, must bee part of the molecular system.</param>
		/// <exception cref="ArgumentNullException">molecule is a null reference.</exception>
		/// <exception cref="InvalidOperationException">molecule is not part of this molecular system.</exception>
		public void Remove(Molecule molecule)
		{
			if (molecule == null) throw new ArgumentNullException("molecule");
			if ( ! this.Contains(molecule)) throw new InvalidOperationException("MolecularSystem.Remove: The specified molecule is not part of this molecular system: " + molecule.Name);

			this.DoRemove(molecule);
			if (this._MoleculeRemoved != null) this._MoleculeRemoved(this, new MoleculeRemovedEventArgs(this, molecule));
		}

		#endregion

		#region function - Remove(Molecule[] moleculesToRemove)

		/// <summary>Removes the specified molecule array from this molecular system.</summary>
		/// <param name="moleculesToRemove">The molecule array to remove, all molecules must bee part of the molecular system.</param>
		/// <exception cref="ArgumentNullException">molecule is a null reference.</exception>
		/// <exception cref="InvalidOperationException">molecule is not part of this molecular system.</exception>
		public void Remove(Molecule[] moleculesToRemove)
		{
			// Each molecule is checked just before its own removal, so if a later one is not in
			// the system, the earlier ones are already gone and MoleculesRemoved is not raised.
			if (moleculesToRemove == null) throw new ArgumentNullException("moleculesToRemove");

			if (moleculesToRemove.Length > 0)
			{
				for (int i = 0; i < moleculesToRemove.Length; i++)
				{
					Molecule molecule = moleculesToRemove[i];
					if (!this.Contains(molecule)) throw new InvalidOperationException("MolecularSystem.Remove: The specified molecule is not part of this molecular system: " + molecule.Name);

					this.DoRemove(molecule);
				}

				// One MoleculesRemoved event is raised for the whole array, not one
				// MoleculeRemoved per molecule.
				if (this._MoleculesRemoved != null) this._MoleculesRemoved(this, new MoleculesRemovedEventArgs(this, moleculesToRemove));
			}
		}

		#endregion

		#region function - DoRemove(Molecule molecule)

		private void DoRemove(Molecule molecule)
		{
			// The molecule is taken out first, so the loop below only visits the remaining
			// molecules.
			this.molecules.Remove(molecule);

			for (int i = 0; i < this.molecules.Count; i++)
			{
				Molecule m = this.molecules[i];
				// Hydrogen bonds shared with another molecule are also held by that molecule and
				// by both atoms; all three references are dropped so no remaining molecule keeps a
				// bond to a removed atom.
				for (int j = 0; j < molecule.CountHydrogenBonds; j++)
				{
					Bond bond = molecule.GetHydrogenBond(j);
					if (m.ContainsHydrogenBond(bond))
					{
						m.RemoveHydrogenBond(bond);
						bond.AtomA.RemoveHydrogenBond(bond);
						bond.AtomB.RemoveHydrogenBond(bond);
					}
				}
			}

			// Finally the removed molecule's own hydrogen bond list is emptied.
			molecule.RemoveHydrogenBonds();
		}

		#endregion


		#region Property - CountRings

		/// <summary>Gets the number of <see cref="Ring"/> within this molecular system.</summary>
		[Browsable(false)]
		public int CountRings
		{
			get
			{
				int count = 0;
				for (int i = 0; i < molecules.Count; i++) count += molecules[i].CountRings;

				return count;
			}
		}

		#endregion

		#region function - CalcHydrogenDonorsAndAcceptors()

		/// <summary>Cacluates the <see cref="Atom.IsHydrogenDonor">IsHydrogenDonor</see>, <see cref="Atom.IsHydrogenAcceptor">IsHydrogenAcceptor</see> 
		/// and <see cref="Atom.IsHydrogenBondable">IsHydrogenBondable</see> properties of each atom within this molecular system.</summary>
		/// <remarks>For an exact calculation of AromaticRings, <see cref="Molecule.CalcAromaticRings"/> must be called first.</remarks>
		public void CalcHydrogenDonorsAndAcceptors()
		{
			for (int i = 0; i < molecules.Count; i++)
			{
				Molecule molecule = molecules[i];
				molecule.CalcHydrogenDonorsAndAcceptors();
			}
		}

		#endregion


		#region Property - CountLigands

		/// <summary>Gets the number of molecules of the <see cref="MoleculeType">type</see> <see cref="MoleculeType.Ligand">Ligand</see>.</summary>
		[Browsable(false)]
		public int CountLigands
		{
			get { return this.GetCountMolecules(MoleculeType.Ligand); }
		}

		#endregion

		#region Property - CountTargets

		/// <summary>Gets the number of molecules of the <see cref="MoleculeType">type</see> <see cref="MoleculeType.Target">Target</see>.</summary>
		[Browsable(false)]
		public int CountTargets
		{
			get { return this.GetCountMolecules(MoleculeType.Target); }
		}

		#endregion

		#region function - IsLigandTargetSystem(bool allowOneLigandOnly) : bool

		/// <summary>Returns a value indicating wether this molecular system has one or more ligands and at least one target.</summary>
		/// <param name="allowOneLigandOnly">Indicates wether the system must exactly contain one ligand.</param>
		public bool IsLigandTargetSystem(bool allowOneLigandOnly)
		{
			// Peptide molecules are not counted as targets here; only MoleculeType.Target is.
			return allowOneLigandOnly ? (this.CountLigands == 1 && this.CountTargets >= 1) : (this.CountLigands >= 1 && this.CountTargets >= 1);
		}

		#endregion


		#region function - GetLigand(int index) : Molecule

		/// <summary>Gets the ligand at the specified index.</summary>
		/// <param name="index">The index of the ligand to get. Must be in the range from zero to <see cref="CountLigands">CountLigands</see> minus one.</param>
		/// <returns>The ligand, or null if no ligand exists at the specified index.</returns>
		public Molecule GetLigand(int index)
		{
			return this.GetMolecule(index, MoleculeType.Ligand);
		}

		#endregion

		#region function - GetTarget(int index) : Molecule

		/// <summary>Gets the target at the specified index.</summary>
		/// <param name="index">The index of the target to get. Must be in the range from zero to <see cref="CountTargets">CountTargets</see> minus one.</param>
		/// <returns>The target, or null if no target exists at the specified index.</returns>
		public Molecule GetTarget(int index)
		{
			return this.GetMolecule(index, MoleculeType.Target);
		}

		#endregion


		#region function - IsLigand(Molecule molecule, Molecule target) : bool

		/// <summary>Determines wether the specified molecule is a ligand of the specified target or not.</summary>
		/// <param name="molecule">The molecule to determine if it is a ligand to the specified target.</param>
		/// <param name="target">The target.</param>
		/// <returns><b>True</b> if the specified molecule is a ligand to the specified target, otherwise <b>false</b>.</returns>
		public static bool IsLigand(Molecule molecule, Molecule target)
		{
			if (molecule == null) throw new ArgumentNullException("molecule");
			if (target == null) throw new ArgumentNullException("target");

			bool isLigand = false;
			// Only a peptide or a target can host a ligand; any other target type gives false
			// without a distance check.
			if (target.MoleculeType == MoleculeType.Peptide || target.MoleculeType == MoleculeType.Target)
			{
				int count = 0;
				for (int i = 0; i < molecule.CountAtoms; i++)
				{
					Atom atom = molecule.GetAtom(i);
					for (int j = 0; j < target.CountAtoms; j++)
					{
						Atom a = target.GetAtom(j);
						double dist = Vector3D.CalcDistance(atom, a);
						// An atom counts as docked when some target atom lies closer than 3.85;
						// the inner break counts each ligand atom at most once.
						if (dist < 3.85)
						{
							count++;
							break;
						}
					}

					// The ratio is checked after each atom against the whole atom count, so the
					// result is true as soon as more than a quarter of the molecule is docked.
					// Example: 20 atoms need 6 docked atoms, since 5/20 is only 0.25.
					double dockingPercentage = (double)count / molecule.CountAtoms;
					if (dockingPercentage > 0.25)
					{
						isLigand = true;
						break;
					}
				}
			}
			return isLigand;
		}

		#endregion


		#region function - MarkLigandAtoms()

		/// <summary>Marks the atoms which belong to a docked ligand to enable simple search operations
		/// in the atoms marked as <see cref="MoleculeType.Ligand">MoleculeType.Ligand</see>.</summary>
		public void MarkLigandAtoms()
		{
			for (int i = 0; i < molecules.Count; i++)
			{
				Molecule molecule = molecules[i];
				if (molecule.MoleculeType == MoleculeType.Ligand) molecule.MarkAtoms(AtomMarkers.Ligand, true);
			}
		}

		#endregion


		#region function - ReorderByMoleculeTypes()

		/// <summary>Reorders the molecules so molecules of the type <see cref="MoleculeType.Solvent">Solvent</see> would be listed at last.</summary>
		public void ReorderByMoleculeTypes()
		{
			// Stable partition: order becomes targets and peptides, ligands, other molecules, then
			// solvents, and within each group the original order is kept.
			List<Molecule> orderedMolecules = new List<Molecule>(this.molecules.Count);
			List<Molecule> ligands = new List<Molecule>(this.molecules.Count);
			List<Molecule> solvents = new List<Molecule>(this.molecules.Count);
			List<Molecule> targets = new List<Molecule>(this.molecules.Count);

			for (int i = 0; i < molecules.Count; i++)
			{
				Molecule molecule = this.molecules[i];
				switch (molecule.MoleculeType)
				{
					case MoleculeType.Molecule: orderedMolecules.Add(molecule); break;
					case MoleculeType.Solvent: solvents.Add(molecule); break;
					case MoleculeType.Ligand: ligands.Add(molecule); break;
					case MoleculeType.Target: 
					case MoleculeType.Peptide:targets.Add(molecule); break;
					default:orderedMolecules.Add(molecule); break;
				}
			}
			molecules.Clear();
			molecules.AddRange(targets);
			molecules.AddRange(ligands);
			molecules.AddRange(orderedMolecules);
			molecules.AddRange(solvents);
		}

		#endregion

		#region function - TryDetermineMoleculeTypes()

		/// <summary>Tries to determine the <see cref="MoleculeType">MoleculeType</see> of the molecules this system.</summary>
		/// <remarks>This method tries to determine the molecule types in gerneral. If a molecule is registered as peptide it tries to find
		/// a ligand in the other molecules. It does not perform any atom based set operations and should only be called if the used chemistry
		/// file format is definitve insufficient about molecule types of hetero molecules. In such cases, they are registered as molecule type
		/// <see cref="MoleculeType.Molecule">MoleculeType.Molecule</see>, instead of <see cref="MoleculeType.Ligand">MoleculeType.Ligand</see>.
		/// This method is currently able to correct setups like this by the fact that a molecule docks to a registered peptide.</remarks>
		public void TryDetermineMoleculeTypes()
		{
			for (int i = 0; i < molecules.Count; i++)
			{
				// Water is set to Solvent first, so the ligand search below never looks at water
				// molecules.
				if (molecules[i].IsWater) molecules[i].MoleculeType = MoleculeType.Solvent;
			}

			for (int i = 0; i < molecules.Count; i++)
			{
				Molecule cmp1 = this.molecules[i];
				// A peptide that turns into a target in this pass is not scanned again later,
				// because the check asks for Peptide only.
				if (cmp1.MoleculeType == MoleculeType.Peptide)
				{
					for (int j = 0; j < molecules.Count; j++)
					{
						Molecule cmp2 = this.molecules[j];
						if (cmp2 != cmp1)
						{
							if (cmp2.MoleculeType == MoleculeType.Molecule || cmp2.MoleculeType == MoleculeType.Ligand)
							{
								// Every docked molecule becomes a ligand, so one peptide can give
								// several ligands.
								if (IsLigand(cmp2, cmp1))
								{
									cmp2.MoleculeType = MoleculeType.Ligand;
									cmp1.MoleculeType = MoleculeType.Target;
								}
							}
						}
					}
				}
			}
		}

		#endregion


		#region function - RebuildHydrogenBonds()

		/// <summary>Removes all hydrogen bonds and recalculates these.</summary>
		public void RebuildHydrogenBonds()
		{
			// Existing bonds are removed first; the intra and inter passes only add, so without
			// this step bonds would be duplicated.
			RemoveHydrogenBonds();

			RebuildHydrogenBondsIntra();
			RebuildHydrogenBondsInter();
		}

		#endregion

		#region function - RebuildHydrogenBondsInter()

		private void RebuildHydrogenBondsInter()
		{
			// Each unordered pair of molecules is visited once, so a bond between two molecules is
			// made only once.
			for (int i = 0; i < molecules.Count - 1; i++)
			{
				for (int j = i + 1; j < molecules.Count; j++)
				{
					RebuildHydrogenBondsInter(molecules[i], molecules[j]);
				}
			}
		}

		#endregion

		#region function - RebuildHydrogenBondsIntra()

		private void RebuildHydrogenBondsIntra()
		{
			for (int a = 0; a < molecules.Count; a++) RebuildHydrogenBondsIntra(molecules[a]);
		}

		#endregion


		#region function - RebuildHydrogenBondsInter(Molecule moleculeA, Molecule moleculeB)

		private static void RebuildHydrogenBondsInter(Molecule moleculeA, Molecule moleculeB)
		{
			for (int i = 0; i < moleculeA.CountAtoms; i++)
			{
				Atom atomA = moleculeA.GetAtom(i);
				if (atomA.IsHydrogenDonorOrAcceptor())
				{
					for (int j = 0; j < moleculeB.CountAtoms; j++)
					{
						Atom atomB = moleculeB.GetAtom(j);
						if (atomB.IsHydrogenDonorOrAcceptor())
						{
							Bond bond = MolecularModeller.TryCreateHydrogenBond(atomA, atomB);
							if (bond != null)
							{
								// An inter-molecular bond is registered on both molecules and both
								// atoms; DoRemove relies on that to find it from the other
								// molecule.
								moleculeA.AddHydrogenBond(bond);
								moleculeB.AddHydrogenBond(bond);
								bond.AtomA.AddHydrogenBond(bond);
								bond.AtomB.AddHydrogenBond(bond);
							}
						}
					}
				}
			}
		}

		#endregion

		#region function - RebuildHydrogenBondsIntra(Molecule molecule)

		private static void RebuildHydrogenBondsIntra(Molecule molecule)
		{
			// Pairs i<j are visited once each. Atoms already joined by covalent bonds are skipped;
			// only non-bonded pairs may get a hydrogen bond.
			for (int i = 0; i < molecule.CountAtoms - 1; i++)
			{
				Atom atomA = molecule.GetAtom(i);
				if (atomA.IsHydrogenDonorOrAcceptor())
				{
					for (int j = i + 1; j < molecule.CountAtoms; j++)
					{
						Atom atomB = molecule.GetAtom(j);
						if (atomB.IsHydrogenDonorOrAcceptor())
						{
							Atom.Connectivity conn = atomA.GetConnectivity(atomB);
							if (conn == Atom.Connectivity.NonBonded)
							{
								Bond bond = MolecularModeller.TryCreateHydrogenBond(atomA, atomB);
								if (bond != null)
								{
									molecule.AddHydrogenBond(bond);
									bond.AtomA.AddHydrogenBond(bond);
									bond.AtomB.AddHydrogenBond(bond);
								}
							}
						}
					}
				}
			}
		}

		#endregion

		#region function - RemoveHydrogenBonds()

		/// <summary>Removes all hydrogen bonds.</summary>
		public void RemoveHydrogenBonds()
		{
			for (int i = 0; i < molecules.Count; i++) RemoveHydrogenBonds(molecules[i]);
		}

		#endregion

		#region function - RemoveHydrogenBonds(Molecule molecule)

		private static void RemoveHydrogenBonds(Molecule molecule)
		{
			// Atom-side references are cleared as well as the molecule's list, since each bond is
			// stored in both places.
			for (int i = 0; i < molecule.CountAtoms; i++) molecule.GetAtom(i).RemoveHydrogenBonds();
			molecule.RemoveHydrogenBonds();
		}

		#endregion


		#region function - AlignMoleculesToOrigin()

		/// <summary>Aligns all molecules of the molecular system to the origin.</summary>
		public void AlignMoleculesToOrigin()
		{
			for (int i = 0; i < molecules.Count; i++) molecules[i].AlignToOrigin();
		}

		#endregion

		#region function - AlignMoleculesInSpace()

		/// <summary>Aligns all molecules of the molecular system in space.</summary>
		public void AlignMoleculesInSpace()
		{
			MolecularAligner.AlignMoleculesInSpace(this);
		}

		#endregion


		#region function - CalcCenter() : Vector3D

		protected Vector3D CalcCenter()
		{
			if (molecules.Count > 0)
			{
				// Each molecule is one point at its own center, weighted by its mass, so the
				// result is a mass-weighted center of the molecule centers.
				List<Point3D> points = new List<Point3D>(molecules.Count);
				for (int i = 0; i < molecules.Count; i++)
				{
					Point3D point = new Point3D();
					point.Set(molecules[i].Center);
					point.Mass = molecules[i].Mass;
					points.Add(point);
				}

				return PointSetOperations3D.CalcCenter<Point3D>(points);
			}
			else
				return Vector3D.Null;
		}

		#endregion

		#region function - SetCenter(Vector3D position)

		/// <summary>Sets the center of this molecular system to the specified position.</summary>
		/// <param name="position">The target position to move this molecular system to.</param>
		/// <exception cref="ArgumentNullException">position is null.</exception>
		public void SetCenter(Vector3D position)
		{
			if (position == null) throw new ArgumentNullException("position");
			// One shift, from the current center to position, is applied to every molecule, so
			// relative placement is kept.
			Vector3D translate = Vector3D.CalcDifference(position, CalcCenter());

			for (int i = 0; i < molecules.Count; i++) molecules[i].Translate(translate);
		}

		#endregion


		#region function - HyperChemGet()
		/// <summary>Reads the molecules of the HyperChem system into this <see cref="MolecularSystem"/>.</summary>
		public void HyperChemGet()
		{
			int mc = HyperChem.MoleculeCount();
			if (mc > 0)
			{
				// HyperChem numbers molecules from 1, hence i + 1. The molecules are appended, and
				// existing ones are kept, with no MoleculeAdded event.
				for (int i = 0; i < mc; i++)
				{
					Molecule molecule = new Molecule();
					molecule.HyperChemGet(i + 1);
					molecules.Add(molecule);
				}
			}
		}

		#endregion

		#region function - HyperChemPut()

		/// <summary>Writes the HyperChem format (*.hin) to a temporary file and loads it into HyperChem.</summary>
		/// <param name="coordinatesOnly">Indicates wether the molecule file is loaded completely or only the coordinates are updated.</param>
		public void HyperChemPut(bool coordinatesOnly)
		{
			if (coordinatesOnly)
				HyperChemPutCoordinates();
			else
			{
				// The whole system is written to this fixed file and then opened in HyperChem,
				// which replaces the HyperChem contents.
				string tempFile = @"C:\Temp\MoleculeTemp.hin";
				HinFile file = new HinFile(tempFile);
				file.Open(ChemicalObjectStore.OpenMode.Write);
				file.Save(this);
				file.Close();

				HyperChem.OpenFile(tempFile);
			}
		}

		#endregion

		#region function - HyperChemPutCoordinates()

		public void HyperChemPutCoordinates()
		{
			double[] xyz = this.GetCartesianCoordinates();
			// The flat array follows GetCartesianCoordinates order, so HyperChem must hold the
			// same molecules and atoms in the same order.
			if (xyz.Length > 0) HyperChem.SetMolecularSystemCoordinates(xyz, xyz.Length);
		}

		#endregion

		#region function - HyperChemPutCoordinates(int moleculeIndex)

		public void HyperChemPutCoordinates(int moleculeIndex)
		{
			Molecule molecule = molecules[moleculeIndex];
			for (int i = 0; i < molecule.CountAtoms; i++)
			{
				Atom atom = molecule.GetAtom(i);
				// HyperChem indices start at 1 for both atom and molecule, so both are raised by
				// one.
				HyperChem.SetCoordinates(i + 1, moleculeIndex + 1, atom.X, atom.Y, atom.Z);
			}
		}

		#endregion
	}
}
